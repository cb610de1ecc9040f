using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// Base of the kit's one-per-scene managers (LevelManager, UIStatePlayInGame ...). Instance is the
    /// one in the scene, found on first use; it is null when the scene holds none, and nothing is
    /// created for it, so callers test it against null.
    /// </summary>
    public class SgkSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed manager (scene change) compares equal to null, so the next scene's
                // manager is found again.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
