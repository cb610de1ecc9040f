/*
 * Tests each enemy kind end to end. PlayScene builds the level and sets the shared freeWave field,
 * and it must run before Spawn. Prefab<T> and the small builders assemble an inactive prefab tree
 * in code. Spawn hands that prefab to a free-wave turn along with the designer's units and fields.
 * The tests then advance time with Host.Run and Frames, hit the enemy with Shoot, and pack several
 * observations into one tuple so a single Assert.Equal compares them. Played sounds, the pools'
 * spawned items and the game statistics are the visible trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using SkyGameKit;
using Spine.Unity;
using UnityEngine;
using Xunit;
using static EnemyBehavior;
using Object = UnityEngine.Object;
using Unit = SkyGameKit.EnemySettings.ActionUnit;

/// <summary>
/// The enemy kinds: each kind's prefab built in code as the scene holds it, spawned by a free-wave
/// turn that hands it the designer's units, hit by player bullets and run through frames. A frame that threw fails.
/// </summary>
public partial class EnemyKindTests : GameTest, IDisposable
{
    /// <summary>
    /// Set by PlayScene. Spawn parents every turn under it, so a test must call PlayScene before
    /// spawning anything.
    /// </summary>
    FreeWave freeWave;

    void IDisposable.Dispose()
    {
        // ToList takes a copy first, so the check sees the exceptions as they stood before Dispose
        // ran.
        var thrown = Host.exceptions.ToList();
        Dispose();
        // The assert comes after Dispose, so the scene is torn down even when a frame threw.
        Assert.Empty(thrown);
    }

    /// <summary>A level: camera (x ±2.8, y ±5), pools, play state, LevelManager, free wave.</summary>
    void PlayScene()
    {
        StartGame();
        // The MainCamera tag is what lets Camera.main find this camera.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // These four pools are the ones Spawned later searches for enemies, wrecks, path copies
        // and dropped items.
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        freeWave = new GameObject("Free Wave").AddComponent<FreeWave>();
    }

    /// <summary>A prefab of kind T ("Plane": 100 HP) on an inactive root, its first child the hit box tagged "Enemy"
    /// (an EnemyEx's boxEnemy), with a gun (the power editor's, an EnemyEx's) if asked.</summary>
    static T Prefab<T>(bool gun = false) where T : EnemyBehavior
    {
        // Item gives an inactive root, and Unity defers Awake on an inactive object until it is
        // activated. Every field set below is therefore in place before a spawned clone wakes.
        var enemy = Item(typeof(T).Name).AddComponent<T>();
        // The empty damage array means no gun row is read unless gun adds one.
        enemy.powerEnemyEditor = new PowerEnemyEditor { IDEnemyChapter = "Plane", damageEnemyEditors = new DamageEnemyEditor[0] };
        // The box is created before any other child, so it is always child 0. The Shinden test
        // relies on this to use it as the trigger.
        var box = Child(enemy, "Box");
        (box.tag, box.AddComponent<BoxCollider2D>().isTrigger, box.AddComponent<EnemyHitDame>().enemyBehavior) = ("Enemy", true, enemy);
        // The sheet writes its damage onto this row's shot, and Damage reads it back from there.
        if (gun) enemy.powerEnemyEditor.damageEnemyEditors = new[] { new DamageEnemyEditor { ubhShotCtrl = Gun(enemy) } };
        // An EnemyEx gets the same hit box and the same gun that its row holds, or no gun.
        if (enemy is EnemyEx ex) (ex.boxEnemy, ex.ubhShotCtrl) = (box, gun ? enemy.powerEnemyEditor.damageEnemyEditors[0].ubhShotCtrl : null);
        return enemy;
    }

    /// <summary>
    /// Passing false to SetParent keeps the local position at zero, so a new child sits on its
    /// parent's origin.
    /// </summary>
    static GameObject Child(Component parent, string name) { var go = new GameObject(name); go.transform.SetParent(parent.transform, false); return go; }
    static T Child<T>(Component parent, string name) where T : Component => Child(parent, name).AddComponent<T>();
    static GameObject[] Children(Component parent, params string[] names) => names.Select(x => Child(parent, x)).ToArray();
    static T[] Children<T>(Component parent, params string[] names) where T : Component => names.Select(x => Child<T>(parent, x)).ToArray();
    /// <summary>
    /// Items stay inactive so they act only as prefabs for the pools, never as live objects in the
    /// scene.
    /// </summary>
    static GameObject Item(string name) { var item = new GameObject(name); item.SetActive(false); return item; }
    /// <summary>
    /// The tests read ProgessHp's localScale.x as the remaining HP fraction.
    /// </summary>
    static void Bar(EnemyEx enemy) { enemy.BarHp = Child(enemy, "Bar"); enemy.ProgessHp = Child(enemy.BarHp.transform, "Progress"); }
    /// <summary>
    /// Gives one digit per object, 1 if activeSelf; for example "010" means only the second object
    /// is active.
    /// </summary>
    static string Active(params GameObject[] objects) => string.Concat(objects.Select(x => x.activeSelf ? 1 : 0));
    /// <summary>
    /// Joins the sounds in the order they played, space-separated; the result is "" when nothing
    /// played.
    /// </summary>
    static string Played() => string.Join(" ", MasterAudio.playedSounds);
    /// <summary>
    /// Pooled copies are named from their prefab, so the name prefix together with IsSpawned counts
    /// the live copies of one prefab.
    /// </summary>
    static List<Transform> Spawned(string pool, GameObject prefab) =>
        PoolManager.Pools[pool].transform.Cast<Transform>().Where(x => x.name.StartsWith(prefab.name) && PoolManager.Pools[pool].IsSpawned(x)).ToList();

    /// <summary>
    /// Shot only counts its calls, so Shots can tell how often the controller fired.
    /// </summary>
    class CountShot : UbhBaseShot { public int shots; public override void Shot() { shots++; } }

    /// <summary>A gun whose one shot counts its firings and waits afterDelay after each.</summary>
    static UbhShotCtrl Gun(Component parent, string name = "Gun", float afterDelay = 100f)
    {
        // With the default afterDelay of 100 s, a gun fires once and then waits for longer than
        // any test runs.
        var gun = Child<UbhShotCtrl>(parent, name);
        gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = Child<CountShot>(gun, "Shot"), m_afterDelay = afterDelay });
        return gun;
    }

    /// <summary>
    /// The cast only holds for guns built by Gun.
    /// </summary>
    static int Shots(UbhShotCtrl gun) => ((CountShot)gun.m_shotList[0].m_shotObj).shots;
    static int Damage(EnemyBehavior enemy) => enemy.powerEnemyEditor.damageEnemyEditors[0].ubhShotCtrl.m_shotList[0].m_shotObj.m_bullet_damage;
    static Unit On(string eventName, string action, params object[] args) => new Unit(eventName, action, args);
    static Unit After(float delay, string action, params object[] args) => new Unit("afterSecond", action, args) { param = delay };
    /// <summary>
    /// DoPlaySound gets the sound name with 0f and EventNewGroup.None. param carries the event's
    /// value, such as an HP ratio for eventCheckHP.
    /// </summary>
    static Unit Sound(string eventName, string sound, float param = 0f) => new Unit(eventName, "DoPlaySound", sound, 0f, EventNewGroup.None) { param = param };
    static EnemySettings.FieldValue Field(string name, object value) => new EnemySettings.FieldValue(name, value);

    /// <summary>A free-wave turn at the point spawning prefab with these units and fields; the enemy, once out.</summary>
    T Spawn<T>(T prefab, Vector2 at, params object[] settings) where T : BaseEnemy
    {
        var turn = Child<SpawnByPosition>(freeWave, prefab.name + " turn");
        (turn.transform.position, turn.enemyPrefab) = (at, prefab);
        // One spawn offset at zero, so the enemy appears exactly at the turn's position.
        turn.position.Add(Vector2.zero);
        // A single params list mixes units and fields, and OfType splits them by type.
        turn.settings.units.AddRange(settings.OfType<Unit>());
        turn.settings.fields.AddRange(settings.OfType<EnemySettings.FieldValue>());
        FreeWave.StartTurn(turn);
        while (turn.EnemyList.Count == 0) Frames(1);
        return (T)turn.EnemyList[0];
    }

    /// <summary>A player bullet of that power on the target for two frames (physics steps every 0.02 s).</summary>
    static void Shoot(Component target, int power)
    {
        var bullet = new GameObject("Bullet") { tag = "PlayerBullet" };
        var box = bullet.AddComponent<BoxCollider2D>();
        (bullet.transform.position, box.isTrigger, box.size, bullet.AddComponent<BulletCore>().power) = (target.transform.position, true, new Vector2(0.1f, 0.1f), power);
        Frames(2);
        // Removing the bullet keeps it from hitting again in later frames.
        Object.Destroy(bullet);
    }

    [Fact]
    public void EventBossPartTakesTheSheetAndSavedHpStepsItsStagesAndDiesWithItsItems()
    {
        PlayScene();
        var parts = CombatEventManager.Instance.CombatEventBoss.listEnemies;   // part 1: 25000 HP and 100 damage on the sheet
        (parts[0].currentHp, parts[1].currentHp, parts[2].state, CombatEventController.Instance.enabled) = (10000, 20000, EnemyStates.Dead, true);
        var prefab = Prefab<EnemyBossEventA>(gun: true);
        (prefab.deadObject, prefab.item, prefab.anim) = (Child(prefab, "Wreck").transform, new[] { Item("Gem") }, Child<MeshRenderer>(prefab, "Gun").gameObject.AddComponent<Animator>());
        (prefab.groupBulletHells, prefab.exploseBoss) = (Children(prefab, "Stage 0", "Stage 1", "Stage 2"), Children(prefab, "Fire 0", "Fire 1"));
        var view = new GameObject("Camera Boss").AddComponent<CameraBossEvent>();
        view.partPositions = new[] { Vector3.zero, new Vector3(0f, -4f) };
        // Part 2 is saved as dead, so this spawn is expected to stop (checked at 0.6 s).
        var dead = Spawn(prefab, new Vector2(2f, 2f), Field("indexEnemy", 2));
        var half = Spawn(prefab, new Vector2(-2f, 2f), Field("indexEnemy", 0), On("started", "ForceActiveBulletHellShindenByHealth"));   // 10000 of 20000
        Assert.Equal("010", Active(half.groupBulletHells));                    // 0.5 gives stage 1
        var part = Spawn(prefab, new Vector2(0f, 2f), Field("indexEnemy", 1), On("started", "AcceptEnemyIsActive"), On("started", "ForceActiveBulletHellShindenByHealth"),
            On("started", "SetLayerGun", 7), On("started", "TransformBossToCameraController", view), On("started", "RemoteStartPart", 1), On("started", "ExploseBoss", 1),
            On("started", "TimingPartEndless", 1.5f, 0.2f, EventNewGroup.NewGroup_1), Sound("newGroup1", "Endless"));
        // The sheet gives a start of 25000 and 100 damage, and the saved 20000 becomes the current
        // HP. 20000 of 25000 is 0.8, so stage 0 is shown. SetLayerGun 7 sets the gun renderer's
        // sorting order.
        Assert.Equal((25000L, 20000L, 100, "100", 7), (part.startHP, part.CurrentHP, Damage(part), Active(part.groupBulletHells), part.anim.GetComponent<MeshRenderer>().sortingOrder));
        Host.Run(0.6f);                                                         // compartment 1 < 3: the first delay
        // The dead spawn has stopped, part 2's saved HP reads 30000, ExploseBoss 1 shows only Fire
        // 1, and no sound has played yet.
        Assert.Equal((EnemyState.Stop, 30000L, "01", ""), (dead.State, parts[2].currentHp, Active(part.exploseBoss), Played()));
        Host.Run(1.5f);
        var boss = CombatEventManager.Instance.CombatEventBoss;
        // By 2.1 s the part stands at the view's second part position, the first Endless has
        // played through newGroup1, and the compartment reads 1.
        Assert.Equal((new Vector3(0f, -4f), "Endless", 1), (part.transform.position, Played(), boss.currentCompartment));
        boss.currentCompartment = 3;                                            // compartment 3: the second delay
        // With compartment 3 the 0.2 s delay applies, so 0.3 s is enough for a second Endless.
        part.TimingPartEndless(1.5f, 0.2f, EventNewGroup.NewGroup_1);
        Host.Run(0.3f);
        Assert.Equal("Endless Endless", Played());
        Shoot(part, 2500);                                                      // 17500 of 25000 = 0.7
        // The saved HP of part 1 follows the hit.
        Assert.Equal((17500L, "010"), (parts[1].currentHp, Active(part.groupBulletHells)));
        // 7500 of 25000 is 0.3, which gives stage 2.
        Shoot(part, 10000);                                                     // 0.3
        Assert.Equal("001", Active(part.groupBulletHells));
        // 7500 more brings the part to 0 HP: it is saved as dead, stops, and hides every stage.
        Shoot(part, 7500);
        Assert.Equal((EnemyStates.Dead, 0L, EnemyState.Stop, "000"), (parts[1].state, parts[1].currentHp, part.State, Active(part.groupBulletHells)));
        part.EndWave();
        // EndWave drops one gem, shows the wreck and ends the level in Victory.
        Assert.Equal((1, true, LevelState.Victory), (Spawned("ItemPool", prefab.item[0]).Count, part.deadObject.gameObject.activeSelf, LevelManager.Instance.State));
    }

    [Fact]
    public void EventMainBossListensOnceForThePlayerDeathInEachLife()
    {
        PlayScene();
        var prefab = Prefab<EnemyBossEventA>();
        (prefab.deadObject, prefab.isChildBoss, prefab.groupBulletHells) = (Child(prefab, "Wreck").transform, false, new GameObject[0]);
        var boss = Spawn(prefab, new Vector2(0f, 3f));
        boss.Die();
        FreeWave.StartTurn(boss.MotherTurn);                                    // the same boss from the pool, a new life
        Frames(3);
        // The invocation list counts delegates whose target is this boss. A second subscription
        // left over from the first life would make the count 2.
        Assert.Equal((EnemyState.Started, 1), (boss.State, CombatEventController.Instance.playerDieCombatEvent.GetInvocationList().Count(x => x.Target == boss)));
        // Raises the player-death event directly; by 4.1 s later the boss has risen from y 3 to
        // 43.
        CombatEventController.Instance.playerDieCombatEvent();
        Host.Run(4.1f);
        Assert.Equal(43f, boss.transform.position.y);                           // up 40
    }

    [Fact]
    public void ShindenBarFollowsHitsThenAtTheEscapeRatioItSpinsStopsFiringFliesOffAndDies()
    {
        PlayScene();
        var prefab = Prefab<ShindenEnemy>();
        prefab.animShiden = Child<SkeletonAnimation>(prefab, "Skeleton");
        (prefab.targetSkeleton, prefab.trigger, prefab.groupBulletHells) = (prefab.animShiden.transform, prefab.transform.GetChild(0).gameObject, Children(prefab, "Guns 0", "Guns 1"));
        prefab.dieExplosion = Item("Boom");                                     // only a Player kill explodes
        // The bar's progress transform sits under a Bar object, whose active state is checked at
        // the end.
        prefab.barHP = Child(Child(prefab, "Bar").transform, "Progress").transform;
        var shinden = Spawn(prefab, new Vector2(0f, 2f), Field("rationHPEscape", 0.4f), On("started", "ActiveBulletHellShinden", 1),
            On("started", "ChangeTimeScaleAnimation", 2f), After(0.1f, "StartMoveLoopShinden"), Sound("eventCheckHP", "Hurt", 0.8f));
        // After 0.2 s the 0.1 s After unit has started the loop.
        Host.Run(0.2f);
        Shoot(shinden, 30);
        // 30 damage leaves 70 of 100. 0.7 is at or below 0.8, so Hurt plays and the bar scale
        // reads 0.7. The skeleton runs "animation 1" at time scale 2 with only the second gun
        // group active.
        Assert.Equal(("animation 1", 2f, "01", 0.7f, "Hurt"), (shinden.animShiden.AnimationName, shinden.animShiden.timeScale, Active(shinden.groupBulletHells), shinden.barHP.localScale.x, Played()));
        Shoot(shinden, 30);                                                     // 40 of 100: escape
        var spin = shinden.animShiden.AnimationState.GetCurrent(0);
        // On escape the skeleton plays "xoay" with "front" queued next, every gun group is off and
        // the trigger is hidden, so no more hits land.
        Assert.Equal(("xoay", "front", "00", false), (spin.Animation.Name, spin.Next.Animation.Name, Active(shinden.groupBulletHells), shinden.trigger.activeSelf));
        Host.Run(2.1f);
        // After 2.1 s it still holds y 2.
        Assert.Equal(2f, shinden.transform.position.y);
        Host.Run(1.1f);
        // By 3.2 s it has flown to y 13 and stopped with its bar hidden. No explosion spawns
        // because no Player killed it.
        Assert.Equal((EnemyState.Stop, 13f, false, 0), (shinden.State, shinden.transform.position.y, shinden.barHP.parent.gameObject.activeSelf, Spawned("ExplosionPool", prefab.dieExplosion).Count));
    }

    [Fact]
    public void FormationShapeFiresItsHooksAndDropsGemsAndOneGoldPer10()
    {
        PlayScene();
        var row = CombatEventBossInfoSheet.Get(0);                              // 20000 HP, 100 damage
        (row.minGem, row.maxGem, row.minGold, row.maxGold, row.ratioDropGem, row.ratioDropGold) = (3, 3, 47, 47, 1f, 1f);
        var prefab = Prefab<EnemyShape>(gun: true);
        (prefab.gem, prefab.gold) = (Item("Gem"), Item("Gold"));
        // Each shape lists the offsets its members take. Only "V" has a transformTime and a
        // chosenIndex.
        prefab.shapes = new[] { new TweenEnemy.Shape { name = "Line", positions = new[] { new Vector2(-1f, 0f) } },
            new TweenEnemy.Shape { name = "V", positions = new[] { new Vector2(0f, -1f) }, transformTime = 0.5f, chosenIndex = 0 } };
        // The Hold and Go hooks take shape index 1, and the other hooks take 0.
        var shape = Spawn(prefab, new Vector2(0f, 3f), Sound("shapeIndexComplete", "Complete"), Sound("shapeIndexStart", "Hold", 1f), Sound("shapeIndexEnd", "Go", 1f), Sound("onChoosingMe", "Chosen"));
        // Row 0 gives 20000 HP and 100 damage, and the crash type reads PlayerDie.
        Assert.Equal((20000L, CrashingType.PlayerDie, 100), (shape.startHP, shape.powerEnemyEditor.crashingType, Damage(shape)));
        Host.Run(1.1f);                                                         // 1 s to the first shape, held 1 s
        Assert.Equal((new Vector3(-1f, 3f), "Complete"), (shape.transform.position, Played()));   // each hook fires at its shape's index only
        Host.Run(1.5f);
        // By 2.6 s it has moved to V's offset (0, -1) from (0, 3), and the hooks have played in
        // this order.
        Assert.Equal((new Vector3(0f, 2f), "Complete Hold Chosen"), (shape.transform.position, Played()));
        Shoot(shape, 20000);
        // 47 gold at one piece per 10 gives 4 pieces. The kill is counted once.
        Assert.Equal((EnemyState.Stop, 3, 4, 1), (shape.State, Spawned("ItemPool", shape.gem).Count, Spawned("ItemPool", shape.gold).Count, GameStatistic.Instance.enemyAircraftKilledNumber));
    }

    [Fact]
    public void LaserNetLinksItsNodesWhichPlayerBulletsKillOneByOneUntilTheNetDies()
    {
        PlayScene();
        var prefab = Prefab<EnemyMultipleLaser>();
        // All three nodes share one wreck prefab, so Spawned counts every node's wreck together.
        var wreck = Item("Node wreck");
        prefab.childLasers = Children<ChildEnemyMultipleLaser>(prefab, "Node 0", "Node 1", "Node 2");
        foreach (var node in prefab.childLasers)
        {
            (node.deadObjectPrefab, node.edgeColliders, node.pointLaserConnects) = (wreck, new List<EdgeCollider2D>(), new List<ChildEnemyMultipleLaser>());
            // Each node gets two lines, each an EdgeCollider2D with a LineRenderer on the same
            // object.
            node.lineRenders = Children<EdgeCollider2D>(node, "Line 0", "Line 1").Select(x => x.gameObject.AddComponent<LineRenderer>()).ToList();
            var hit = Child<EnemyLaserHitDame>(node, "Hit box");
            (hit.tag, hit.gameObject.AddComponent<BoxCollider2D>().isTrigger, hit.enemyBehavior, hit.parentEnemyLaser, hit.childEnemyLaser) = ("Enemy", true, prefab, prefab, node);
            // Nodes start hidden until ControlChildLaser places them.
            node.gameObject.SetActive(false);
        }
        // Node 0 sits at (-1, 0) linked to 1 and 2. Node 1 sits at (1, 0) linked to 0 and 2. Node
        // 2 sits at (0, 1) linked to 0.
        var net = Spawn(prefab, new Vector2(0f, 2f), On("started", "ControlChildLaser", 0, new Vector3(-1f, 0f), new[] { 1, 2 }),
            On("started", "ControlChildLaser", 1, new Vector3(1f, 0f), new[] { 0, 2 }), On("started", "ControlChildLaser", 2, new Vector3(0f, 1f), new[] { 0 }));
        var nodes = net.childLasers;
        Frames(2);
        // Node 0 stands at (0, 2) + (-1, 0). Each pair is drawn once: 0-1, 0-2 and 1-2 use three
        // lines, so node 2 draws none ("111000").
        Assert.Equal((new Vector3(-1f, 2f), "111000"), (nodes[0].transform.position, Active(nodes.SelectMany(x => x.lineRenders.Select(l => l.gameObject)).ToArray())));
        // Line ends are offsets from node 0: node 1 minus node 0 is (2, 0), and node 2 minus node
        // 0 is (1, 1).
        Assert.Equal((new Vector3(2f, 0f), new Vector2(1f, 1f)), (nodes[0].lineRenders[0].GetPosition(1), nodes[0].edgeColliders[1].points[1]));
        Shoot(net, 10);
        Shoot(net, 10);                                                         // each hit on the net reaches each node once
        // Two hits of 10 each leave every node at 100 - 20 = 80.
        Assert.All(nodes, x => Assert.Equal(80L, x.GetComponentInChildren<EnemyLaserHitDame>().CurrentHP));
        Shoot(nodes[1], 100);
        Frames(2);
        // Killing node 1 hides it and leaves node 0's line to node 2 shown. The wreck spawns at
        // node 1's position (1, 2).
        Assert.Equal(("01", new Vector3(1f, 2f)), (Active(nodes[1].gameObject, nodes[0].lineRenders[1].gameObject), Spawned("ExplosionPool", wreck).Single().position));
        Shoot(nodes[0], 100);
        // The net stays Started while any node is alive, and is counted killed once, with the last
        // node.
        Assert.Equal(("001", EnemyState.Started), (Active(nodes.Select(x => x.gameObject).ToArray()), net.State));
        Shoot(nodes[2], 100);
        Assert.Equal((EnemyState.Stop, 1), (net.State, GameStatistic.Instance.enemyAircraftKilledNumber));
    }

    [Fact]
    public void HelicopterBossBarDropsGunsWingsTagAndShootCycle()
    {
        PlayScene();
        // A tagged player gives the lock-on a target.
        var player = new GameObject("Player") { tag = "Player" };
        var prefab = Prefab<HeliSpectre>();
        Bar(prefab);
        (prefab.money, prefab.explose, prefab.childrenPlane, prefab.lockOnTarget) = (new[] { Item("Coin") }, Item("Blast"), Child(prefab, "Children"), prefab.gameObject.AddComponent<LockOnTarget>());
        (prefab.ubh_ShotCtrl, prefab.animCanh) = (new[] { Gun(prefab, "Gun 1"), Gun(prefab, "Gun 2") }, Children<Animator>(prefab, "Wing 1", "Wing 2"));
        (prefab.ubhShotCtrlMain, prefab.gunLaser, prefab.gunWarning) = (Gun(prefab, "Main"), Child(prefab, "Laser"), Child(prefab, "Warning"));
        // The laser starts hidden; the cycle shows the warning and the laser in turn.
        prefab.gunLaser.SetActive(false);
        var heli = Spawn(prefab, new Vector2(0f, 3f), On("started", "ShotBulletbyId", 2, 0.5f), On("started", "PlayAnimationCanh", "Quay"),
            On("started", "ActiveTag", false), On("started", "ShootControl"), On("CheckHetHp", "ActiveExplose"));
        (string, int, int, Transform) Cycle() => (Active(heli.gunWarning, heli.gunLaser), Shots(heli.ubhShotCtrlMain), Shots(heli.ubh_ShotCtrl[1]), heli.lockOnTarget.m_targetTransform);
        Host.Run(1.9f);                                                         // gun 2 after 0.5 s; the warning shows 2 s
        // ShotBulletbyId 2 fires only the second gun. ActiveTag false leaves the tag as "Default".
        // Both wings play "Quay".
        Assert.Equal((("10", 0, 1, null), 0, "Default", "Quay Quay"), (Cycle(), Shots(heli.ubh_ShotCtrl[0]), heli.tag, string.Join(" ", heli.animCanh.Select(x => x.playedState))));
        Host.Run(0.2f);
        // At 2.1 s the warning has given way to the laser, and the main gun has fired once.
        Assert.Equal(("01", 1, 1, null), Cycle());
        Host.Run(1.5f);                                                         // fires 1.5 s, rests 3.5 s
        // During the rest the warning is back, and the lock-on targets the player.
        Assert.Equal(("10", 1, 1, player.transform), Cycle());
        Host.Run(3.6f);
        Assert.Equal(("01", 2, 1, null), Cycle());
        Shoot(heli, 25);
        // 25 of 100 leaves the bar shown at 0.75.
        Assert.Equal((true, 0.75f), (heli.BarHp.activeSelf, heli.ProgessHp.transform.localScale.x));
        Shoot(heli, 75);
        // The kill hides the bar, drops 2 coins and one explosion, and counts a boss kill.
        Assert.Equal((false, 2, 1, 1), (heli.BarHp.activeSelf, Spawned("ItemPool", heli.money[0]).Count, Spawned("ExplosionPool", heli.explose).Count, GameStatistic.Instance.enemyBossKilledNumber));
        var childPrefab = Prefab<ChildHeliSpectre>();
        (childPrefab.ubh_ShotCtrl, childPrefab.animCanh) = (new[] { Gun(childPrefab, "Gun 1"), Gun(childPrefab, "Gun 2") }, Children<Animator>(childPrefab, "Wing 1", "Wing 2"));
        var child = Spawn(childPrefab, new Vector2(2f, 3f), On("started", "ShotBulletbyId", 1, 0.5f), On("started", "PlayAnimationCanh", 2, "Quay"));
        Host.Run(0.6f);
        // For the child, ShotBulletbyId 1 fires only the first gun, and PlayAnimationCanh with 2
        // plays only the second wing.
        Assert.Equal((1, 0, null, "Quay"), (Shots(child.ubh_ShotCtrl[0]), Shots(child.ubh_ShotCtrl[1]), child.animCanh[0].playedState, child.animCanh[1].playedState));
    }

    [Fact]
    public void MotherPlaneStartsItsChildrenTurnFromItsHatchOncePerLife()
    {
        PlayScene();
        // The children's turn, found by its name "Kids", spawns 2 enemies per start.
        var kids = Child<SpawnByBoss>(freeWave, "Kids");
        (kids.enemyPrefab, kids.number) = (Prefab<EnemyBehavior>(), 2);
        var prefab = Prefab<EnemyMamaPlane>();
        (prefab.childrenPlane, prefab.pointSpawnChild) = (Child(prefab, "Children"), Child(prefab, "Hatch").transform);
        // The hatch sits 0.5 below the mother, so children appear at (1, 3) + (0, -0.5).
        prefab.pointSpawnChild.localPosition = new Vector3(0f, -0.5f);
        // Two spawn calls in one life: at start and again at 0.5 s.
        var mama = Spawn(prefab, new Vector2(1f, 3f), On("started", "SpawnEnemyChildrenPlane", "Kids"), After(0.5f, "SpawnEnemyChildrenPlane", "Kids"));
        Host.Run(1f);
        var born = LevelManager.Instance.AliveEnemy.Where(x => x.MotherTurn == kids).Select(x => x.transform.position).ToList();
        // Only one call takes effect: 2 children at one spot, and the children object stays
        // hidden.
        Assert.Equal((2, 1, false), (born.Count, born.Distinct().Count(), mama.childrenPlane.activeSelf));
        Assert.Equal(new Vector3(1f, 2.5f), born[0]);
        mama.DieByPlayer();
        FreeWave.StartTurn(mama.MotherTurn);                                    // the same mother, a new life
        Host.Run(0.5f);
        // A new life spawns 2 more, for 4 alive.
        Assert.Equal((EnemyState.Started, 4), (mama.State, LevelManager.Instance.AliveEnemy.Count(x => x.MotherTurn == kids)));
    }

    [Fact]
    public void TwoStageCircleRefillsToItsSecondHpOnceThenDiesWithDrops()
    {
        PlayScene();
        var prefab = Prefab<EnemyDeadCircle>();
        Bar(prefab);
        (prefab.money, prefab.sprites, prefab.ubhShotCtrl) = (new[] { Item("Coin") }, new[] { new Sprite(), new Sprite() }, Gun(prefab, afterDelay: 0.2f));
        prefab.ProgessHp.AddComponent<SpriteRenderer>();
        var circle = Spawn(prefab, new Vector2(0f, 3f), On("started", "ShotBullet"), Sound("CheckHetHp", "Second stage"));
        var bar = circle.ProgessHp.GetComponent<SpriteRenderer>();
        Assert.Same(prefab.sprites[0], bar.sprite);
        // 100 takes the first stage to 0.
        Shoot(circle, 100);
        int shots = Shots(circle.ubhShotCtrl);                                  // refilled to the HP table's index 1: 300
        Assert.Equal((300L, 300L, EnemyState.Started, "Second stage", prefab.sprites[1]), (circle.CurrentHP, circle.startHP, circle.State, Played(), bar.sprite));
        Assert.Equal(1f, circle.ProgessHp.transform.localScale.x);              // the refilled bar is full
        Shoot(circle, 150);
        // 150 of 300 gives 0.5, and the unchanged count shows the gun has not fired since the
        // refill.
        Assert.Equal((0.5f, shots), (circle.ProgessHp.transform.localScale.x, Shots(circle.ubhShotCtrl)));
        Shoot(circle, 150);
        // Second death: 2 coins and one kill counted.
        Assert.Equal((EnemyState.Stop, 2, 1), (circle.State, Spawned("ItemPool", circle.money[0]).Count, GameStatistic.Instance.enemyAircraftKilledNumber));
    }

    [Fact]
    public void BomberFiresAsItDiesAndTheCarrierDropsItsBombsAndFires()
    {
        PlayScene();
        var prefab = Prefab<BomberShootBullet>(gun: true);
        prefab.money = new[] { Item("Coin") };
        var bomber = Spawn(prefab, new Vector2(0f, 3f));
        Shoot(bomber, 100);
        // It fires once as it dies and drops no coin.
        Assert.Equal((1, EnemyState.Stop, 1, 0), (Shots(bomber.ubhShotCtrl), bomber.State, GameStatistic.Instance.enemyAircraftKilledNumber, Spawned("ItemPool", bomber.money[0]).Count));
        var carrierPrefab = Prefab<EnemyBomberCarry>(gun: true);
        (carrierPrefab.bom1, carrierPrefab.bom2) = (Child(carrierPrefab, "Bomb 1"), Child(carrierPrefab, "Bomb 2"));
        var carrier = Spawn(carrierPrefab, new Vector2(2f, 3f), After(0.5f, "ShotHoming"));
        Host.Run(0.6f);
        // The bombs stay hidden while alive; ShotHoming fired once at 0.5 s.
        Assert.Equal(("00", 1), (Active(carrier.bom1, carrier.bom2), Shots(carrier.ubhShotCtrl)));
        carrier.DieByPlayer();
        // Death by Player shows both bombs.
        Assert.Equal("11", Active(carrier.bom1, carrier.bom2));
    }

    [Fact]
    public void HiddenGunOpensAfterItsDelayLightningStrikesAndExpiresRocketGoesLiveAtItsSpeed()
    {
        PlayScene();
        var gunPrefab = Prefab<EnemyHiddenGun4>();
        (gunPrefab.spineDoorMiddle, gunPrefab.Burn) = (Child<SkeletonAnimation>(gunPrefab, "Door"), Item("Burn"));
        var gun = Spawn(gunPrefab, new Vector2(-2f, 3f), Field("delayStartOpenFirst", 1f));
        Host.Run(0.9f);
        // Before the 1 s delay no door animation has started.
        Assert.Null(gun.spineDoorMiddle.AnimationName);
        Host.Run(0.2f);
        Shoot(gun, 100);
        // The killed gun plays "open" and spawns Burn at its own position.
        Assert.Equal(("open", EnemyState.Stop, new Vector3(-2f, 3f)), (gun.spineDoorMiddle.AnimationName, gun.State, Spawned("ExplosionPool", gun.Burn).Single().position));
        var boltPrefab = Prefab<GiatSet>();
        boltPrefab.particle = Child<ParticleSystem>(boltPrefab, "Bolt");       // lasts 5 s
        var bolt = Spawn(boltPrefab, new Vector2(0f, 3f), After(0.5f, "ActiveThunder"));
        // Until ActiveThunder runs, it is untouchable: tag Default, hit box and particle hidden.
        Assert.Equal(("Default", "00"), (bolt.tag, Active(bolt.boxEnemy, bolt.particle.gameObject)));
        Host.Run(0.6f);
        Assert.Equal(("Enemy", "11", "Sfx_Lighting"), (bolt.tag, Active(bolt.boxEnemy, bolt.particle.gameObject), Played()));
        Host.Run(5f);
        // When the 5 s particle ends, it hides and the enemy stops.
        Assert.Equal((EnemyState.Stop, false), (bolt.State, bolt.particle.gameObject.activeSelf));
        var path = new GameObject("Path").AddComponent<SWS.PathManager>();
        // The path runs straight down 20 units from its first waypoint.
        Children(path, "Waypoint 0", "Waypoint 1")[1].transform.localPosition = new Vector3(0f, -20f);
        var rocketPrefab = Prefab<Rocket>();
        rocketPrefab.spriteRenderer = Child(rocketPrefab, "Sprite");
        var rocket = Spawn(rocketPrefab, new Vector2(2f, 4f), On("started", "SetBaseMovementPath", path, 1f), After(1f, "ActiveRocket", 4f));
        // Before ActiveRocket it is hidden and untouchable.
        Assert.Equal(("Default", "00"), (rocket.tag, Active(rocket.spriteRenderer, rocket.boxEnemy)));
        Host.Run(1f);
        (string tag, string shown, float y) = (rocket.tag, Active(rocket.spriteRenderer, rocket.boxEnemy), rocket.transform.position.y);
        Host.Run(0.5f);
        // The drop over 0.5 s at speed 4 is 2 units, rounded to one decimal.
        Assert.Equal(("Enemy", "11", 2f), (tag, shown, Mathf.Round((y - rocket.transform.position.y) * 10f) / 10f));   // 4 units a second
    }
}
