// Stand-in for Easy Mobile's RuntimeManager: initialises the plugin's modules once per run.
using UnityEngine;

namespace EasyMobile
{
    public static class RuntimeManager
    {
        static bool initialized;

        static RuntimeManager()
        {
            Host.StaticResets += () => initialized = false;
        }

        public static bool IsInitialized()
        {
            return initialized;
        }

        public static void Init()
        {
            initialized = true;
        }
    }
}
