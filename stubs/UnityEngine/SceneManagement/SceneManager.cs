// Stand-in for UnityEngine.SceneManagement: loading a scene keeps DontDestroyOnLoad objects, destroys the rest and raises the scene events.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal static readonly Scene dontDestroyScene = new Scene { name = "DontDestroyOnLoad", buildIndex = -1, handle = -1 };
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        internal int handle;
        public bool isLoaded { get { return handle != 0; } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects() { var self = this; return Host.objects.Where(g => !g.destroyed && g.transform.parent == null && g.scene.handle == self.handle).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        static Scene active;
        static int nextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Always 1 here, unlike Unity, which counts every loaded scene.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        internal static void Reset()
        {
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            active = new Scene { name = "Main", buildIndex = 0, handle = ++nextHandle };
        }

        public static Scene GetActiveScene() { if (active.handle == 0) Reset(); return active; }

        /// <summary>As in Unity, the load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        /// <summary>
        /// The mode is ignored, so Additive acts as Single; Unity keeps the scenes already loaded
        /// on an additive load.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName); }
        /// <summary>
        /// Loads a scene named "Scene" plus the index, where Unity loads the scene at that build
        /// index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync("Scene" + sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation { sceneName = sceneName }; Host.pendingLoads.Add(op); return op; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

        internal static void LoadNow(string sceneName)
        {
            Scene old = GetActiveScene();
            foreach (var go in Host.objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                Object.DestroyImmediate(go);
            active = new Scene { name = sceneName, buildIndex = 0, handle = ++nextHandle };
            Time.levelLoadTime = Time.time;
            sceneUnloaded?.Invoke(old);
            Host.BuildScene(sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, active);
        }
    }
}
