// Stand-in for UnityEngine.Texture: the base of every texture; it holds no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
