/*
 * Tests how a spawned enemy takes its stats from the sheets and how it moves along paths and
 * tweens. They also cover how it fires numbered event groups and HP-threshold events. Each test
 * calls StartGame, then Spawn once, which builds the whole level with one wave and one turn. The
 * designer's units play sounds, so MasterAudio.playedSounds records which group fired and in what
 * order. Host.Run then advances time so positions and sounds can be checked at set moments, and
 * most tests end by asserting that no frame threw.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using SWS;
using UnityEngine;
using Xunit;
using static EnemyBehavior;
using Unit = SkyGameKit.EnemySettings.ActionUnit;

/// <summary>
/// Enemies as a turn spawns them: stats from the sheets, path and tween movement, event groups and
/// HP thresholds, driven by the designer's units (here sounds, whose order MasterAudio records) and
/// by the enemy's [EnemyAction] methods.
/// </summary>
public class EnemyMovementTests : GameTest
{
    /// <summary>An enemy prefab: the script on an inactive root, its sheet id, a child hit box.</summary>
    static T Prefab<T>() where T : EnemyBehavior
    {
        var root = new GameObject(typeof(T).Name);
        // Deactivating the root before adding the script defers Awake until the pool activates a
        // copy, so powerEnemyEditor is set by then.
        root.SetActive(false);
        var enemy = root.AddComponent<T>();
        enemy.powerEnemyEditor = new PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new DamageEnemyEditor[0] };
        var box = new GameObject("Box") { tag = "Enemy" };
        box.transform.SetParent(root.transform);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        return enemy;
    }

    /// <summary>The play scene and a level whose one turn spawns prefab at once at position with
    /// the designer's units; the frames until it is live.</summary>
    static T Spawn<T>(T prefab, Vector2 position, params Unit[] units) where T : EnemyBehavior
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" })
        {
            PoolManager.Pools.Create(pool);
        }
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var wave = new GameObject("Wave 1");
        wave.transform.SetParent(level.transform);
        wave.AddComponent<SequenceWave>();
        var go = new GameObject("Turn 1");
        go.transform.SetParent(wave.transform);
        go.transform.position = position;
        var turn = go.AddComponent<SpawnByPosition>();
        turn.enemyPrefab = prefab;
        turn.position.Add(Vector2.zero);
        turn.settings.units.AddRange(units);
        // Waits at most 10 frames. Single then requires exactly one live enemy.
        for (int i = 0; i < 10 && level.AliveEnemy.Count == 0; i++) Frames(1);
        return (T)level.AliveEnemy.Single();
    }

    /// <summary>A unit of eventName that plays sound (with param for an EnemyEvent&lt;T&gt;).</summary>
    static Unit Sound(string eventName, string sound, object param = null)
    {
        return new Unit(eventName, "DoPlaySound", sound, 0f, EventNewGroup.None) { param = param };
    }

    /// <summary>A path whose waypoints (children) stand at these offsets from it.</summary>
    static T Path<T>(params Vector3[] points) where T : PathManager
    {
        var path = new GameObject("Path").AddComponent<T>();
        foreach (Vector3 point in points)
        {
            var waypoint = new GameObject("Waypoint");
            waypoint.transform.SetParent(path.transform);
            // Waypoints take local offsets, so moving the path moves them all.
            waypoint.transform.localPosition = point;
        }
        return path;
    }

    /// <summary>The enemy stands at position, give or take float rounding.</summary>
    static void At(Vector3 position, EnemyBehavior enemy)
    {
        // The message shows both positions when the check fails.
        Assert.True((position - enemy.transform.position).magnitude < 1e-3f, position + " != " + enemy.transform.position);
    }

    static UbhShotCtrl Gun(EnemyBehavior prefab, int shots, int damage)
    {
        var gun = new GameObject("Gun").AddComponent<UbhShotCtrl>();
        gun.transform.SetParent(prefab.transform);
        for (int i = 0; i < shots; i++)
        {
            var shot = new GameObject("Shot").AddComponent<TestShot>();
            shot.transform.SetParent(gun.transform);
            // Damage here is the prefab value that the sheet may overwrite.
            shot.m_bullet_damage = damage;
            gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot });
        }
        return gun;
    }

    class TestShot : UbhBaseShot
    {
        /// <summary>
        /// Firing does nothing; only the damage fields matter.
        /// </summary>
        public override void Shot() { }
    }

    [Fact]
    public void AwakeTakesHpCrashAndListedGunDamageForTheNextChapterNumber()
    {
        StartGame();
        Singleton<CampainLevelManager>.Instance.SetChapter(1);
        var prefab = Prefab<EnemyBehavior>();
        // Index 1 of the sheet's HP and crash tables.
        prefab.powerEnemyEditor.indexHPEnemyEditor = 1;
        prefab.powerEnemyEditor.indexDamageCrashHit = 1;
        prefab.powerEnemyEditor.damageEnemyEditors = new[]
        {
            new DamageEnemyEditor { indexSelectDmg = 0 },
            new DamageEnemyEditor { indexSelectDmg = 1, ubhShotCtrl = Gun(prefab, 2, 7) },
            new DamageEnemyEditor { indexSelectDmg = 0, ubhShotCtrl = Gun(prefab, 1, 7) }
        };
        // A shot entry with no object at the front of gun 1, which Awake should skip.
        prefab.powerEnemyEditor.damageEnemyEditors[1].ubhShotCtrl.m_shotList.Insert(0, new UbhShotCtrl.ShotInfo());
        // A gun on the prefab that no row lists.
        Gun(prefab, 1, 7);

        var enemy = Spawn(prefab, new Vector2(0f, 3f));
        // Chapter 1 reads the sheet's chapter 2, Easy: HP 600 and crash 40 at index 1, damage 20 / 10;
        // the gun the table does not list keeps the prefab's damage, and a row without its gun or a
        // shot without its object is skipped.
        Assert.Equal(600, enemy.startHP);
        Assert.Equal(600, enemy.CurrentHP);
        Assert.Equal(40, enemy.powerEnemyEditor.damageCrashHit);
        // Children order: row 1's gun (index 1, 20 for both real shots), row 2's gun (index 0,
        // 10), then the unlisted gun's 7. Row 0 has no gun and adds nothing.
        Assert.Equal(new[] { 20, 20, 10, 7 }, enemy.GetComponentsInChildren<UbhBaseShot>().Select(x => x.m_bullet_damage));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EnemyFollowsACopyOfItsPathWithSpeedPauseResumeTeleportReverseAndWaypointGroups()
    {
        StartGame();
        var path = Path<PathManager>(Vector3.zero, new Vector3(0f, -4f), new Vector3(0f, -8f));
        // Speed 2 and the waypoint events go to group 1.
        var enemy = Spawn(Prefab<EnemyBehavior>(), new Vector2(0f, 4f),
            new Unit("started", "SetBaseMovementPath", path, 2f, 0, Ease.Linear, PathMode.Ignore, splineMove.LoopType.none, false, WaypointPathEvent.Waypoint_NewGroup_1),
            Sound("waypointNewGroup1", "waypoint 1", 1), Sound("waypointNewGroup1", "waypoint 9", 9),
            Sound("newGroup1", "paused"), Sound("newGroup2", "resumed"), Sound("waypointNewGroup2", "bezier end", 20));
        Transform copy = enemy.GetComponent<splineMove>().pathContainer.transform;
        Assert.NotSame(path.transform, copy);
        Assert.True(PoolManager.Pools["PathPool"].IsSpawned(copy));
        // The copy is taken from PathPool and placed at the enemy's spawn point.
        Assert.Equal(new Vector3(0f, 4f, 0f), copy.position);

        Host.Run(0.5f);
        // 0.5 s at 2 units a second from y 4 gives about 3.
        Assert.InRange(enemy.transform.position.y, 2.9f, 3.1f);
        // Pausing for 0.5 s fires group 1 at once.
        enemy.PauseSpline(0.5f, EventNewGroup.NewGroup_1);
        Assert.Equal("paused", MasterAudio.playedSounds.Last());
        float y = enemy.transform.position.y;
        Host.Run(0.4f);
        Assert.Equal(y, enemy.transform.position.y);
        Host.Run(0.35f);
        // 0.75 s after the pause it has moved for about 0.25 s, about 0.5 units.
        Assert.InRange(enemy.transform.position.y, y - 0.6f, y - 0.4f);

        enemy.ChangeSpeedSpline(4f, EventNewGroup.None);
        Host.Run(0.45f);
        // Around 0.45 s at 4 from about 2.5 gives about 0.7. Waypoint 1 at y 0 has not been
        // reached yet.
        Assert.InRange(enemy.transform.position.y, 0.5f, 0.9f);
        Assert.DoesNotContain("waypoint 1", MasterAudio.playedSounds);
        Host.Run(0.25f);
        Assert.Equal("waypoint 1", MasterAudio.playedSounds.Last());

        // Index 0 is the first waypoint, back at y 4.
        enemy.TeleportSpline(0, false, EventNewGroup.None);
        At(new Vector3(0f, 4f, 0f), enemy);
        enemy.PauseSpline(0f, EventNewGroup.None);
        // A zero pause followed by a resume with a 0.5 s wait; group 2 fires at once.
        enemy.ResumeSpline(0.5f, EventNewGroup.NewGroup_2);
        Assert.Equal("resumed", MasterAudio.playedSounds.Last());
        Host.Run(0.4f);
        Assert.Equal(4f, enemy.transform.position.y);
        Host.Run(0.35f);
        Assert.InRange(enemy.transform.position.y, 2.8f, 3.3f);
        enemy.ReverseSpline();
        Host.Run(0.5f);
        // Reversing runs it back to the start at y 4.
        Assert.Equal(4f, enemy.transform.position.y, 3);

        // A Bezier path: the designer's points are every tenth point, for the start as for a teleport.
        var bezier = Path<BezierPathManager>(Vector3.zero, new Vector3(2f, 0f), new Vector3(4f, 0f));
        // Start index 1 places it on the second designer point (2, 0) from the enemy. The waypoint
        // event at 20 is the third designer point.
        enemy.SetBaseMovementPath(bezier, 2f, 1, Ease.Linear, PathMode.Ignore, splineMove.LoopType.none, false, WaypointPathEvent.Waypoint_NewGroup_2);
        // Changing the path returns the old copy to the pool.
        Assert.False(PoolManager.Pools["PathPool"].IsSpawned(copy));
        At(new Vector3(2f, 4f, 0f), enemy);
        Host.Run(1.1f);
        // 2 units at speed 2 take about 1 s to reach the end.
        At(new Vector3(4f, 4f, 0f), enemy);
        Assert.Equal(new[] { "paused", "waypoint 1", "resumed", "bezier end" }, MasterAudio.playedSounds);
        // Teleporting to designer point 1 lands on (2, 4) again.
        enemy.TeleportSpline(1, true, EventNewGroup.None);
        At(new Vector3(2f, 4f, 0f), enemy);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TweenMovesStopThePathAndFireTheirStartGroupAfterTheDelayAndTheirEndGroupAtTheEnd()
    {
        StartGame();
        var path = Path<PathManager>(Vector3.zero, new Vector3(0f, -4f));
        var enemy = Spawn(Prefab<EnemyBehavior>(), new Vector2(0f, 3f),
            new Unit("started", "SetBaseMovementPath", path, 2f),
            Sound("newGroup1", "start"), Sound("newGroup2", "end"), Sound("newGroup3", "path end"));
        Host.Run(0.5f);
        // The position reached by following the path, where the tween's delay should hold it.
        Vector3 stopped = enemy.transform.position;

        // Target (1, 1) over 1 s after a 0.5 s delay, firing group 1 at the start and group 2 at
        // the end.
        enemy.GoToPointFull(new Vector3(1f, 1f, 0f), 1f, 0.5f, Ease.Linear, false, EventNewGroup.NewGroup_1, EventNewGroup.NewGroup_2);
        Host.Run(0.4f);
        // The path has stopped, and nothing plays during the delay.
        Assert.Equal(stopped, enemy.transform.position);
        Assert.Empty(MasterAudio.playedSounds);
        Host.Run(0.2f);
        Assert.Equal(new[] { "start" }, MasterAudio.playedSounds);
        Host.Run(1f);
        At(new Vector3(1f, 1f, 0f), enemy);
        Assert.Equal(new[] { "start", "end" }, MasterAudio.playedSounds);

        // Relative points are offsets from where the move starts; z becomes 0.
        enemy.TweenCollectPoints(new[] { new Vector2(1f, 0f), new Vector2(1f, 1f) }, 1f, 0f, Ease.Linear, PathType.CatmullRom, true, EventNewGroup.None, EventNewGroup.NewGroup_3);
        Host.Run(1.1f);
        // From (1, 1) each point is an offset from the start, not from the previous point, so the
        // last one ends at (2, 2).
        At(new Vector3(2f, 2f, 0f), enemy);
        Assert.Equal(new[] { "start", "end", "path end" }, MasterAudio.playedSounds);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ANewTweenMoveReplacesTheOneStillRunning()
    {
        StartGame();
        var enemy = Spawn(Prefab<EnemyBehavior>(), new Vector2(0f, 3f),
            Sound("newGroup1", "first end"), Sound("newGroup2", "second end"), Sound("newGroup3", "third end"));

        enemy.GoToPointFull(new Vector3(2f, 3f, 0f), 2f, 0f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.NewGroup_1);
        Host.Run(0.5f);
        // Starting a move half way through the first one cancels it, so "first end" never plays.
        enemy.TweenCollectPoints(new[] { new Vector2(-2f, 3f) }, 1f, 0f, Ease.Linear, PathType.CatmullRom, false, EventNewGroup.None, EventNewGroup.NewGroup_2);
        Host.Run(0.5f);
        enemy.GoToPointFull(new Vector3(0f, 0f, 0f), 0.5f, 0f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.NewGroup_3);
        Host.Run(2f);
        At(Vector3.zero, enemy);
        // Only the last move's end group fires.
        Assert.Equal(new[] { "third end" }, MasterAudio.playedSounds);
    }

    [Fact]
    public void EventGroupsFireByNumberNowOrAfterTheirDelay()
    {
        StartGame();
        var units = Enumerable.Range(1, 8).Select(i => Sound("newGroup" + i, "group " + i)).ToList();
        // Fires group 8 after 0.5 s from the start.
        units.Add(new Unit("started", "TimingFireEvent", 0.5f, EventNewGroup.NewGroup_8));
        var enemy = Spawn(Prefab<EnemyBehavior>(), new Vector2(0f, 3f), units.ToArray());

        for (int i = 1; i <= 8; i++)
        {
            // Casting 1 to 8 gives the eight group values in order.
            enemy.ForceFireEvent((EventNewGroup)i);
        }
        // None plays nothing.
        enemy.ForceFireEvent(EventNewGroup.None);
        enemy.TimingFireEvent(0f, EventNewGroup.NewGroup_3);
        // A zero or negative delay fires at once.
        enemy.TimingFireEvent(-1f, EventNewGroup.NewGroup_4);
        var expected = Enumerable.Range(1, 8).Select(i => "group " + i).Concat(new[] { "group 3", "group 4" }).ToList();
        Assert.Equal(expected, MasterAudio.playedSounds);

        Host.Run(0.4f);
        Assert.Equal(expected, MasterAudio.playedSounds);
        Host.Run(0.2f);
        // The delayed group 8 arrives between 0.4 s and 0.6 s.
        Assert.Equal(expected.Append("group 8"), MasterAudio.playedSounds);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HpThresholdsFireOnceEachAtOrBelowTheirRatioAndTogetherInListOrder()
    {
        StartGame();
        var enemy = Spawn(Prefab<EnemyParent>(), new Vector2(0f, 3f),
            Sound("eventCheckHP", "half", 0.5f), Sound("eventCheckHP", "eighty", 0.8f), Sound("eventCheckHP", "fifth", 0.2f));
        // The "Plane" sheet gives 100 HP.
        Assert.Equal(100, enemy.CurrentHP);

        enemy.CurrentHP -= 10;
        // 90 of 100 is 0.9, above every threshold.
        Assert.Empty(MasterAudio.playedSounds);
        enemy.CurrentHP -= 40;
        // At 0.5, both half and eighty fire in one step, in list order.
        Assert.Equal(new[] { "half", "eighty" }, MasterAudio.playedSounds);
        enemy.CurrentHP -= 5;
        // At 0.45 nothing fires again.
        Assert.Equal(2, MasterAudio.playedSounds.Count);
        enemy.CurrentHP -= 30;
        // At 0.15 the fifth threshold fires.
        Assert.Equal(new[] { "half", "eighty", "fifth" }, MasterAudio.playedSounds);
        // Lowering CurrentHP to 15 does not stop the enemy.
        Assert.Equal(EnemyState.Started, enemy.State);
        Assert.Empty(Host.exceptions);
    }
}
