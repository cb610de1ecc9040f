/*
 * Drives the boot loader and small timed helper components, then the player's aircraft, by
 * stepping frames with Frames and simulated seconds with Host.Run and checking positions, scenes
 * and counters. The first test boots twice: the first launch should make the prefabs one per frame
 * and open the intro, while a relaunch should reach the menu. The second test builds a player and
 * records its HP deltas and the UI events in order. It then hits the player with a bullet,
 * pickups, a crashing plane and a one-hit bomb, and ends with an item that falls and then rises
 * out of a dead zone.
 */
using System.Collections.Generic;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PlayerTests;

/// <summary>
/// The first start and the small timed helpers, and the player's aircraft: its hit points, its
/// death and the pickups it counts into the run.
/// </summary>
public class FirstStartPlayerTests : GameTest
{
    /// <summary>The boot scene's loader with two prefabs to make.</summary>
    static void Boot() => Make<DelayCreateInitObjects>(d => Host.Set(d, "prefabs", new[] { Obj("Sound"), Obj("Pools") }));

    /// <summary>
    /// Looks the prefab up by the "(Clone)" suffix Unity gives instantiated copies, so the prefab
    /// object itself never counts.
    /// </summary>
    static bool Made(string prefab) => GameObject.Find(prefab + "(Clone)") != null;

    [Fact]
    public void FirstStartOpensTheIntroLaterStartsTheMenuAfterMakingThePrefabsOneAFrameAndHelpersKeepTheirTimes()
    {
        StartGame();
        Boot();
        Frames(1);
        // After one frame only the first of the two prefabs exists; the second appears on the next
        // frame.
        Assert.Equal((true, false), (Made("Sound"), Made("Pools")));
        Frames(1);
        Assert.True(Made("Pools"));
        Frames(2);
        // Two more frames take the first launch to the "Introduce" scene.
        Assert.Equal("Introduce", SceneManager.GetActiveScene().name);
        Relaunch();
        Boot();
        Frames(4);
        // After Relaunch, the same loader reaches "Menu" four frames later instead of the intro.
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        var (vo, warning, enemy) = (Obj("Vo"), Obj("Warning"), Obj("Enemy"));
        enemy.transform.position = new Vector3(2f, 3f);
        var bar = Make<PosBarHp>(b =>
        {
            (b.target, b.transform.position, b.transform.rotation) = (enemy.transform, new Vector3(0f, 1f), Quaternion.Euler(0f, 0f, 30f));
            b.gameObject.AddComponent<DelayEnable>().Vo = vo;
            b.gameObject.AddComponent<DelayTimingEnable>().oBject = warning;
        });
        var temporary = Make<DelayCreateGameObject>();
        Frames(1);
        // The bar sits one unit above the enemy: (2, 3) + (0, 1) = (2, 4). Vo is still off, and
        // the temporary object survives its first frame.
        Assert.Equal((new Vector3(2f, 4f), Quaternion.identity, false, true), (bar.transform.position, bar.transform.rotation, vo.activeSelf, temporary != null));
        Frames(1);
        // The temporary object is gone by the second frame.
        Assert.True(temporary == null);
        enemy.transform.position = new Vector3(-1f, 0f);
        Host.Run(0.95f);
        // After the enemy moves to (-1, 0), the bar follows to (-1, 1). At 0.95 s Vo is still
        // inactive.
        Assert.Equal((new Vector3(-1f, 1f), false), (bar.transform.position, vo.activeSelf));
        Host.Run(0.1f);
        // By 1.05 s both delayed objects are active.
        Assert.Equal((true, true), (vo.activeSelf, warning.activeSelf));
        Host.Run(1f);
        // One second later the warning object is off again.
        Assert.False(warning.activeSelf);
        Assert.Empty(Host.exceptions);
    }

    /// <summary>A pickup of the kind and value spawned from the item pool at the point.</summary>
    static Transform Item<T>(GameStatistic.ItemKind kind, int value, Vector3 at) where T : ItemInGame
    {
        // Each pickup gets a 0.2 radius collider so the player's trigger can touch it.
        var prefab = Make<T>(i => { (i.kind, i.value) = (kind, value); i.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f; }, null, true);
        // Only Money gets a movement curve and speeds.
        if (prefab is Money m) (m.curve, m.normalSpeed, m.speedDown) = (AnimationCurve.Linear(0f, 0f, 1f, 1f), 1f, 2f);
        // Spawned from "ItemPool", so a collected pickup can be checked by its spawn state.
        return PoolManager.Pools["ItemPool"].Spawn(prefab.transform, at, Quaternion.identity);
    }

