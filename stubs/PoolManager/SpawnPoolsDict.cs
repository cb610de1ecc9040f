// Stand-in for PathologicalGames' pool table (PoolManager.Pools): pools by name, and Create for the start and tests to build one as a scene would.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        /// <summary>Builds a pool object named poolName, as one placed in the scene; it registers itself under that name.</summary>
        public SpawnPool Create(string poolName)
        {
            return new GameObject(poolName).AddComponent<SpawnPool>();
        }
    }
}
