// Stand-in for UnityEngine.Gizmos: editor drawing, which draws nothing here; the colour is kept.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
