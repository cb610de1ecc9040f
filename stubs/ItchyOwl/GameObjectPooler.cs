// Stand-in for ItchyOwl's GameObjectPooler (ItchyOwl.ObjectPooling): Spawn hands out a recycled copy of the prefab or a new clone, Recycle deactivates a copy and keeps it for the next Spawn of its prefab.
using System.Collections.Generic;
using UnityEngine;

namespace ItchyOwl.ObjectPooling
{
    public static class GameObjectPooler
    {
        static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
        static readonly Dictionary<GameObject, Stack<GameObject>> recycled = new Dictionary<GameObject, Stack<GameObject>>();

        static GameObjectPooler()
        {
            Host.StaticResets += () => { prefabOf.Clear(); recycled.Clear(); };
        }

        /// <summary>An active copy of the prefab at the prefab's place: a recycled one when there is one left, else a new clone.</summary>
        public static GameObject Spawn(GameObject prefab)
        {
            if (recycled.TryGetValue(prefab, out var free))
            {
                while (free.Count > 0)
                {
                    GameObject copy = free.Pop();
                    if (copy == null) continue;
                    copy.transform.position = prefab.transform.position;
                    copy.transform.rotation = prefab.transform.rotation;
                    copy.SetActive(true);
                    return copy;
                }
            }
            GameObject clone = Object.Instantiate(prefab);
            prefabOf[clone] = prefab;
            clone.SetActive(true);
            return clone;
        }

        /// <summary>Deactivates the copy and keeps it for reuse; an object the pooler did not spawn is only deactivated.</summary>
        public static void Recycle(GameObject copy)
        {
            copy.SetActive(false);
            if (!prefabOf.TryGetValue(copy, out var prefab)) return;
            if (!recycled.TryGetValue(prefab, out var free)) recycled[prefab] = free = new Stack<GameObject>();
            if (!free.Contains(copy)) free.Push(copy);
        }
    }
}
