// Stand-in for UnityEngine.Sprite: an art asset reference with a name; it holds no image, so a missing sprite is a blank placeholder.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
