/*
 * Tests enemy action methods by building a small level by hand and letting it run. PlayScene loads
 * a level scene and adds the camera, the four named pools and the in-game UI state. Prefab builds
 * an inactive enemy with a trigger hit box, and Level places it in a level of one wave and one
 * turn whose action units are keyed to event names. FirstEnemy waits for the spawn, then each test
 * moves time forward with Host.Run or Host.Step. The tests then check sounds, state, score,
 * positions and Host.exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static EnemyBehavior;

/// <summary>
/// Enemy actions: an enemy spawned by a level turn that hands it the
/// designer's units, or whose [EnemyAction] methods are called as those units call them.
/// </summary>
public class EnemyActionTests : GameTest, System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this holds the score as it stood before that
    /// test.
    /// </summary>
    readonly int bombardingScore = EndBombarding.score;

    /// <summary>The Bombarding score is static and only a level's end resets it: leave it as found.</summary>
    void System.IDisposable.Dispose() { EndBombarding.score = bombardingScore; Dispose(); }

    /// <summary>The first scene, then a level scene of that name: camera (x ±2.8, y ±5), pools, play state.</summary>
    static void PlayScene(string sceneName = "Level 1")
    {
        StartGame();
        // Objects made before this load belong to the old scene, so tests call PlayScene before
        // building prefabs or levels.
        SceneManager.LoadScene(sceneName);
        // Unity finishes LoadScene on the next frame, so the camera, pools and UI state below land
        // in the loaded scene.
        Frames(1);
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // These pool names are the ones the tests later index, such as "PathPool", and the ones
        // where spawned enemies, explosions and drops are looked up.
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
    }

    /// <summary>An enemy prefab ("Plane": 100 HP) with its hit box tagged "Enemy".</summary>
    static EnemyBehavior Prefab(int score = 0, bool canStuck = false)
    {
        // The enemy is built inactive so its components stay idle while the fields are set; the
        // turn spawns copies of it.
        var enemy = Hidden("Enemy").AddComponent<EnemyBehavior>();
        enemy.powerEnemyEditor = new PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new DamageEnemyEditor[0] };
        (enemy.score, enemy.enemyCanStuck) = (score, canStuck);
        // Shoot's bullet only reaches the enemy through this trigger collider and its "Enemy" tag.
        var box = new GameObject("Box") { tag = "Enemy" };
        box.transform.SetParent(enemy.transform);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        // The hit box holds a link back to its enemy, so a hit on the child counts against that
        // enemy.
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        return enemy;
    }

    /// <summary>A level of one wave whose one turn spawns prefab at once at the point, with these units.</summary>
    static SpawnByPosition Level(BaseEnemy prefab, Vector2 at, params EnemySettings.ActionUnit[] units)
    {
        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var wave = new GameObject("Wave 1", typeof(SequenceWave));
        wave.transform.SetParent(level.transform);
        var turn = new GameObject("Turn 1").AddComponent<SpawnByPosition>();
        turn.transform.SetParent(wave.transform);
        // The turn's position plus each offset in its position list gives a spawn point, so the
        // single zero offset on the next lines spawns one enemy exactly at `at`.
        turn.transform.position = at;
        turn.enemyPrefab = prefab;
        turn.position.Add(Vector2.zero);
        // These units decide which action method runs when each named event fires, such as
        // "started" or "newGroup1".
        turn.settings.units.AddRange(units);
        return turn;
    }

    /// <summary>
    /// The arguments are passed in the order of the action method's parameters.
    /// </summary>
    static EnemySettings.ActionUnit On(string eventName, string action, params object[] args) => new EnemySettings.ActionUnit(eventName, action, args);

    /// <summary>
    /// The unit calls DoPlaySound with no delay and no new group. In the first test a param of 0.5
    /// makes "Seen" play about 0.5 s after the enemy comes into view, near 0.29 + 0.5 = 0.79 s.
    /// </summary>
    static EnemySettings.ActionUnit Sound(string eventName, string sound, float param = 0f) => new EnemySettings.ActionUnit(eventName, "DoPlaySound", sound, 0f, EventNewGroup.None) { param = param };

    /// <summary>Frames until the level's first enemy is out; that enemy.</summary>
    static EnemyBehavior FirstEnemy()
    {
        while (LevelManager.Instance.AliveEnemy.Count == 0) Frames(1);
        // The cast needs the turn's prefab to carry an EnemyBehavior, as Prefab builds it.
        return (EnemyBehavior)LevelManager.Instance.AliveEnemy[0];
    }

    /// <summary>
    /// Components added to an inactive object get no Awake or OnEnable calls until it is activated.
    /// </summary>
    static GameObject Hidden(string name) { var go = new GameObject(name); go.SetActive(false); return go; }

    /// <summary>The copy of the "Warning" prefab shown (GameObjectPooler's clone).</summary>
    static GameObject Warning() => Object.FindObjectsOfType<Transform>().First(x => x.name.StartsWith("Warning") && x.gameObject.activeInHierarchy).gameObject;

    /// <summary>
    /// A player bullet appears at the position for two frames, enough for the physics triggers to
    /// report the overlap, and is then removed. Power 100 equals the Plane's 100 HP, so one shot
    /// kills.
    /// </summary>
    static void Shoot(Vector3 position, int power)
    {
        var bullet = new GameObject("Bullet") { tag = "PlayerBullet" };
        bullet.transform.position = position;
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        bullet.AddComponent<BulletCore>().power = power;
        Frames(2);
        Object.Destroy(bullet);
    }

    [Fact]
    public void FirstSightFiresOnceAndAnEnemyStuckOutsideTimesOutWithoutScore()
    {
        // The Bombarding scene is the one that uses EndBombarding.score, so the score checks below
        // only make sense here.
        PlayScene("Bombarding 1");
        int score = EndBombarding.score;
        // Spawned above the view at y 7, it flies down to y 0 in 1 s, waits 0.5 s and flies back out.
        Level(Prefab(250, canStuck: true), new Vector2(0f, 7f),
            On("started", "GoToPointFull", Vector3.zero, 1f, 0f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.NewGroup_1),
            On("newGroup1", "GoToPointFull", new Vector3(0f, 7f), 1f, 0.5f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.None),
            Sound("afterSecondVisible", "Seen", 0.5f));
        // Timings: the enemy moves at 7 units/s and enters the view top (y 5) after 2/7 ≈ 0.29 s.
        // It reaches y 0 at 1 s and waits until 1.5 s. It leaves the view again at 1.5 + 5/7 ≈
        // 2.21 s, so it counts as stuck at about 12.21 s.
        var enemy = FirstEnemy();
        Host.Run(0.7f);                 // in view from about 0.29 s
        // At 0.7 s the 0.5 s delay after first sight, which ends near 0.79 s, has not run out yet.
        Assert.Empty(MasterAudio.playedSounds);
        Host.Run(0.2f);
        Assert.Equal(new[] { "Seen" }, MasterAudio.playedSounds);
        Host.Run(11.2f);                // out again from about 2.21 s: 10 s later it is stuck
        // The total is 12.1 s, just before the stuck limit.
        Assert.Equal(EnemyState.Started, enemy.State);
        Host.Run(0.3f);
        // At 12.4 s the stuck enemy is stopped and taken out of the alive list.
        Assert.True(enemy.State == EnemyState.Stop && LevelManager.Instance.AliveEnemy.Count == 0);
        Assert.Equal(new[] { "Seen" }, MasterAudio.playedSounds);
        // Removal for being stuck adds none of the 250 points.
        Assert.Equal(score, EndBombarding.score);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BackgroundActionsStartScrollWavesAndChangeTheBackground()
    {
        PlayScene();
        // Both layers start hidden. The root layer is the one that scrolls now, and the next layer
        // takes over once NextLoopMap runs.
        var pair = new DecorationManager.ParallaxDynamic { parallaxRoot = Hidden("Root").AddComponent<FreeParallax>(), parallaxNext = Hidden("Next").AddComponent<FreeParallax>() };
        foreach (FreeParallax layer in new[] { pair.parallaxRoot, pair.parallaxNext })   // two pieces each
        {
            layer.Elements.Add(new FreeParallaxElement { GameObjects = { new GameObject("Piece", typeof(SpriteRenderer)), new GameObject("Piece", typeof(SpriteRenderer)) } });
        }
        // NextLoopMap has to turn this back on, as the later check of activeUpdate shows.
        pair.parallaxNext.activeUpdate = false;
        var deco = Hidden("DecorationManager").AddComponent<DecorationManager>();
        (deco.speed, deco.parallaxDynamics, deco.freeParallaxIdles) = (2f, new[] { pair }, new FreeParallax[0]);
        // The decoration manager is activated only after speed and layers are set, so its start-up
        // code sees them.
        deco.gameObject.SetActive(true);
        ScrollWave Scroll(float y)      // held disabled by the scene, its decoration hidden
        {
            var wave = Hidden("Scroll Wave").AddComponent<ScrollWave>();
            wave.transform.position = new Vector3(0f, y);
            (wave.enabled, wave.decorationObject) = (false, Hidden("Decoration"));
            wave.gameObject.SetActive(true);
            return wave;
        }
        ScrollWave first = Scroll(6f), second = Scroll(20f);
        // Activating the object did not keep it on; only ToggleScrollWave brings it back, as the
        // next checks show.
        Assert.False(first.gameObject.activeSelf);
        Level(Prefab(), new Vector2(0f, 3f),
            On("started", "ToggleScrollWave", first, true),
            On("started", "ToggleScrollWaveWithRatioSpeed", second, true, 0.5f, 1f, Ease.Linear, EventNewGroup.NewGroup_1),
            On("newGroup1", "ChangeSpeedScrollBG", 4f, 1f, Ease.Linear, EventNewGroup.NewGroup_2),
            On("newGroup2", "NextLoopMap"),
            Sound("newGroup2", "Next map"));
        var enemy = FirstEnemy();
        // The "started" units run at spawn, so both waves are on before any time passes.
        Assert.True(first.gameObject.activeSelf && first.enabled && second.gameObject.activeSelf && second.enabled);
        Host.Run(0.7f);                 // 2 units/s: the first wave passes the view's top (y 5) at 0.5 s
        // The first wave sits at y 6 and the background moves at 2 units/s, so it reaches y 5 at
        // 0.5 s; by 0.7 s it has started and shown its decoration.
        Assert.True(first.State == WaveState.Started && first.decorationObject.activeSelf);
        Host.Run(0.4f);
        // At 1.1 s the ratio of 0.5 is in place. The speed is rounded because the change to 4 may
        // have just begun.
        Assert.Equal((0.5f, 2f), (second.speedRatio, Mathf.Round(deco.speed)));
        Assert.Empty(MasterAudio.playedSounds);
        Host.Run(1.1f);
        // By 2.2 s the speed ramp to 4 has ended and NewGroup_2 has run NextLoopMap. That gave the
        // root layer the negative speed −4 and moved the index to the second pair.
        Assert.Equal((4f, -4f, 1), (deco.speed, pair.parallaxRoot.Speed, deco.indexParallaxDynamic));
        Assert.True(!pair.parallaxRoot.useLoop && pair.parallaxNext.activeUpdate);
        Assert.Equal(new[] { "Next map" }, MasterAudio.playedSounds);
        // At y 20 the second wave is still far above the view top, even at the higher speed.
        Assert.Equal(WaveState.NotStarted, second.State);
        // The actions can also be called straight on the enemy; with false both waves and their
        // objects are switched off at once.
        enemy.ToggleScrollWave(first, false);
        enemy.ToggleScrollWaveWithRatioSpeed(second, false, 1f, 0.1f, Ease.Linear, EventNewGroup.None);
        Assert.False(first.gameObject.activeSelf || first.enabled || second.gameObject.activeSelf || second.enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void FreeTurnFollowsTheEnemyAndRepeatsEvery303Seconds()
    {
        PlayScene();
        var freeWave = new GameObject("Free Wave").AddComponent<FreeWave>();
        var escort = Hidden("Escort").AddComponent<SpawnByNumber>();
        escort.transform.SetParent(freeWave.transform);
        // The escort's own position (2, 4) is never used for a spawn. The spawns appear where the
        // leader is, plus the zero offset.
        escort.transform.position = new Vector3(2f, 4f);
        (escort.enemyPrefab, escort.timeToBegin, escort.timeToNextEnemy, escort.number) = (Prefab(), 1f, 0.5f, 4);
        Level(Prefab(), new Vector2(-1f, 2f), On("started", "SetupFreeTurnFollowEnemy", escort, Vector3.zero, 2), Sound("newGroup1", "Exit"));
        var leader = FirstEnemy();
        // Times are measured from the frame the leader is found.
        float start = Time.time;
        var seen = new HashSet<BaseEnemy> { leader };
        var spawns = new List<(float time, Vector3 at)>();
        while (Time.time - start < 10f)
        {
            // The leader moves at 4 s, before the second batch at about 4.53 s, so each later
            // spawn appears at the new place.
            if (Time.time - start >= 4f) leader.transform.position = new Vector3(1f, -1f);
            // 1/64 is exact in binary floating point, so time adds up without drift. A 3.03 s wait
            // ends on the first step at or past it, 194/64 = 3.03125.
            Host.Step(1f / 64f);        // exact steps: 3.03 s is waited as 3.03125
            // HashSet.Add returns true only for enemies not seen before, so each spawn is logged
            // once, at the step it appears.
            foreach (BaseEnemy enemy in LevelManager.Instance.AliveEnemy.Where(seen.Add)) spawns.Add((Time.time - start, enemy.transform.position));
        }
        // Batches of four start 1.5 s in and are 0.5 s apart. Each later batch starts 3.03125 s
        // after the one before: 1.5 → 4.53125 → 7.5625.
        float[] expected = { 1.5f, 2f, 2.5f, 3f, 4.53125f, 5.03125f, 5.53125f, 6.03125f, 7.5625f, 8.0625f, 8.5625f, 9.0625f };
        Assert.Equal(expected.Length, spawns.Count);
        for (int i = 0; i < expected.Length; i++) Assert.InRange(spawns[i].time, expected[i] - 0.002f, expected[i] + 0.002f);
        Assert.All(spawns.GetRange(0, 4), x => Assert.Equal(new Vector3(-1f, 2f), x.at));
        Assert.All(spawns.GetRange(4, 8), x => Assert.Equal(new Vector3(1f, -1f), x.at));
        // This is the parent the leader was spawned under.
        Transform pool = leader.transform.parent;
        // The "Exit" sound plays at once through NewGroup_1, but the move to the free wave happens
        // a frame later, as the next checks show.
        leader.EnemyExitParentByFreeTurn(EventNewGroup.NewGroup_1);
        Assert.Equal(new[] { "Exit" }, MasterAudio.playedSounds);
        Assert.Same(pool, leader.transform.parent);
        Frames(1);
        Assert.Same(freeWave.transform, leader.transform.parent);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MiscActionsDriveTweensSoundsAndWarningsWhoseTimedEndsOutliveTheEnemy()
    {
        PlayScene();
        // The warning only appears when NewGroup_3 fires, which DoPlaySound does below.
        Level(Prefab(), new Vector2(0f, 3f), On("newGroup3", "SpawnWarningObject", Hidden("Warning"), new Vector3(1f, 4f), 1f));
        var enemy = FirstEnemy();
        var glow = new GameObject("Glow").transform;
        // The tween moves y from 0 to 4 over 2 s, so it moves 2 units/s.
        glow.DOMoveY(4f, 2f).SetEase(Ease.Linear).SetId("Glow");
        DOTween.Pause("Glow");
        enemy.DoPlayTweenByID("Glow", false);
        Host.Run(1f);
        // After 1 s it is close to y 2; the range allows for it ending a frame short.
        Assert.InRange(glow.position.y, 1.9f, 2f);
        enemy.PauseTweenById("Glow", 0.5f);
        float paused = glow.position.y;
        // The 0.5 s pause still holds at 0.45 s, and by 0.55 s the tween is moving again.
        Host.Run(0.45f);
        Assert.Equal(paused, glow.position.y);
        Host.Run(0.1f);
        Assert.True(glow.position.y > paused);
        // With true the tween goes back to its start; it is killed one frame later, so it stays
        // near y 0.
        enemy.DoPlayTweenByID("Glow", true);
        Frames(1);
        enemy.KillTweenById("Glow");
        Host.Run(0.5f);
        Assert.InRange(glow.position.y, 0f, 0.05f);     // back at the start, then killed
        // The sound waits 0.5 s and then fires NewGroup_3, which runs the level's
        // SpawnWarningObject unit.
        enemy.DoPlaySound("Alarm", 0.5f, EventNewGroup.NewGroup_3);
        Host.Run(0.45f);
        Assert.Empty(MasterAudio.playedSounds);
        Host.Run(0.1f);
        Assert.Equal(new[] { "Alarm" }, MasterAudio.playedSounds);
        GameObject warning = Warning();
        Assert.Equal(new Vector3(1f, 4f), warning.transform.position);
        // The warning was given a 1 s life, so after 1 s it is hidden again.
        Host.Run(1f);
        Assert.False(warning.activeSelf);
        // Shot down at once, the enemy still takes its warning away and lets the tween go on.
        glow.DOMoveY(4f, 2f).SetEase(Ease.Linear).SetId("Glow");
        // With no delay, NewGroup_3 fires at once and a warning is shown again.
        enemy.DoPlaySound("Alarm", 0f, EventNewGroup.NewGroup_3);
        enemy.PauseTweenById("Glow", 1f);
        Shoot(enemy.transform.position, 100);
        // The pooler hands back the same warning object, and the shot leaves the enemy stopped.
        Assert.True(Warning() == warning && enemy.State == EnemyState.Stop);
        // Both the warning's 1 s life and the tween's 1 s pause end after the enemy's death: the
        // warning is hidden and the tween has moved on.
        Host.Run(1.1f);
        Assert.False(warning.activeSelf);
        Assert.True(glow.position.y > 0.05f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void KillingAllTweensMidLifeStopsTheMoveButDoesNotReplayFirstSightAsANewLifeDoes()
    {
        PlayScene();
        var turn = Level(Prefab(), new Vector2(0f, 3f), Sound("afterSecondVisible", "Seen", 0.2f),
            On("started", "GoToPointFull", new Vector3(0f, -2f), 2f, 0f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.None));
        // Spawned at y 3, inside the view (y ±5), the enemy is in sight at once, so "Seen" plays
        // about 0.2 s in.
        var enemy = FirstEnemy();
        Host.Run(0.5f);
        Assert.Single(MasterAudio.playedSounds);
        enemy.RemoveTween();
        Vector3 stopped = enemy.transform.position;
        Host.Run(0.5f);
        Assert.Equal(stopped, enemy.transform.position);
        // The move covers 5 units in 2 s, 2.5 units/s, so after 0.5 s y is 3 − 1.25 = 1.75.
        Assert.InRange(stopped.y, 1.6f, 1.8f);          // 2.5 units/s from y 3
        // Killing the tweens does not count as a new first sight, so the sound is not played
        // again.
        Assert.Single(MasterAudio.playedSounds);
        Shoot(enemy.transform.position, 100);
        // Restarting the turn after the kill spawns the pooled enemy again, the same instance, and
        // its new life plays "Seen" once more.
        turn.StartWithDelayAndDisplay();
        Assert.Same(enemy, FirstEnemy());
        Host.Run(0.3f);
        Assert.Equal(2, MasterAudio.playedSounds.Count);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void APlayerKillAddsTheScoreAndDeathStopsTheEnemyAndFreesItsPath()
    {
        PlayScene("Bombarding 1");
        int score = EndBombarding.score;
        var path = new GameObject("Path 1").AddComponent<SWS.PathManager>();
        // Waypoint positions are local to the path, so they follow the path object wherever it
        // sits.
        foreach (var point in new[] { Vector3.zero, new Vector3(0f, -2f), new Vector3(2f, -2f) })
        {
            var waypoint = new GameObject("Waypoint").transform;
            waypoint.SetParent(path.transform);
            waypoint.localPosition = point;
        }
        Level(Prefab(250), new Vector2(0f, 3f), On("started", "SetBaseMovementPath", path, 2f));
        var enemy = FirstEnemy();
        // SetBaseMovementPath works on a pooled copy of the path, not on the path object itself.
        Transform copy = PoolManager.Pools["PathPool"].transform.GetChild(0);
        Assert.True(PoolManager.Pools["PathPool"].IsSpawned(copy));
        Host.Run(0.5f);
        // At 2 units/s the enemy moves 1 unit down from y 3 in 0.5 s.
        Assert.InRange(enemy.transform.position.y, 1.9f, 2.1f);
        Shoot(enemy.transform.position, 100);
        Assert.Equal(EnemyState.Stop, enemy.State);
        // A player kill in the Bombarding scene adds the prefab's 250 points.
        Assert.Equal(score + 250, EndBombarding.score);
        // On death the path copy goes back to its pool.
        Assert.False(PoolManager.Pools["PathPool"].IsSpawned(copy));
        Vector3 deadAt = enemy.transform.position;
        Host.Run(0.5f);
        // Once dead, the enemy stays where it was killed.
        Assert.Equal(deadAt, enemy.transform.position);
        Assert.Empty(Host.exceptions);
    }
}
