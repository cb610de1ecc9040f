// Stand-in for PathologicalGames' SpawnPool: spawns clones of any prefab passed in, despawns them (deactivated, kept for reuse), sending OnSpawned/OnDespawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The name in PoolManager.Pools; empty means the object's name.</summary>
        public string poolName = "";

        readonly List<Transform> spawned = new List<Transform>();
        readonly Dictionary<Transform, List<Transform>> despawnedByPrefab = new Dictionary<Transform, List<Transform>>();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        /// <summary>
        /// Takes a despawned instance of the prefab, or clones the prefab when none is left; places it, activates it
        /// under the pool, then sends OnSpawned (with this pool) to every script on it and its children.
        /// </summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance;
            if (despawnedByPrefab.TryGetValue(prefab, out var free) && free.Count > 0)
            {
                instance = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                instance.position = pos;
                instance.rotation = rot;
            }
            else
            {
                instance = Instantiate(prefab, pos, rot, transform);
                prefabOf[instance] = prefab;
            }
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot); }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, Vector3.zero, Quaternion.identity); }

        public Transform Spawn(GameObject prefab) { return Spawn(prefab.transform, Vector3.zero, Quaternion.identity); }

        /// <summary>
        /// Sends OnDespawned (with this pool) while the instance is still active, then deactivates it and keeps it
        /// under the pool for the next Spawn of its prefab. An instance this pool has not spawned is left alone.
        /// </summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            Transform prefab = prefabOf[instance];
            if (!despawnedByPrefab.TryGetValue(prefab, out var free)) despawnedByPrefab[prefab] = free = new List<Transform>();
            free.Add(instance);
        }

        /// <summary>True while the instance is out of this pool (spawned and not yet despawned).</summary>
        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }
    }
}
