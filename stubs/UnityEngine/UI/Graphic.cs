// Stand-in for UnityEngine.UI's Graphic, Image and RawImage: UI pictures that keep the sprite or texture they are given and draw nothing.
namespace UnityEngine.UI
{
    /// <summary>The base of every UI picture; it sits on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>Sizes the rect to the sprite's pixels; a blank placeholder sprite has none, so the rect becomes 0 by 0. Without a sprite nothing changes.</summary>
        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = Vector2.zero;
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
