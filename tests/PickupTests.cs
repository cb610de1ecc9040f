/*
 * Tests items spawned from a PathologicalGames pool. Each test builds an inactive prefab with a
 * small circle collider, spawns it into "ItemPool" and places tagged trigger circles for the
 * collector and the dead zone. It then steps frames or game time through the shared host and
 * checks the item's position, its pull flag and whether the pool still counts it as spawned.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PickupTests : GameTest
{
    /// <summary>
    /// A trigger circle named and tagged alike at a point; the tests tag these "ItemCheck" for the
    /// collector and "DeadZone" for the area that ends an item.
    /// </summary>
    static GameObject Trigger(string tag, Vector3 position, float radius)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = position;
        var circle = go.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return go;
    }

    static T Prefab<T>() where T : ItemInGame
    {
        var prefab = new GameObject(typeof(T).Name);
        // Kept inactive so that the component added below wakes only when the pool spawns a copy,
        // with the collider already in place.
        prefab.SetActive(false);
        prefab.AddComponent<CircleCollider2D>().radius = 0.2f;
        return prefab.AddComponent<T>();
    }

    [Fact]
    public void ItemDriftsDownIsDrawnToTheCollectorAndDespawnsAtTheDeadZone()
    {
        var pool = PoolManager.Pools.Create("ItemPool");
        var prefab = Prefab<ItemInGame>();
        prefab.normalSpeed = 0.05f;
        var item = pool.Spawn(prefab.transform, new Vector3(0f, 5f, 0f), Quaternion.identity).GetComponent<ItemInGame>();
        var collector = Trigger("ItemCheck", new Vector3(0f, 4f, 0f), 0.5f);
        Trigger("DeadZone", new Vector3(0f, 1f, 0f), 1f);

        // With normalSpeed 0.05 taken each frame, ten frames give 5 − 10 × 0.05 = 4.5, and by then
        // the item is being drawn to the collector.
        Frames(10);
        Assert.Equal(4.5f, item.transform.position.y, 3);
        Assert.True(item.isMoveToPlayer);

        // 120 frames later the item has left the pool's spawned set and is inactive, with its pull
        // flag cleared, while the collector object still exists.
        Frames(120);
        Assert.False(item.isMoveToPlayer);
        Assert.False(pool.IsSpawned(item.transform));
        Assert.False(item.gameObject.activeSelf);
        Assert.True(collector != null);
    }

    [Fact]
    public void CoinJumpsOnSpawnRisesFallsAndFliesToTheCollector()
    {
        var pool = PoolManager.Pools.Create("ItemPool");
        var prefab = Prefab<Money>();
        prefab.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        prefab.normalSpeed = 2f;
        prefab.hitPlayerSpeed = 6f;
        // Seeding the same state twice makes the coin's own random offset at spawn equal to the
        // one computed here, within 0.8 of the spawn point (2, 3).
        Random.InitState(7);
        Vector2 expected = Random.insideUnitCircle * 0.8f + new Vector2(2f, 3f);
        Random.InitState(7);

        var coin = pool.Spawn(prefab.transform, new Vector3(2f, 3f, 0f), Quaternion.identity);
        Assert.Equal(expected, (Vector2)coin.position);

        // At 0.4 s after spawning the coin stands more than 0.7 above where it landed, and 0.3 s
        // later it is lower than that peak, so it rises first and then falls.
        Host.Run(0.4f);
        Assert.True(coin.position.y > expected.y + 0.7f);
        float top = coin.position.y;
        Host.Run(0.3f);
        Assert.True(coin.position.y < top);

        // The collector stands 1 to the right with radius 1.5, so it already overlaps the coin;
        // after 0.5 s at hitPlayerSpeed 6 the coin sits on its centre.
        var collector = Trigger("ItemCheck", coin.position + new Vector3(1f, 0f, 0f), 1.5f);
        Host.Run(0.5f);
        Assert.Equal(collector.transform.position, coin.position);
    }
}
