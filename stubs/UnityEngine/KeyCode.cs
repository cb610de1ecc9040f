// Stand-in for UnityEngine.KeyCode: the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
}
