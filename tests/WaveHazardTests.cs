/*
 * Builds small level scenes in code and advances them with Host.Run, then checks scroll waves, the
 * difficulty layouts of SpawnLevelManager, the boss door, DeadZone, RandomMove and the score
 * popup. In the tests that use it, PlayScene comes first with the camera, the four named pools and
 * the play state; Level then adds a LevelManager and its sequence waves, and Turn hangs spawning
 * turns under any wave using a disabled enemy made by Prefab. Objects are mostly built inactive
 * and switched on only after their fields are set, so their startup code sees the final values.
 */
using System.Linq;
using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Scroll waves, layouts by difficulty, the boss door, the dead zone, random wander and score popups
/// in a level scene built in code: camera (x ±2.8, y ±5), pools, play state.
/// </summary>
public class WaveHazardTests : GameTest
{
    static void PlayScene()
    {
        StartGame();
        // Tagged MainCamera so Camera.main finds it.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" })
        {
            PoolManager.Pools.Create(pool);
        }
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
    }

    /// <summary>An enemy prefab ("Plane": 100 HP) with its 1 x 1 hit box tagged "Enemy".</summary>
    static EnemyBehavior Prefab()
    {
        var root = new GameObject("Enemy");
        // Inactive, so the enemy's Awake and OnEnable don't run on the prefab itself; only what
        // the turns spawn from it comes alive.
        root.SetActive(false);
        var enemy = root.AddComponent<EnemyBehavior>();
        enemy.powerEnemyEditor = new EnemyBehavior.PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new EnemyBehavior.DamageEnemyEditor[0] };
        var box = new GameObject("Box") { tag = "Enemy" };
        box.transform.SetParent(root.transform);
        // The trigger hit box sits on a child and points back to the enemy through EnemyHitDame.
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        return enemy;
    }

    /// <summary>A turn under parent, at its local point, spawning prefab at each offset.</summary>
    static void Turn(Transform parent, Vector2 local, BaseEnemy prefab, float timeToBegin, params Vector2[] offsets)
    {
        var go = new GameObject("Turn");
        go.transform.SetParent(parent);
        go.transform.localPosition = local;
        var turn = go.AddComponent<SpawnByPosition>();
        (turn.enemyPrefab, turn.timeToBegin) = (prefab, timeToBegin);
        // Enemies appear at the turn's position plus each offset: a turn at the wave's origin with
        // offset (1, 0) spawns at x = 1.
        turn.position.AddRange(offsets);
    }

    /// <summary>A level whose sequence waves are named Wave 1, Wave 2...</summary>
    static Transform[] Level(out LevelManager level, int waves)
    {
        level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var result = new Transform[waves];
        for (int i = 0; i < waves; i++)
        {
            // Named so the current wave can be checked by name, as Wave 3 is later.
            result[i] = new GameObject("Wave " + (i + 1)).transform;
            result[i].SetParent(level.transform);
            result[i].gameObject.AddComponent<SequenceWave>();
        }
        return result;
    }

    /// <summary>A level scene whose background scrolls at speed, and a scroll wave at height y,
    /// its component on or off as the scene has it, its decoration hidden.</summary>
    static ScrollWave Scroll(float speed, float y, bool enabled)
    {
        PlayScene();
        Level(out _, 0);
        var go = new GameObject("DecorationManager");
        // Inactive while speed is set, so the manager starts with it.
        go.SetActive(false);
        var decoration = go.AddComponent<DecorationManager>();
        (decoration.parallaxDynamics, decoration.freeParallaxIdles, decoration.speed) = (new DecorationManager.ParallaxDynamic[0], new FreeParallax[0], speed);
        go.SetActive(true);

        go = new GameObject("Scroll Wave");
        // The same holds for the wave: enabled and the decoration are set before it first runs.
        go.SetActive(false);
        go.transform.position = new Vector3(0f, y);
        var scroll = go.AddComponent<ScrollWave>();
        (scroll.enabled, scroll.decorationObject) = (enabled, new GameObject("Decoration"));
        scroll.decorationObject.SetActive(false);
        go.SetActive(true);
        return scroll;
    }

    [Fact]
    public void ScrollWaveMovesWithTheBackgroundAndStartsUnderTheCameraTop()
    {
        var scroll = Scroll(2f, 6f, true);
        var go = scroll.gameObject;
        // Half of the background speed of 2 is 1 unit a second: from y = 6, 0.9 s leaves 5.1,
        // still above the camera top at 5, and by 1.1 s the wave has crossed it and started.
        scroll.speedRatio = 0.5f;
        Turn(go.transform, Vector2.zero, Prefab(), 0f, new Vector2(1f, 0f));

        Host.Run(0.9f);
        Assert.Equal(5.1f, go.transform.position.y, 2);
        Assert.Equal(WaveState.NotStarted, scroll.State);
        Host.Run(0.2f);
        Assert.Equal(WaveState.Started, scroll.State);
        Host.Run(0.05f);
        var enemy = LevelManager.Instance.AliveEnemy.Single();
        Assert.Equal(1f, enemy.transform.position.x, 3);
        Assert.InRange(enemy.transform.position.y, 4.8f, 5f);

        // Far below the camera bottom at -5, the wave switches itself off within 0.1 s: object
        // inactive, decoration hidden, component disabled.
        go.transform.position = new Vector3(0f, -99.99f);
        scroll.decorationObject.SetActive(true);
        Host.Run(0.1f);
        Assert.Equal(new[] { false, false, false }, new[] { go.activeSelf, scroll.decorationObject.activeSelf, scroll.enabled });
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ScrollWaveSwitchedOffInTheSceneWaitsHiddenThenStartsBackAtItsPlaceWithItsDecoration()
    {
        var scroll = Scroll(3f, 5.2f, false);
        var go = scroll.gameObject;
        // A scroll wave disabled in the scene hides its object at startup and keeps its height
        // while the background moves.
        Assert.False(go.activeSelf);

        Host.Run(1f);
        Assert.Equal(5.2f, go.transform.position.y);
        Prefab().ToggleScrollWave(scroll, true);
        Host.Run(0.05f);
        Assert.Equal(WaveState.NotStarted, scroll.State);
        Host.Run(0.05f);
        Assert.Equal(WaveState.Started, scroll.State);
        Assert.True(scroll.decorationObject.activeSelf);
        // Moving at most 3 units a second, the wave has gone no more than 0.15 below 5.2 in the
        // 0.05 s since it started.
        Assert.InRange(go.transform.position.y, 5.05f, 5.2f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SpawnLevelManagerShowsTheCurrentDifficultysLoopWaveOnly()
    {
        PlayScene();
        Level(out _, 0);
        // The level menu's choice of difficulty, which the campaign keeps for the level scene.
        Host.Set(Singleton<CampainLevelManager>.Instance, "<CurrentDifficult>k__BackingField", DifficultKind.Medium);
        var layouts = new LoopWave[3];
        var root = new GameObject("Layouts");
        // The root stays inactive until typeMode is set, so SpawnLevelManager sees the layouts
        // when it starts.
        root.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            layouts[i] = new GameObject("Mode " + i).AddComponent<LoopWave>();
            layouts[i].transform.SetParent(root.transform);
            Turn(layouts[i].transform, new Vector2(i, 0f), Prefab(), 0f, Vector2.zero);
        }
        root.AddComponent<SpawnLevelManager>().typeMode = layouts.Select(x => x.gameObject).ToArray();
        root.SetActive(true);

        Assert.Equal(new[] { false, true, false }, layouts.Select(x => x.gameObject.activeSelf));
        layouts[1].StartWave();
        Host.Run(0.1f);
        // Only the shown layout's turn spawns; it sits at (1, 0) with a zero offset, so the enemy
        // is at (1, 0).
        Assert.Equal(new Vector3(1f, 0f), LevelManager.Instance.AliveEnemy.Single().transform.position);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BossDoorOpensOnEachNextSequenceWaveAndClosesASecondLater()
    {
        PlayScene();
        Transform[] waves = Level(out LevelManager level, 3);
        foreach (Transform wave in waves)
        {
            // The turns have no offsets and spawn nothing; the door then shows waves opening near
            // 0 s and 2 s, and Wave 3 is current by 4.1 s.
            Turn(wave, Vector2.zero, Prefab(), 2f);
        }
        var door = new GameObject("Door");
        door.SetActive(false);
        var skeleton = door.AddComponent<SkeletonAnimation>();
        door.AddComponent<OpenDoorBossEvent>().skeletonAnimation = skeleton;
        door.SetActive(true);

        Host.Run(0.9f);
        Assert.Equal("open", skeleton.AnimationName);
        Host.Run(0.2f);
        Assert.Equal("close", skeleton.AnimationName);
        Host.Run(1f);
        Assert.Equal("open", skeleton.AnimationName);
        Host.Run(1f);
        Assert.Equal("close", skeleton.AnimationName);

        // Switched off, the door no longer follows the waves.
        door.GetComponent<OpenDoorBossEvent>().enabled = false;
        // Disabled at 3.1 s, the door misses Wave 3 and stays closed.
        Host.Run(1f);
        Assert.Equal("Wave 3", level.CurrentSequenceWave.name);
        Assert.Equal("close", skeleton.AnimationName);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void EnemyLeavingTheDeadZoneWithItsCentreOutsideDiesByDeadZone()
    {
        PlayScene();
        var zone = new GameObject("DeadZone");
        zone.AddComponent<DeadZone>();
        var area = zone.AddComponent<BoxCollider2D>();
        (area.size, area.isTrigger) = (new Vector2(6f, 12f), true);
        var prefab = Prefab();
        prefab.dieExplosion = new GameObject("Boom");
        Turn(Level(out LevelManager level, 1)[0], new Vector2(0f, 3f), prefab, 0f, Vector2.zero);
        Host.Run(0.1f);
        var enemy = level.AliveEnemy.Single();

        // At 6.3 the centre is outside, but the enemy's 1 x 1 box still reaches down to 5.8,
        // inside the zone, so the enemy lives on.
        enemy.transform.position = new Vector3(0f, 6.3f);
        Host.Run(0.1f);
        Assert.Equal(EnemyState.Started, enemy.State);

        // At 7 the box spans 6.5 to 7.5, wholly outside: the enemy stops, leaves AliveEnemy and
        // the pool, and no die explosion is spawned even though dieExplosion is set.
        enemy.transform.position = new Vector3(0f, 7f);
        Host.Run(0.1f);
        Assert.Equal(EnemyState.Stop, enemy.State);
        Assert.Empty(level.AliveEnemy);
        Assert.False(PoolManager.Pools["EnemyPool"].IsSpawned(enemy.transform));
        Assert.Equal(0, PoolManager.Pools["ExplosionPool"].transform.childCount);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RandomMoveEasesToARandomPointInTenSecondsAtSpeedPointOne()
    {
        StartGame();
        var go = new GameObject("Mover");
        // Inactive until the bounds and move states are set.
        go.SetActive(false);
        var move = go.AddComponent<RandomMove>();
        move.min = new Vector3(-2f, -2f);
        move.max = new Vector3(2f, 2f);
        move.moveStates = new[] { new RandomMove.MoveState(3f, 0.5f, 100f) };
        go.SetActive(true);

        Host.Run(0.05f);
        Vector3 first = move.wayPoint;
        Assert.True(Mathf.Abs(first.x) <= 2f && Mathf.Abs(first.y) <= 2f && first.z == 0f);
        Host.Run(4.95f);
        // Starting from the origin, halfway through the ten seconds the mover is three quarters of
        // the way to its point.
        Assert.True((first * 0.75f - go.transform.position).magnitude < 0.05f);
        Host.Run(5.1f);
        Assert.True((first - go.transform.position).magnitude < 1e-4f);
        Host.Run(4.8f);
        // After arriving near 10 s, the point is kept until at least 14.9 s and replaced by 15.3
        // s, while the mover stays where it was.
        Assert.Equal(first, move.wayPoint);
        Host.Run(0.4f);
        Assert.NotEqual(first, move.wayPoint);
        Assert.True((first - go.transform.position).magnitude < 0.05f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ScorePopupShowsTheScoreDigitsForASecond()
    {
        PlayScene();
        var manager = new GameObject("TextScoreEnemyManager").AddComponent<TextScoreEnemyManager>();
        // Sprite i shows digit i, so the popup's sprite names read out the score.
        manager.spriteDigits = Enumerable.Range(0, 10).Select(i => new Sprite { name = "digit " + i }).ToArray();
        var popup = new GameObject("TextScore");
        popup.SetActive(false);
        var digits = Enumerable.Range(0, 4).Select(i => new GameObject("Digit " + i).AddComponent<SpriteRenderer>()).ToArray();
        System.Array.ForEach(digits, x => x.transform.SetParent(popup.transform));
        popup.AddComponent<TextScoreEnemy>().renderDigits = digits;
        manager.textMeshObject = popup.transform;
        new GameObject("DemEnemy").AddComponent<DemEnemy>().totalEnemyMedium = 40;
        Level(out LevelManager level, 0);
        // One frame lets the new components start before the popup is pooled.
        Frames(1);

        manager.PoolTextMeshObject(250, new Vector3(1f, 2f));
        var pool = PoolManager.Pools["ExplosionPool"];
        var clone = pool.transform.GetChild(0);
        Assert.Equal(new Vector3(1f, 2f), clone.position);
        System.Func<string[]> shown = () => clone.GetComponentsInChildren<SpriteRenderer>().Where(x => x.gameObject.activeSelf).Select(x => x.sprite.name).ToArray();
        // 250 takes three of the four digit renderers, most significant first; the fourth is
        // hidden.
        Assert.Equal(new[] { "digit 2", "digit 5", "digit 0" }, shown());
        Host.Run(0.9f);
        Assert.True(pool.IsSpawned(clone));
        Host.Run(0.2f);
        // The popup is despawned after about a second: still out at 0.9 s, back in the pool at 1.1
        // s.
        Assert.False(pool.IsSpawned(clone));

        // The pool hands the same popup out again: a shorter score hides the digits left over.
        manager.PoolTextMeshObject(7, Vector3.zero);
        Assert.True(pool.IsSpawned(clone));
        Assert.Equal(new[] { "digit 7" }, shown());

        level.EndLevel(true);
        // Ending the level leaves DemEnemy's totalEnemyMedium as it was set.
        Assert.Equal(40, SgkSingleton<DemEnemy>.Instance.totalEnemyMedium);
        Assert.Empty(Host.exceptions);
    }
}
