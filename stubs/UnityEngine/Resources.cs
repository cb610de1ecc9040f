// Stand-in for UnityEngine.ScriptableObject and Resources: a ScriptableObject loads from Resources/<path>.json beside the program.
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(root, path + ".json");
            // Only ScriptableObject types load here, and any other type gives null; Unity's
            // Resources.Load also returns prefabs, textures and other asset types.
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var asset = ScriptableObject.CreateInstance(type);
            JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