    [Fact]
    public void HitsAndCrashesLowerThePlayersHpItDiesAtZeroAndItsPickupsCountIntoTheRun()
    {
        var (ui, at) = (Play(), new Vector3(0f, -3f));
        // 1000 HP and a trigger of radius 1 at (0, -3), so everything placed at the same point
        // overlaps it.
        var player = Make<PlayerHealth>(h =>
        {
            (h.maxHP, h.transform.position) = (1000, at);
            var box = h.gameObject.AddComponent<CircleCollider2D>();
            (box.isTrigger, box.radius) = (true, 1f);
            h.gameObject.AddComponent<PlayerCollectItem>();
        });
        var (changes, events) = (new List<int>(), new List<string>());
        // Records each HP change as a signed delta.
        player.onCurrentHPChange += changes.Add;
        ui.playerDie += () => events.Add("die");
        ui.playerDieEnd += () => events.Add("end");
        ui.OnChangeMoney += () => events.Add("money");
        ui.OnChangeGem += () => events.Add("gem");
        ui.OnChangeRing += () => events.Add("ring");
        ui.OnChangeCombatEnergy += () => events.Add("energy");
        // One frame lets the player and subscriptions settle before anything hits.
        Frames(1);

        Make<BulletCore>(b => { (b.power, b.transform.position) = (90, at); Box(b.gameObject, "EnemyBullet"); });
        var items = new[]
        {
            Item<Money>(GameStatistic.ItemKind.Money, 5, at), Item<ItemInGame>(GameStatistic.ItemKind.Gems, 2, at),
            Item<ItemInGame>(GameStatistic.ItemKind.Ring, 1, at), Item<ItemCombatEvent>(GameStatistic.ItemKind.Holi, 3, at),
        };
        Frames(2);
        var run = GameStatistic.Instance;
        // 1000 - 90 = 910 HP, and each counter equals the value of its pickup.
        Assert.Equal((910, 5, 2, 1, 3), (player.CurrentHP, run.money, run.gem, run.ring, run.combatEnergy));
        Assert.Equal(new[] { "money", "gem", "ring", "energy" }, events);
        // Every collected pickup has been returned to the pool.
        Assert.All(items, i => Assert.False(PoolManager.Pools["ItemPool"].IsSpawned(i)));

        Enemies("Plane", ("Plane", 0f, -3f));
        // A plane crashing at the player's spot costs 10 HP after the bullet's 90, which leaves
        // 900.
        Assert.Equal(new[] { -90, -10 }, changes);
        Box(Obj("Bomb"), "EnemyOneHit").transform.position = at;
        Frames(2);
        // The one-hit bomb makes the player inactive and raises "die" at once.
        Assert.Equal((false, "die"), (player.gameObject.activeSelf, events[^1]));
        Host.Run(1f);
        // "end" follows a second later, and the last delta removes the remaining 900 HP.
        Assert.Equal(("end", -900), (events[^1], changes[^1]));

        // A combat event item does not follow the collector: it falls for timeDelay, then rises
        // until it leaves the dead zone, which returns it to the pool.
        var energy = Item<ItemCombatEvent>(GameStatistic.ItemKind.Holi, 3, new Vector3(2f, 2f));
        // The magnet box covers the item, and the assert below shows the item still does not move
        // to the player.
        Box(Obj("Magnet"), "ItemCheck", 3f, 3f).transform.position = new Vector3(2f, 2f);
        Box(Obj("DeadZone"), "DeadZone", 3f, 3f).transform.position = new Vector3(2f, 2f);
        float y = energy.position.y;
        Host.Run(0.5f);
        // After 0.5 s the item is 0.5 below where it spawned.
        Assert.Equal(y - 0.5f, energy.position.y, 2);
        Assert.False(energy.GetComponent<ItemCombatEvent>().isMoveToPlayer);
        Host.Run(0.5f);
        // After another 0.5 s it is 0.5 above the start.
        Assert.Equal(y + 0.5f, energy.position.y, 1);
        Host.Run(1.5f);
        // After 1.5 s more it has left the 3 × 3 dead zone centred on it and is no longer spawned.
        Assert.False(PoolManager.Pools["ItemPool"].IsSpawned(energy));
        Assert.Empty(Host.exceptions);
    }
}
