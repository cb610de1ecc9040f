// Stand-in for PathologicalGames' PoolManager: the scene's spawn pools by name; emptied on the host's reset.
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every pool in the scene under its name; a SpawnPool adds itself when it wakes.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager()
        {
            Host.StaticResets += Pools.Clear;
        }
    }
}
