// Stand-in for UnityEngine.UI's ScrollRect and GridLayoutGroup: a scroll view's content and a grid's cell size, kept as set.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        /// <summary>The rect that scrolls inside the view.</summary>
        public RectTransform content;
    }

    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
    }
}
