// Stand-in: the persistent singletons under their bare names too, as several scripts use them with no `using MoreMountains.Tools`.
using UnityEngine;

public class PersistentSingleton<T> : MoreMountains.Tools.PersistentSingleton<T> where T : Component
{
}

public class PersistentHumbleSingleton<T> : MoreMountains.Tools.PersistentHumbleSingleton<T> where T : Component
{
}
