// Stand-in for UnityEngine.Texture2D: a texture that holds no pixels, so every image in it is blank.
namespace UnityEngine
{
    public enum TextureFormat { DXT1 = 10 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }
    }
}
