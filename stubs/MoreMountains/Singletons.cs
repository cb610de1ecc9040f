// Stand-in for MoreMountains.Tools' singletons: Instance finds the one in the scene or makes one; a persistent one survives scene loads.
using UnityEngine;

namespace MoreMountains.Tools
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }

    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected bool _enabled;

        /// <summary>The first copy keeps itself across scene loads; a later copy destroys itself.</summary>
        protected override void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                DontDestroyOnLoad(transform.gameObject);
                _enabled = true;
            }
            else if (this != _instance)
            {
                Destroy(gameObject);
            }
        }
    }

    public class PersistentHumbleSingleton<T> : PersistentSingleton<T> where T : Component
    {
    }
}
