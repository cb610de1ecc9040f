// Stand-in for Uni Bullet Hell's UbhObjectPool, with the game's ReleaseAllBulletEnemy: bullets by prefab under the pool object; an inactive one is free for the next shot; the initial list, with the scene's StoreBulletUbhPool's bullets added, is made at wake-up.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    [Serializable]
    public class InitializePool
    {
        public GameObject m_bulletPrefab;
        public int m_initialPoolNum;
    }

    /// <summary>Bullets made in advance: m_initialPoolNum inactive copies of each prefab.</summary>
    public List<InitializePool> m_initializePoolList = new List<InitializePool>();

    readonly Dictionary<GameObject, List<UbhBullet>> m_pooledBullets = new Dictionary<GameObject, List<UbhBullet>>();

    void Awake()
    {
        // The game's copy of the library first hands the pool to the scene's StoreBulletUbhPool,
        // which adds the bullets of the slotted aircraft and wingmen.
        Type store = Type.GetType("StoreBulletUbhPool, Game");
        UnityEngine.Object storeInScene = store == null ? null : FindObjectOfType(store);
        if (storeInScene != null) store.GetMethod("InsertStoreBulletSlot").Invoke(storeInScene, new object[] { this });

        foreach (InitializePool entry in m_initializePoolList)
        {
            if (entry.m_bulletPrefab == null) continue;
            for (int i = 0; i < entry.m_initialPoolNum; i++) Create(entry.m_bulletPrefab);
        }
    }

    UbhBullet Create(GameObject prefab)
    {
        if (!m_pooledBullets.TryGetValue(prefab, out var list)) m_pooledBullets[prefab] = list = new List<UbhBullet>();
        GameObject go = Instantiate(prefab, transform);
        go.SetActive(false);
        UbhBullet bullet = go.GetComponent<UbhBullet>() ?? go.AddComponent<UbhBullet>();
        list.Add(bullet);
        return bullet;
    }

    /// <summary>A free (inactive) bullet of the prefab, or a new one, placed at position and activated.</summary>
    internal UbhBullet GetBullet(GameObject prefab, Vector3 position, bool forceInstantiate)
    {
        UbhBullet bullet = null;
        if (!forceInstantiate && m_pooledBullets.TryGetValue(prefab, out var list))
            bullet = list.Find(b => b != null && !b.gameObject.activeSelf);
        if (bullet == null) bullet = Create(prefab);
        bullet.transform.position = position;
        bullet.gameObject.SetActive(true);
        return bullet;
    }

    /// <summary>The game's addition: every flying bullet tagged "EnemyBullet" goes back to the pool (destroyed instead when destroy is true).</summary>
    public void ReleaseAllBulletEnemy(bool destroy)
    {
        foreach (List<UbhBullet> list in m_pooledBullets.Values)
        {
            foreach (UbhBullet bullet in list.ToArray())
            {
                if (bullet == null || !bullet.gameObject.activeSelf || !bullet.CompareTag("EnemyBullet")) continue;
                if (destroy)
                {
                    list.Remove(bullet);
                    Destroy(bullet.gameObject);
                }
                else
                {
                    bullet.SetActive(false);
                }
            }
        }
    }
}
