/*
 * Builds a level scene in code and checks how turns spawn enemies and run the action units
 * attached to them. PlayScene must run first, because it sets the level and wave fields that the
 * Formation and Battleship helpers attach turns to. Prefabs and turns are created on inactive
 * objects and configured first, and only Show activates them, so their Awake sees the finished
 * setup. Enemies are hurt by Shoot, which puts a player bullet on them for two frames. Outcomes
 * are read from enemy states, pool spawns, the played-sound list and the GameStatistic counters.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using SkyGameKit;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Round = ParentTurnA.ConditionNextRound;

/// <summary>Boss-like enemies, battleship parts and formation spawners: a level
/// scene built in code, whose turns spawn the enemies and hand them the designer's units.</summary>
public class FormationTests : GameTest
{
    /// <summary>
    /// The LevelManager that PlayScene creates; tests read its alive enemies and its state.
    /// </summary>
    LevelManager level;
    /// <summary>
    /// The single wave that top-level turns are parented to.
    /// </summary>
    SequenceWave wave;

    /// <summary>"Level 1": camera (x ±2.8, y ±5), the pools, the play state, a level of one wave.</summary>
    void PlayScene()
    {
        StartGame();
        SceneManager.LoadScene("Level 1");
        // A frame passes so the scene load takes effect before objects are added to the new scene.
        Frames(1);
        // The MainCamera tag lets Camera.main find this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // The pool names must match the ones the helpers look up, such as Spawned("ItemPool", …).
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
        level = new GameObject("LevelManager").AddComponent<LevelManager>();
        wave = new GameObject("Wave 1").AddComponent<SequenceWave>();
        wave.transform.SetParent(level.transform);
    }

    /// <summary>A "Plane" (100 HP) prefab; its hit box is its boxEnemy or triggerArea.</summary>
    static T Prefab<T>(GameObject dieExplosion = null) where T : EnemyBehavior
    {
        // The object is inactive when the component is added, so Unity delays the enemy's Awake
        // until the object is activated.
        var enemy = Item(typeof(T).Name).AddComponent<T>();
        enemy.powerEnemyEditor = new EnemyBehavior.PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new EnemyBehavior.DamageEnemyEditor[0] };
        enemy.dieExplosion = dieExplosion;
        // The hit box is a child trigger tagged "Enemy". Its EnemyHitDame points back to the
        // enemy, so hits on the box reach the enemy.
        var box = new GameObject("Box") { tag = "Enemy" };
        box.transform.SetParent(enemy.transform);
        box.AddComponent<BoxCollider2D>().isTrigger = true;
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        // EnemyParent reads its box from boxEnemy and EnemyBattleship from triggerArea. Toggle
        // actions on those fields switch the box on and off.
        if (enemy is EnemyParent parent) { parent.boxEnemy = box; parent.money = new GameObject[0]; }
        if (enemy is EnemyBattleship ship) ship.triggerArea = box;
        return enemy;
    }

    /// <summary>A turn under parent, inactive until Show (its Awake reads what the scene set).</summary>
    static T Turn<T>(Component parent, float x, float y, BaseEnemy prefab, float timeToBegin, params EnemySettings.ActionUnit[] units) where T : TurnManager
    {
        // Inactive, like the prefabs, so fields and units set here are in place when Show wakes
        // the turn.
        var turn = Item(typeof(T).Name).AddComponent<T>();
        turn.transform.SetParent(parent.transform);
        turn.transform.position = new Vector3(x, y);
        (turn.enemyPrefab, turn.timeToBegin) = (prefab, timeToBegin);
        turn.settings.units.AddRange(units);
        return turn;
    }

    /// <summary>
    /// A shot that only counts its firings, so the gun's timing can be checked by the count.
    /// </summary>
    class CountShot : UbhBaseShot { public int shots; public override void Shot() { shots++; } }

    /// <summary>A gun under parent whose one shot counts its firings, 0.4 s apart.</summary>
    static UbhShotCtrl Gun(Component parent)
    {
        var gun = new GameObject("Gun").AddComponent<UbhShotCtrl>();
        gun.transform.SetParent(parent.transform);
        // One shot with a 0.4 s after-delay, so a gun firing continuously fires at 0, 0.4, 0.8 s
        // and so on.
        gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = gun.gameObject.AddComponent<CountShot>(), m_afterDelay = 0.4f });
        return gun;
    }

    /// <summary>
    /// Returns the counts of the first and second gun as a pair.
    /// </summary>
    static (int, int) Shots(EnemyParent x) => (((CountShot)x.ubhShotCtrl.m_shotList[0].m_shotObj).shots, ((CountShot)x.ubhShotCtrl2.m_shotList[0].m_shotObj).shots);

    static void Show(params Component[] turns) { foreach (Component turn in turns) turn.gameObject.SetActive(true); }
    static EnemySettings.ActionUnit On(string eventName, string action, params object[] args) => new EnemySettings.ActionUnit(eventName, action, args);
    /// <summary>
    /// Every delayed unit uses the "afterSecond" event and carries its delay in param.
    /// </summary>
    static EnemySettings.ActionUnit After(float seconds, string action, params object[] args) => new EnemySettings.ActionUnit("afterSecond", action, args) { param = seconds };
    static EnemySettings.ActionUnit Sound(string eventName, string sound) => On(eventName, "DoPlaySound", sound, 0f, EnemyBehavior.EventNewGroup.None);
    /// <summary>
    /// The box starts off, turns on when the enemy becomes active and turns off when it is
    /// deactivated.
    /// </summary>
    static EnemySettings.ActionUnit[] Toggle(string action) => new[] { On("started", action, false), On("enemyActive", action, true), On("enemyDeactive", action, false) };
    /// <summary>
    /// Offsets along x only. Row(-2, 0, 2) under a turn at (0, 3) places enemies at x = -2, 0 and 2
    /// on y = 3.
    /// </summary>
    static Vector2[] Row(params float[] xs) => xs.Select(x => new Vector2(x, 0f)).ToArray();
    static GameObject Item(string name) { var item = new GameObject(name); item.SetActive(false); return item; }
    /// <summary>
    /// Counts only pool children that are still spawned and whose names begin with the prefab's
    /// name, so despawned copies are left out.
    /// </summary>
    static List<Transform> Spawned(string pool, GameObject prefab) => PoolManager.Pools[pool].transform.Cast<Transform>()
        .Where(x => x.name.StartsWith(prefab.name) && PoolManager.Pools[pool].IsSpawned(x)).ToList();

    /// <summary>A small player bullet on the enemy for two frames (physics steps every 0.02 s).</summary>
    static void Shoot(Component enemy, int power = 100)
    {
        var bullet = new GameObject("Bullet") { tag = "PlayerBullet" };
        bullet.transform.position = enemy.transform.position;
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        bullet.AddComponent<BulletCore>().power = power;
        // Two frames give physics time to register the overlap before the bullet is destroyed.
        Frames(2);
        Object.Destroy(bullet);
    }

    /// <summary>A ParentTurnA at (0, 3) (its enemy plays "parent active", "custom n"); round i: a ChildTurnA at (2i - 2, 1).</summary>
    ParentTurnA Formation(float timeToBegin, params (Round next, int value, Vector2[] offsets)[] rounds)
    {
        // The parent's enemy plays "parent active" when active and "custom n" on each enemyCustom
        // event, which marks when round n ends.
        var parent = Turn<ParentTurnA>(wave, 0f, 3f, Prefab<EnemyBehavior>(), timeToBegin, Sound("enemyActive", "parent active"),
            Sound("enemyCustom1", "custom 1"), Sound("enemyCustom2", "custom 2"), Sound("enemyCustom3", "custom 3"));
        parent.listRound = rounds.Select((r, i) =>
        {
            // Round i's child turn stands at x = 2i - 2: round 0 at -2, round 1 at 0, round 2 at
            // 2, all on y = 1.
            var child = Turn<ChildTurnA>(parent, 2 * i - 2, 1f, Prefab<EnemyBehavior>(), 0f, Sound("enemyActive", "active " + i));
            child.position.AddRange(r.offsets);
            Show(child);
            // The one value serves as both the time and the number condition. Only the field
            // matching nextRound takes effect.
            return new ParentTurnA.ListRound { nextRound = r.next, numberToNext = r.value, timeToNext = r.value, lstChildTurn = new List<ChildTurnA> { child } };
        }).ToList();
        // The parent is woken only after listRound is set, while the children are already active.
        Show(parent);
        return parent;
    }

    /// <summary>
    /// Each round holds a single child turn, so its enemies are that turn's EnemyList.
    /// </summary>
    static List<BaseEnemy> Children(ParentTurnA parent, int round) => parent.listRound[round].lstChildTurn[0].EnemyList;

    /// <summary>A hull's ParentSpawnByPosition at (0, 3), its parts' ChildSpawnByPosition at (0, 1).</summary>
    (ParentSpawnByPosition, ChildSpawnByPosition) Battleship<T>(float begin, GameObject explosion, IEnumerable<EnemySettings.ActionUnit> hullUnits, float[] xs, params EnemySettings.ActionUnit[] partUnits) where T : EnemyBehavior
    {
        var hull = Turn<ParentSpawnByPosition>(wave, 0f, 3f, Prefab<T>(explosion), begin, hullUnits.ToArray());
        var parts = Turn<ChildSpawnByPosition>(wave, 0f, 1f, Prefab<T>(explosion), 0.1f, partUnits);
        // The link to the hull makes the parts spawn as one ship with it and share its rounds and
        // deaths.
        parts.parentSpawnManager = hull;
        parts.position.AddRange(Row(xs));
        return (hull, parts);
    }

    [Fact]
    public void BossLikeEnemyScalesItsBarThenDiesWithItsDropsWithinTheEventRulesAndCountsTheKill()
    {
        PlayScene();
        var prefab = Prefab<EnemyParent>();
        GameObject coin = Item("Coin"), ring = Item("Ring"), energy = Item("Energy");
        (prefab.money, prefab.Ring, prefab.CombatEnergy) = (new[] { coin }, ring, energy);
        (prefab.BarHp, prefab.ProgessHp) = (new GameObject("BarHp"), new GameObject("Progress"));
        prefab.BarHp.transform.SetParent(prefab.transform);
        prefab.ProgessHp.transform.SetParent(prefab.BarHp.transform);
        // CompleteQuestKillBoss runs on the CheckHetHp event of each enemy.
        var turn = Turn<SpawnByPosition>(wave, 0f, 3f, prefab, 0f, On("CheckHetHp", "CompleteQuestKillBoss"));
        turn.position.AddRange(Row(-2f, 0f, 2f));
        Show(turn);
        Frames(5);
        var enemies = level.AliveEnemy.Cast<EnemyParent>().ToList();
        Shoot(enemies[0], 60);
        Assert.Equal(40, enemies[0].CurrentHP);
        Assert.True(enemies[0].BarHp.activeSelf);
        // 40 of 100 HP scales the progress bar to 0.4 on x.
        Assert.Equal(0.4f, enemies[0].ProgessHp.transform.localScale.x, 4);
        Shoot(enemies[0], 60);   // highest level 0, Easy: coins only
        Assert.Equal(EnemyState.Stop, enemies[0].State);
        Assert.False(enemies[0].BarHp.activeSelf);
        // Both coins are spawned at the dead enemy's position (-2, 3).
        Assert.Equal(new[] { new Vector3(-2f, 3f, 0f), new Vector3(-2f, 3f, 0f) }, Spawned("ItemPool", coin).Select(x => x.position));
        Assert.Empty(Spawned("ItemPool", ring).Concat(Spawned("ItemPool", energy)));
        // The kill counts once as a boss and once as a ship.
        Assert.Equal((1, 1), (GameStatistic.Instance.enemyBossKilledNumber, GameStatistic.Instance.enemyShipKilledNumber));
        // Completes campaign levels 0 to 3 on Easy, which raises the highest level before the next
        // two kills.
        for (int i = 0; i < 4; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        Shoot(enemies[1]);   // highest level 4: one of each, counters at 1 past their limits 0
        Shoot(enemies[2]);
        Assert.Equal(new[] { 1, 1 }, new[] { ring, energy }.Select(x => Spawned("ItemPool", x).Count));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BossLikeActionsDropItemsTogglePartsAndWavesAndEndTheLevel()
    {
        PlayScene();
        var prefab = Prefab<EnemyParent>(Item("Explosion"));
        GameObject gem = Item("Gem"), gold = Item("Gold"), silver = Item("Silver"), body = Item("Dead body"), burn = Item("Burn");
        prefab.money = new[] { Item("Coin"), gold, silver };
        prefab.anim = prefab.gameObject.AddComponent<Animator>();
        prefab.spinAnimation = prefab.gameObject.AddComponent<SkeletonAnimation>();
        (prefab.ubhShotCtrl, prefab.ubhShotCtrl2, prefab.burnObject, prefab.burnDeadBodyObject) = (Gun(prefab), Gun(prefab), burn, body);
        burn.transform.SetParent(prefab.transform);
        prefab.gameObject.AddComponent<LockOnTarget>();
        // The turret object is the rotation target of LookAtAxisY and a child of the enemy.
        var turret = prefab.gameObject.AddComponent<LookAtAxisY>().targetRotate = new GameObject("Turret").transform;
        turret.SetParent(prefab.transform);
        var player = new GameObject("Player") { tag = "Player" };
        // The player stands off to the side, so turning toward it gives a non-zero angle.
        player.transform.position = new Vector3(2f, -3f);
        var pointWave = new GameObject("Point Wave").AddComponent<WaveManager>();
        var turn = Turn<SpawnByPosition>(wave, 0f, 3f, prefab, 0f, On("started", "DropItem", 2, gem), On("started", "DropGold"),
            On("started", "StateBoxEnemy", false), On("started", "StopPointWave", pointWave), After(1f, "ResumePointWave", pointWave),
            After(1f, "StateBoxEnemy", true), After(1f, "ActiveExplose"), After(1f, "PlayAnimation", "Open"), After(1f, "SetVictory"),
            On("started", "DropSilver"), On("started", "ShotBullet"), On("started", "DelayShotBullet2", 0.5f), After(1f, "StopBullet"),
            After(1f, "StopBullet2"), After(1.1f, "DelayShotBullet", 0.3f), After(1f, "StateBurnObject", true), After(1f, "ActiveMineBurn"),
            After(1f, "ActiveDeadBodyBurn"), After(1f, "LookAtToPlayer"), After(1f, "LookAtToPlayerDirMinusY"),
            After(1f, "PlaySpinAnimation", "Spin"), After(1f, "SetTriggerAnimation", "Fire"));
        // Two enemies, at (-1, 3) and (1, 3).
        turn.position.AddRange(Row(-1f, 1f));
        Show(turn);
        Frames(4);
        var enemies = level.AliveEnemy.Cast<EnemyParent>().ToList();
        Assert.Equal(new Vector3(1f, 3f, 0f), Spawned("ItemPool", gem).Single().position);   // item 2: the enemy of Index 1
        // Four gold and four silver items were spawned from the two enemies.
        Assert.Equal(new[] { 4, 4 }, new[] { gold, silver }.Select(x => Spawned("ItemPool", x).Count));
        // The first gun fired once at start. The second gun waits its 0.5 s delay.
        Assert.All(enemies, x => Assert.Equal((1, 0), Shots(x)));
        // Switching the box off leaves each enemy in Sleep.
        Assert.All(enemies, x => Assert.Equal(EnemyBehavior.StateEnemy.Sleep, x.stateEnemy));
        Shoot(enemies[0]);   // its box is off
        // With the box off the bullet does no damage, and StopPointWave has disabled the point
        // wave.
        Assert.Equal((100, false), (enemies[0].CurrentHP, pointWave.enabled));
        Host.Run(1f);
        Assert.True(pointWave.enabled);
        // After one second the delayed units restore the box, set Running and play "Open".
        Assert.All(enemies, x => Assert.True(x.boxEnemy.activeSelf && x.stateEnemy == EnemyBehavior.StateEnemy.Running && x.anim.playedState == "Open"));
        Assert.Equal(2, Spawned("ExplosionPool", enemies[0].dieExplosion).Count);
        // SetVictory puts the level into Victory.
        Assert.Equal(LevelState.Victory, level.State);
        Assert.Equal(2, Spawned("ExplosionPool", body).Count);
        // The burn copy is placed beside the enemy under its parent, and the lock-on now targets
        // the tagged Player.
        Assert.All(enemies, x => Assert.True(x.anim.lastTrigger == "Fire" && x.spinAnimation.AnimationName == "Spin" && x.burnObject.activeSelf
            && x.cacheBurnObject.gameObject.activeSelf && x.cacheBurnObject.parent == x.transform.parent && x.GetComponent<LockOnTarget>().m_targetTransform == player.transform));
        Assert.All(enemies, x => Assert.Equal((3, 2), Shots(x)));   // 0, 0.4, 0.8 s and 0.5, 0.9 s, stopped at 1 s
        Host.Run(0.6f);
        Assert.All(enemies, x => Assert.Equal((4, 2), Shots(x)));   // again 0.3 s after 1.1 s
        // LookAtToPlayer has turned the turret toward the player at (2, -3).
        Assert.All(enemies, x => Assert.NotEqual(0f, x.GetComponent<LookAtAxisY>().targetRotate.eulerAngles.z));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BattleshipPartsFightInRoundsFromTheEndOfTheListUntilTheHullTakesAllDown()
    {
        PlayScene();
        var explosion = Item("Explosion");
        // The hull's box follows the Toggle units. ActiveBattleShip starts the fight 1 s after the
        // hull begins, and custom 1 and 2 sound as rounds 1 and 2 fall.
        var (hull, parts) = Battleship<EnemyParent>(0.5f, explosion, Toggle("StateBoxEnemy").Concat(new[] { After(1f, "ActiveBattleShip"),
            Sound("enemyCustom1", "round 1 gone"), Sound("enemyCustom2", "round 2 gone"), On("CheckHetHp", "CheckDieByPlayer"), On("CheckHetHp", "KillDieEnemy") }),
            new[] { -1.8f, -0.6f, 0.6f, 1.8f }, Toggle("StateBoxEnemy"));
        // Group sizes are read from the end of the list: parts 4 and 3, then parts 2 and 1, then
        // the hull alone at index 0.
        hull.tarticleGroup = new[] { 1, 2, 2 };
        Show(hull, parts);
        // 1.6 s is past the hull's 0.5 s start plus ActiveBattleShip's 1 s.
        Host.Run(1.6f);
        var ship = hull.listEnemyBehaviors.Cast<EnemyParent>().ToList();
        // 5 enemies with a round size of 2 activate indices 4 and 3.
        Assert.Equal(new[] { false, false, false, true, true }, ship.Select(x => x.boxEnemy.activeSelf));
        Shoot(ship[4]);
        // A dead part stays Started and is only listed in listEnemyBehaviorDeads until the hull
        // falls.
        Assert.Equal(EnemyState.Started, ship[4].State);
        Assert.Equal(new[] { ship[4] }, hull.listEnemyBehaviorDeads);
        Shoot(ship[3]);
        Assert.Equal(new[] { "round 1 gone" }, MasterAudio.playedSounds);
        // Killing the second part of the group ends round 1, and the boxes move to indices 2 and
        // 1.
        Assert.Equal(new[] { false, true, true, false, false }, ship.Select(x => x.boxEnemy.activeSelf));
        Shoot(ship[2]);
        Shoot(ship[1]);
        Assert.Equal(new[] { "round 1 gone", "round 2 gone" }, MasterAudio.playedSounds);
        // Only the hull's box remains on after round 2.
        Assert.Equal(new[] { true, false, false, false, false }, ship.Select(x => x.boxEnemy.activeSelf));
        // Killing the hull takes the whole ship down: no part stays Started or spawned.
        Shoot(ship[0]);
        Assert.All(ship, x => Assert.False(x.State == EnemyState.Started || PoolManager.Pools["EnemyPool"].IsSpawned(x.transform)));
        // Five explosions, one for each enemy of the ship.
        Assert.Equal(5, Spawned("ExplosionPool", explosion).Count);
        // Each of the five enemies counts as a ship kill.
        Assert.Equal(5, GameStatistic.Instance.enemyShipKilledNumber);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ChildSpawnerBeginsAfterItsParentTurnsWithItAndItsEnemyBattleshipPartsLeaveByDeadZone()
    {
        PlayScene();
        var explosion = Item("Explosion");
        var (hull, parts) = Battleship<EnemyBattleship>(5f, explosion, new[] { After(2.5f, "ActiveBattleShip"),
            After(4f, "DeadBattleshipParentByDeadZone") }, new[] { -1.2f, 0f, 1.2f }, Toggle("StateTriggerAreaObject"));
        hull.tarticleGroup = new[] { 1, 3 };
        // The hull is turned 90°, which turns the parts' x offsets onto the y axis.
        hull.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        // Set before Show, so the child's Awake can add the parent's start of 5 s.
        parts.timeToBegin = 2f;
        Show(hull, parts);
        Assert.Equal(7f, parts.timeToBegin);   // 2 seconds under a parent starting at 5 begins at 7
        Host.Run(6.9f);
        // At 6.9 s only the hull has spawned.
        Assert.Single(level.AliveEnemy);
        Host.Run(0.7f);
        var ship = hull.listEnemyBehaviors.Cast<EnemyBattleship>().ToList();
        // Offsets -1.2, 0 and 1.2 turned by 90° from the parts' base at (0, 1) give y = -0.2, 1
        // and 2.2. The hull is at y = 3.
        Assert.Equal(new[] { 3f, -0.2f, 1f, 2.2f }, ship.Select(x => Mathf.Round(x.transform.position.y * 10f) / 10f));
        Assert.All(ship, x => Assert.Equal(0f, x.transform.position.x, 4));
        // Every part hangs under the hull's transform.
        Assert.All(ship.Skip(1), x => Assert.Same(ship[0].transform, x.transform.parent));
        Assert.Equal(new[] { true, true, true, true }, ship.Select(x => x.triggerArea.activeSelf));
        Shoot(ship[2]);
        Assert.Equal(new[] { ship[2] }, hull.listEnemyBehaviorDeads);
        // Only the dead part's trigger area switches off.
        Assert.Equal(new[] { true, true, false, true }, ship.Select(x => x.triggerArea.activeSelf));
        Host.Run(1.5f);
        // At 9.1 s the hull's DeadBattleshipParentByDeadZone has fired, 4 s after its start, and
        // the whole ship is gone.
        Assert.All(ship, x => Assert.False(x.State == EnemyState.Started || PoolManager.Pools["EnemyPool"].IsSpawned(x.transform)));
        // Leaving by the dead zone spawns no explosions.
        Assert.Empty(Spawned("ExplosionPool", explosion));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SpawnByPositionExWarnsAtTheTopThenPutsEachEnemyUnderItsWarning()
    {
        PlayScene();
        PoolManager.Pools["ItemPool"].transform.position = new Vector3(0f, 2f);   // the warnings' parent stands off the origin
        var warning = Item("Warning");
        warning.AddComponent<ParticleSystem>();   // its duration: 5 s
        // Each warning carries the offset that moves its enemy as the warning ends.
        Host.Set(warning.AddComponent<WarningRocket>(), "PosSpawnEnemy", new Vector3(0f, -1.5f, 0f));
        var turn = Turn<SpawnByPositionEx>(wave, 0f, 0f, Prefab<EnemyBehavior>(), 0f);
        turn.Warning = warning;
        turn.position.AddRange(new[] { new Vector2(-1f, 2f), new Vector2(1.5f, 2f) });
        Show(turn);
        Frames(4);
        // Warnings keep their enemy's x. Their y of 7 is the camera's top edge of 5 plus the
        // pool's offset of 2.
        Assert.Equal(new[] { new Vector3(-1f, 7f, 0f), new Vector3(1.5f, 7f, 0f) }, Spawned("ItemPool", warning).Select(x => x.position));
        // Meanwhile each enemy stands at its own listed position.
        Assert.Equal(new[] { new Vector3(-1f, 2f, 0f), new Vector3(1.5f, 2f, 0f) }, level.AliveEnemy.Select(x => x.transform.position));
        Host.Run(5.05f);   // each warning moves its enemy under it as it ends
        // 7 - 1.5 = 5.5: each enemy now sits at its warning's position plus the warning's offset.
        Assert.Equal(new[] { new Vector3(-1f, 5.5f, 0f), new Vector3(1.5f, 5.5f, 0f) }, level.AliveEnemy.Select(x => x.transform.position));
        // The ended warnings have been returned to the pool.
        Assert.Empty(Spawned("ItemPool", warning));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ParentTurnARunsRoundsOfChildTurnsByTimeByNumberAndByAllDead()
    {
        PlayScene();
        // Round 0 ends after 2 s, round 1 when one enemy is left, round 2 when all are dead.
        var parent = Formation(0.5f, (Round.Time, 2, Row(0f)), (Round.NumberToNext, 1, Row(-0.6f, 0.6f)), (Round.AllEnemyDead, 0, Row(0f)));
        // The root that the children's enemies hang under.
        var root = parent.boneImagine;
        Host.Run(0.6f);
        var enemy = parent.EnemyList.Single();
        // Round 1's second child enemy is at its turn's position (0, 1) plus offset (0.6, 0).
        Assert.Equal(new Vector3(0.6f, 1f, 0f), Children(parent, 1)[1].transform.position);
        Assert.All(Enumerable.Range(0, 3).SelectMany(i => Children(parent, i)), x => Assert.Same(root, x.transform.parent));
        // The root itself hangs under the parent turn's enemy, so the formation moves with it.
        Assert.Same(enemy.transform, root.parent);
        Host.Run(0.6f);   // timeToBegin + 0.1 after the parent enemy: round 1
        Assert.Equal(new[] { "active 0" }, MasterAudio.playedSounds);
        Host.Run(1.8f);
        // 1.8 s more plays nothing, because round 0 waits its full 2 s.
        Assert.Single(MasterAudio.playedSounds);
        Host.Run(0.2f);   // round 1 ends by time, 2 s on
        Assert.Equal(new[] { "active 0", "active 1", "active 1", "custom 1" }, MasterAudio.playedSounds);
        Shoot(Children(parent, 1)[0]);   // round 2 ends by number: 1 left
        // "custom 2" marks the end of round 1, and "active 2" starts round 2.
        Assert.Equal(new[] { "active 2", "custom 2" }, MasterAudio.playedSounds.Skip(4));
        // The remaining children of rounds 0 and 1 are killed first, so only round 2's child is
        // left.
        foreach (var child in new[] { Children(parent, 0)[0], Children(parent, 1)[1] }) Shoot(child);
        Shoot(Children(parent, 2)[0]);   // round 3 ends by all dead; no child left: the parent's turn
        Assert.Equal(new[] { "custom 3", "parent active" }, MasterAudio.playedSounds.Skip(6));
        // After all rounds only the parent turn's enemy stays alive.
        Assert.Equal(new[] { enemy }, level.AliveEnemy);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void AChildTurnTurnsItsOffsetsWithItsParentTurn()
    {
        PlayScene();
        var parent = Formation(0f, (Round.AllEnemyDead, 0, Row(0.6f)));
        var child = parent.listRound[0].lstChildTurn[0];
        // Linking the child to its parent makes the child's offsets follow the parent's rotation.
        child.parentTurnA = parent;
        parent.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        Host.Run(0.3f);
        // The offset (0.6, 0) turned by 90° becomes (0, 0.6) from the child turn's position.
        Assert.True((child.transform.position + new Vector3(0f, 0.6f) - Children(parent, 0).Single().transform.position).magnitude < 1e-4f);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ALaterRoundsConditionCountsOnlyFromItsOwnActivation()
    {
        PlayScene();
        var parent = Formation(0f, (Round.AllEnemyDead, 0, Row(0f)), (Round.Time, 1, Row(0f)), (Round.AllEnemyDead, 0, Row(0f)));
        // Unsynced root: the children hang on the parent enemy's AvatarSpine bones by number (round 3 names none).
        parent.isSyncBoneImagine = false;
        // Two bones on the parent's prefab, Wing numbered 1 and Tail numbered 2.
        parent.enemyPrefab.gameObject.AddComponent<AvatarSpine>().lstSkeletonSpine = new[] { "Wing", "Tail" }.Select((name, i) => new AvatarSpine.SkeletonSpine
            { sttBone = i + 1, transformBone = new GameObject(name) { transform = { parent = parent.enemyPrefab.transform } }.transform }).ToList();
        // Round 0's child takes bone 2 (Tail) and round 1's child takes bone 1 (Wing).
        for (int i = 0; i < 2; i++) parent.listRound[i].lstChildTurn[0].sttBone.Add(2 - i);
        Host.Run(1.5f);   // round 2's second does not run while round 1 holds
        var enemy = parent.EnemyList.Single().transform;
        // Round 2's child names no bone, so it hangs under the root.
        Assert.Equal(new[] { enemy.Find("Tail"), enemy.Find("Wing"), parent.boneImagine }, Enumerable.Range(0, 3).Select(i => Children(parent, i)[0].transform.parent));
        Assert.Equal(new[] { "active 0" }, MasterAudio.playedSounds);
        Shoot(Children(parent, 0)[0]);
        // Killing round 0's only enemy ends it and starts round 1.
        Assert.Equal(new[] { "active 0", "active 1", "custom 1" }, MasterAudio.playedSounds);
        Host.Run(0.9f);
        // 0.9 s into round 1 nothing more has played.
        Assert.Equal(3, MasterAudio.playedSounds.Count);
        Host.Run(0.2f);
        // Round 1 ends 1 s after its own start, which opens round 2.
        Assert.Equal(new[] { "active 2", "custom 2" }, MasterAudio.playedSounds.Skip(3));
        Assert.Empty(Host.exceptions);
    }
}
