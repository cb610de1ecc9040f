/*
 * Checks bosses, player and skill bullets, missiles, lasers and hazards in a level scene built in
 * code. Scene sets up the camera, the pools, the play state, the level and an idle decoration;
 * Prefab makes inactive enemy templates, Spawn and Plane bring them in through a SpawnByPosition
 * turn, Ring and Fire shoot player bullets through a shot controller and the bullet pool, Place
 * drops a copy at a point, and Shoot deals an exact amount of damage. Time moves with Frames and
 * Host.Run, and checks read the level's alive enemies, active pool children, shot counters and the
 * names of played animations or sounds. Every test ends by requiring Host.exceptions to be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Unit = SkyGameKit.EnemySettings.ActionUnit;

/// <summary>Bosses, bullets, missiles, lasers and hazards in a level scene built in code, run by frames.</summary>
public class BossBulletTests : GameTest
{
    /// <summary>
    /// Set by each call to Scene and read by Alive and the tests; every test's Scene replaces it.
    /// </summary>
    static LevelManager level;

    /// <summary>The camera (10 in front, as the game's), the pools, the play state, the level and the background.</summary>
    static void Scene()
    {
        StartGame();
        // The MainCamera tag lets Camera.main find it; it stands 10 units back on z, as in the
        // game.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        // Pools are made by name; Out counts the active objects under each.
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
        level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var decoration = new GameObject("DecorationManager").AddComponent<DecorationManager>();
        (decoration.parallaxDynamics, decoration.freeParallaxIdles) = (new DecorationManager.ParallaxDynamic[0], new FreeParallax[0]);
    }

    static GameObject Obj(Component parent = null, string name = "Part", bool active = true)
    {
        var go = new GameObject(name);
        // Active or inactive is set before parenting; an inactive object serves as a template
        // whose scripts do not start until a copy is activated.
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The child is named after the component type.
    /// </summary>
    static C Child<C>(Component parent) where C : Component => Obj(parent, typeof(C).Name).AddComponent<C>();

    /// <summary>A tagged trigger box at position: the player, an enemy bullet, a player bullet...</summary>
    static GameObject Thing(string tag, Vector3 position)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = position;
        // A trigger collider, so overlaps are reported as trigger events instead of pushing bodies
        // apart.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    /// <summary>An enemy prefab of kind T with its sheet id and a hit box tagged "Enemy".</summary>
    static T Prefab<T>(Action<T> setup = null, string id = "", string sheetId = "Boss") where T : EnemyBehavior
    {
        // Built inactive so the template's scripts do not run; only the copies the turn spawns
        // act.
        var enemy = Obj(null, typeof(T).Name, false).AddComponent<T>();
        enemy.id = id;
        // The sheet id picks the enemy's stats, with no editor damage entries.
        enemy.powerEnemyEditor = new EnemyBehavior.PowerEnemyEditor { IDEnemyChapter = sheetId, damageEnemyEditors = new EnemyBehavior.DamageEnemyEditor[0] };
        // An EnemyParent starts with an empty money list; tests that check drops set their own.
        if (enemy is EnemyParent parent) parent.money = new GameObject[0];
        var box = Thing("Enemy", Vector3.zero);
        box.transform.SetParent(enemy.transform);
        // The hit box points back at its enemy, so hits on the box reach the enemy's health.
        box.AddComponent<EnemyHitDame>().enemyBehavior = enemy;
        setup?.Invoke(enemy);
        return enemy;
    }

    /// <summary>A turn named turnName at position spawning one enemy of the prefab with the designer's units.</summary>
    static T Spawn<T>(T prefab, Vector2 position, string turnName = "Turn", params Unit[] units) where T : BaseEnemy
    {
        var turn = Obj(null, turnName).AddComponent<SpawnByPosition>();
        (turn.transform.position, turn.enemyPrefab, turn.position) = (position, prefab, new List<Vector2> { Vector2.zero });
        turn.settings.units.AddRange(units);
        turn.StartWithDelayAndDisplay();
        // Three frames let the turn spawn before its last enemy is returned, cast to the
        // template's type.
        Frames(3);
        return (T)turn.EnemyList.Last();
    }

    static EnemyBehavior Plane(Vector2 position, long hp = 100)
    {
        var plane = Spawn(Prefab<EnemyBehavior>(null, "", "Plane"), position);
        // Set after spawning, so it replaces the health the sheet gave.
        plane.CurrentHP = hp;
        return plane;
    }

    /// <summary>A player bullet of the given power at position, removed after it hits.</summary>
    static void Shoot(Vector3 position, int power)
    {
        var bullet = Thing("PlayerBullet", position);
        bullet.AddComponent<BulletCore>().power = power;
        // Two frames to meet what is there, then the bullet is destroyed and one more frame clears
        // it; the exact power gives exact damage, so Shoot(..., (int)boss.CurrentHP) kills.
        Frames(2);
        UnityEngine.Object.Destroy(bullet);
        Frames(1);
    }

    class CountShot : UbhBaseShot
    {
        /// <summary>
        /// Counts calls to Shot instead of firing; Shots reads it.
        /// </summary>
        public int shots;
        public override void Shot() { shots++; }
    }

    /// <summary>A shot controller under parent firing its shots (one counting shot by default), afterDelay apart.</summary>
    static UbhShotCtrl Gun(Component parent, float afterDelay, params UbhBaseShot[] shots)
    {
        var gun = Obj(parent, "Gun").AddComponent<UbhShotCtrl>();
        // Every shot gets the same afterDelay.
        foreach (var shot in shots.DefaultIfEmpty(Obj(parent, "Shot").AddComponent<CountShot>()))
            gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = shot, m_afterDelay = afterDelay });
        return gun;
    }


    /// <summary>A bullet prefab: a small trigger with the library's bullet and the game's script T.</summary>
    static T Bullet<T>(Action<T> setup = null, string tag = "PlayerBullet") where T : Component
    {
        var bullet = Obj(null, typeof(T).Name, false);
        var box = bullet.AddComponent<BoxCollider2D>();
        (bullet.tag, box.isTrigger, box.size) = (tag, true, new Vector2(0.2f, 0.2f));
        bullet.AddComponent<UbhBullet>();
        var script = bullet.AddComponent<T>();
        setup?.Invoke(script);
        return script;
    }

    /// <summary>The game's ring shot of count bullets of the prefab from position, on parent or a new gun.</summary>
    static CircleExtendBullet Ring(Component prefab, Vector3 position, int count = 1, float speed = 1f, int power = 10, GameObject parent = null)
    {
        var ring = (parent ?? Obj(null, "Gun")).AddComponent<CircleExtendBullet>();
        (ring.transform.position, ring.m_bulletPrefab, ring.m_bulletNum, ring.m_bulletSpeed, ring.m_bullet_damage) = (position, prefab.gameObject, count, speed, power);
        ring.ubhBullet = Child<UbhBullet>(ring);
        // The ring is the controller's only shot, with 1 s after it.
        ring.GetComponent<UbhShotCtrl>().m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = ring, m_afterDelay = 1f });
        return ring;
    }

    /// <summary>One bullet of the prefab fired straight up from position by its shot controller.</summary>
    static T Fire<T>(T prefab, Vector3 position, int power = 10, float speed = 1f) where T : Component
    {
        var gun = Ring(prefab, position, 1, speed, power).GetComponent<UbhShotCtrl>();
        var before = UbhObjectPool.instance.GetComponentsInChildren<T>();
        // Starting and stopping at once fires one shot.
        gun.StartShotRoutine();
        gun.StopShotRoutine();
        // GetComponentsInChildren skips inactive objects, so a pooled bullet handed out again
        // counts as new; Single requires exactly one new bullet.
        return UbhObjectPool.instance.GetComponentsInChildren<T>().Except(before).Single();
    }

    /// <summary>A copy of the bullet prefab put at position, meeting what is there.</summary>
    static T Place<T>(T prefab, Vector3 position) where T : Component
    {
        var bullet = UnityEngine.Object.Instantiate(prefab.gameObject, position, Quaternion.identity);
        // The template is inactive, so the copy is activated here; two frames let it meet what is
        // at the position.
        bullet.SetActive(true);
        Frames(2);
        return bullet.GetComponent<T>();
    }

    /// <summary>
    /// Works only for guns whose first shot is a CountShot.
    /// </summary>
    static int Shots(UbhShotCtrl gun) => ((CountShot)gun.m_shotList[0].m_shotObj).shots;
    /// <summary>
    /// Counts a pool's active children, that is, the objects taken out of it.
    /// </summary>
    static int Out(string pool) => PoolManager.Pools[pool].transform.Cast<Transform>().Count(x => x.gameObject.activeSelf);
    static int Alive(string id) => level.AliveEnemy.Count(x => x.id == id);
    static bool[] Active(params Component[] parts) => parts.Select(x => x.gameObject.activeSelf).ToArray();
    static bool[] Active(params GameObject[] parts) => parts.Select(x => x.activeSelf).ToArray();

    [Fact]
    public void BossesPlayTheirAnimationsLayersAndExplosions()
    {
        Scene();
        // Boss2 gets its body and two bomb skeletons; DropBomb is expected to play open on both
        // bombs.
        var boss2 = Spawn(Prefab<Boss2>(b => (b.skeletonAnimation, b.skeletonAnimationBom1, b.skeletonAnimationBom2) = (Child<SkeletonAnimation>(b), Child<SkeletonAnimation>(b), Child<SkeletonAnimation>(b))), Vector2.zero);
        boss2.PlaySkeletonAnimation("attack"); boss2.DropBomb();
        var ship = Spawn(Prefab<BossBattleShip>(b => b.skeletonAnimation = Child<SkeletonAnimation>(b), "DropBoat"), Vector2.zero, "Ship", new Unit("EventDropBoat", "DropItem", 1, Obj(null, "Boat", false)));
        // The ship starts on Idle; DropBoat(1f) is expected to play Drop within the 1.05 s run
        // below.
        Assert.Equal("Idle", ship.skeletonAnimation.AnimationName); ship.DropBoat(1f);
        var dragon = Spawn(Prefab<BossDragon>(b => (b.skeletonDragon, b.animGunDragon) = (Child<SkeletonAnimation>(b), Child<Animator>(b))), Vector2.zero);
        var taka = Spawn(Prefab<BossTAKA>(b => b.skeletonAnimation = Child<SkeletonAnimation>(b)), Vector2.zero);
        var tank = Spawn(Prefab<BossTank>(b => b.skeletonAnimation = Child<SkeletonAnimation>(b)), Vector2.zero);
        dragon.PlaySkeletonAnimationDragon(0.9f, "fly"); dragon.PlayAnimGunDragon("shoot"); taka.PlaySkeletonAnimation("angry");
        // The dragon's fly waits out its 0.9 s delay, so nothing plays yet; the 1.05 s run passes
        // it.
        tank.PlaySkeletonAnimation("run"); Assert.Null(dragon.skeletonDragon.AnimationName); Host.Run(1.05f);
        Assert.Equal(new[] { "attack", "open", "open", "Drop", "fly", "shoot", "angry", "run" }, new[] { boss2.skeletonAnimation.AnimationName, boss2.skeletonAnimationBom1.AnimationName,
            boss2.skeletonAnimationBom2.AnimationName, ship.skeletonAnimation.AnimationName, dragon.skeletonDragon.AnimationName, dragon.animGunDragon.playedState, taka.skeletonAnimation.AnimationName, tank.skeletonAnimation.AnimationName });
        // The drop and end events are raised by hand; afterwards one object is out of the item
        // pool and the ship is back on Idle.
        ship.skeletonAnimation.AnimationState.RaiseEvent(new Spine.Event(0f, new EventData("drop")));
        ship.skeletonAnimation.AnimationState.RaiseEvent(new Spine.Event(0f, new EventData("end"))); ship.DieDropBoat(); Host.Run(1.1f);
        Assert.Equal(1, Out("ItemPool")); Assert.Equal("Idle", ship.skeletonAnimation.AnimationName);

        var canon = Spawn(Prefab<BossCanon>(b => (b.sprite, b.mesh, b.boxMove) = (Child<SpriteRenderer>(b), Child<MeshRenderer>(b), Child<BoxCollider2D>(b))), new Vector2(1f, 2f));
        // Layer 10 puts the mesh one above the sprite, at 11; CuonBG(3f) sets the decoration's
        // speed to 3; Explose puts its explosion at the cannon's place, (1, 2).
        canon.SetLayerSprite(10); canon.SetActiveBoxMove(false); canon.CuonBG(3f); canon.Explose(Obj(null, "Boom", false));
        Assert.Equal(new object[] { 10, 11, false, 3f }, new object[] { canon.sprite.sortingOrder, canon.mesh.sortingOrder, canon.boxMove.enabled, DecorationManager.Instance.speed });
        Assert.Equal(new Vector3(1f, 2f, 0f), PoolManager.Pools["ExplosionPool"].transform.GetChild(0).position); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BossCanonCallsSignalsQueuesAndKillsItsGuns()
    {
        // Turns GunA and GunB spawn the same gun template with id BossCanon_Gun3, which Alive
        // counts.
        Scene(); var gun = Prefab<BossCanon>(null, "BossCanon_Gun3", "Plane"); var gunA = Spawn(gun, new Vector2(-2f, 3f), "GunA");
        var gunB = Spawn(gun, new Vector2(2f, 3f), "GunB");
        // The door's unit answers the dieGunDoorLeft event by playing left gun down.
        var door = Spawn(Prefab<BossCannonDoor>(b => b.anim = Child<Animator>(b)), new Vector2(0f, 3f), "Door", new Unit("dieGunDoorLeft", "PlayAnimation", "left gun down"));
        // The boss's unit answers CheckHetHp with DieAllEnemy; SpawnRandomGun spawns from the GunA
        // turn.
        var boss = Spawn(Prefab<BossCanon>(), Vector2.zero, "Boss", new Unit("CheckHetHp", "DieAllEnemy")); boss.SpawnRandomGun(new[] { "GunA" });
        boss.ActiveDieGunChildLeft(door.MotherTurn); Assert.Equal("left gun down", door.anim.playedState); Frames(3);
        // Both guns are added to the door's turn, which plays open_gun 1; one more gun joins
        // between 1.9 and 2.1 s.
        gunA.AddEnemyToDoor(door.MotherTurn); gunB.AddEnemyToDoor(door.MotherTurn); Assert.Equal("open_gun 1", door.anim.playedState); Host.Run(1.9f);
        Assert.Equal(4, Alive("BossCanon_Gun3")); Host.Run(0.2f); Assert.Equal(5, Alive("BossCanon_Gun3"));

        // A hit of exactly the boss's health ends it and every gun goes; a later spawn from GunB
        // brings one back.
        Shoot(Vector3.zero, (int)boss.CurrentHP); Assert.Equal(0, Alive("BossCanon_Gun3")); door.SpawnRandomGun(new[] { "GunB" }); Frames(3);
        // Victory removes that gun too, while the door stays in the alive list.
        Assert.Equal(1, Alive("BossCanon_Gun3")); level.State = LevelState.Victory; Assert.Equal(0, Alive("BossCanon_Gun3"));
        Assert.Contains(door, level.AliveEnemy); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DragonAimsLoopsItsMocAndMovesItsChildren()
    {
        Scene(); var player = Thing("Player", new Vector3(0f, -4f));
        var dragon = Spawn(Prefab<BossDragon>(b => (b.lockOnTarget, b.animMocDragonMocLeft) = (new[] { Child<LockOnTarget>(b) }, Child<Animator>(b))), new Vector2(0f, 3f));
        // LookAtPlayer points the dragon's turret at the player.
        var turret = dragon.lockOnTarget[0]; dragon.LookAtPlayer(); Assert.Equal(player.transform, turret.m_targetTransform);
        // While the mouth plays, 0.5 s in, LookAtPlayer leaves the turret without a target; after
        // StopMoc it takes the player again.
        dragon.PlayMocLeft(0.5f); dragon.LookAtPlayer(); Host.Run(0.55f); Assert.Equal("open idle", dragon.animMocDragonMocLeft.playedState);
        Assert.Null(turret.m_targetTransform); dragon.StopMoc(); dragon.LookAtPlayer(); Host.Run(1f);
        Assert.Equal(player.transform, turret.m_targetTransform);

        // Waypoints at local 0 and (0, -2) under a path at (2, 1) lie at (2, 1) and (2, -1).
        var path = Obj(null, "Path 2").AddComponent<SWS.PathManager>(); path.transform.position = new Vector3(2f, 1f);
        foreach (var p in new[] { Vector3.zero, new Vector3(0f, -2f) }) Obj(path, "Waypoint").transform.localPosition = p;
        var child = Spawn(Prefab<BossDragonChild>(b => b.warning = Obj(null, "Warning", false), "", "Plane"), new Vector2(-2f, 4f), "Child", new Unit("MovePath2", "SetBaseMovementPath", path, 4f));
        // After DieCustom1 the child is expected at the path's last waypoint 1.5 s later.
        dragon.DieCustom1(); child.ActiveWarning(90, new Vector3(1f, 1f)); Host.Run(1.5f);
        Assert.Equal(new Vector3(2f, -1f, 0f), child.transform.position);
        // The path is spawned as a copy into the path pool, at the path's own position.
        Assert.Equal(path.transform.position, PoolManager.Pools["PathPool"].transform.GetChild(0).position);
        var warning = PoolManager.Pools["ExplosionPool"].transform.GetChild(0);
        // ActiveWarning puts a warning in the explosion pool at its point, turned by its angle:
        // (1, 1) at 90 degrees.
        Assert.Equal(new Vector4(1f, 1f, 0f, 90f), new Vector4(warning.position.x, warning.position.y, warning.position.z, Mathf.Round(warning.eulerAngles.z)));
        // Despawn leaves the child active until DieBoss has run; BossDragon.dieBoss is static and
        // reads false at the end.
        child.Despawn(); Assert.True(child.gameObject.activeSelf); dragon.DieBoss(); child.Despawn();
        Assert.False(child.gameObject.activeSelf || BossDragon.dieBoss); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MultiHealthBossRefillsOnItsSecondGunThenDiesWithDrops()
    {
        Scene();
        var boss = Spawn(Prefab<BossMultiHealth>(b =>
        {
            (b.gun1, b.BarHp, b.exploseWing, b.point, b.money) = (Obj(b, "Gun1"), Obj(b, "Bar"), Obj(null, "Wing", false), Obj(b).transform, new[] { Obj(null, "Gold", false) });
            b.ProgessHp = Obj(b.BarHp.transform, "Progress");
        }), Vector2.zero, "Boss", new Unit("CheckHetHp", "ActiveGun2"));
        // The kill count is read first, to compare after the death.
        int kills = PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber; Shoot(Vector3.zero, 3750);
        // 3750 leaves a quarter of the bar, so the first health is 5000: 1 - 3750 / 5000 = 0.25.
        Assert.Equal(0.25f, boss.ProgessHp.transform.localScale.x); Shoot(Vector3.zero, 1250);
        // The next 1250 empties it; CheckHetHp then runs ActiveGun2, which refills to 3000, resets
        // the bar to full, hides gun 1 and makes one explosion.
        Assert.Equal(new object[] { 3000L, 3000L, 1f, false, 1 }, new object[] { boss.CurrentHP, boss.startHP, boss.ProgessHp.transform.localScale.x, boss.gun1.activeSelf, Out("ExplosionPool") });
        Shoot(Vector3.zero, 3000); Assert.DoesNotContain(boss, level.AliveEnemy);
        // The second life's 3000 kills it: two items out, and the aircraft kill count, not the
        // boss count, goes up by one.
        Assert.Equal(new[] { 2, kills + 1 }, new[] { Out("ItemPool"), PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber }); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SeaPortPatrolsWarnsAndTurnsAtItsGuns()
    {
        Scene(); var port = Spawn(Prefab<BossSeaPort>(b => b.warning = Obj(b, "Warning", false)), Vector2.zero);
        var lift = Spawn(Prefab<BossSeaPort>(), new Vector2(0f, -3f)); port.MoveBackForth(new Vector2(1f, 0f), new Vector2(-1f, 0f), 3f);
        lift.MoveTopDown(new Vector2(0f, 3f), new Vector2(0f, -3f), 3f); port.ActiveWarning(); Frames(1);
        // One frame at speed 3 moves 0.05, so a frame is 1/60 s: the port goes from 0 toward 1,
        // the lift from -3 up toward 3.
        Assert.Equal(new[] { 0.05f, -2.95f }, new[] { port.transform.position.x, lift.transform.position.y }.Select(x => (float)Math.Round(x, 3)));
        Assert.True(port.warning.activeSelf);
        // 150 frames are 2.5 s; both bounds are reached, overshot by at most one step of 0.05.
        var xs = Enumerable.Range(0, 150).Select(_ => { Frames(1); return port.transform.position.x; }).ToList();
        Assert.InRange(xs.Max(), 1f, 1.051f); Assert.InRange(xs.Min(), -1.051f, -1f); Assert.False(port.warning.activeSelf);
        var outside = Spawn(Prefab<BossSeaPort>(), new Vector2(3f, 1f)); outside.MoveBackForth(new Vector2(1f, 0f), new Vector2(-1f, 0f), 3f);
        Host.Run(1f); Assert.InRange(outside.transform.position.x, -1.051f, 1.051f);                 // from past the right bound, back in

        var boss = Spawn(Prefab<BossSeaPort>(), new Vector2(0f, 3f)); var gun3 = Thing("Enemy", boss.transform.position);
        gun3.transform.SetParent(boss.transform); gun3.AddComponent<SeaPortGun3CheckTrigger>().bossSeaPort = boss;
        Spawn(Prefab<EnemyBehavior>(null, "BossSeaPort_Gun2_Left", "Plane"), new Vector2(2.5f, 3f));
        // With Unity's default 1-unit boxes, the boss's gun box meets the Gun2 enemy's box at x
        // 1.5, well inside the ±10 bounds, so the boss turns there and stays within ±1.5.
        boss.MoveBackForth(new Vector2(10f, 0f), new Vector2(-10f, 0f), 3f); Host.Run(1f); Assert.False(boss.directV);
        Assert.InRange(boss.transform.position.x, -1.5f, 1.5f); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BossShipFiresGunsByIdCyclesItsLaserAndHandsItsBurn()
    {
        Scene();
        var ship = Spawn(Prefab<BossShip>(b => (b.ubh_ShotCtrl, b.gunLaser) = (new[] { Gun(b, 1f), Gun(b, 1f) }, Obj(b, "Laser", false))), Vector2.zero);
        // Id 2 is the second gun; with its 0.5 s delay it has not fired by 0.45 s, while the laser
        // is on at once.
        ship.ShotBulletbyId(2, 0.5f); ship.ShootLaser(); Host.Run(0.45f); Assert.Equal(new object[] { 0, true }, new object[] { Shots(ship.ubh_ShotCtrl[1]), ship.gunLaser.activeSelf }); Host.Run(1.1f);
        // By 1.55 s the second gun has fired twice, at 0.5 and 1.5 s, and the first not at all.
        Assert.Equal(new[] { 0, 2 }, ship.ubh_ShotCtrl.Select(Shots)); ship.StopBulletbyId(2);
        // From 1.55 s, the checks at 2.45, 2.55, 4.45 and 4.55 s find the laser on until about 2.5
        // s and off until about 4.5 s.
        Assert.Equal(new[] { true, false, false, true }, new[] { 0.9f, 0.1f, 1.9f, 0.1f }.Select(t => { Host.Run(t); return ship.gunLaser.activeSelf; }));
        // StopBulletbyId(2) held the second gun at 2 shots through those 3 s.
        Assert.Equal(2, Shots(ship.ubh_ShotCtrl[1]));

        var gunToa = Prefab<BossShip_GunToaTau>(b => (b.ubh_ShotCtrl, b.burnObject) = (new UbhShotCtrl[0], Obj(null, "Burn", false)));
        // CustomID guntoa marks the holder; ActiveBurn on the other one puts its burn object under
        // the holder and shows it.
        var holder = Spawn(gunToa, new Vector2(2f, 2f), "GunToa"); holder.CustomID = "guntoa"; var mine = Spawn(gunToa, new Vector2(-2f, 2f), "Mine");
        mine.ActiveBurn(); Assert.True(mine.cacheBurnObject.gameObject.activeSelf); Assert.Equal(holder.transform, mine.cacheBurnObject.parent); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TakaFlashesBlinksDiesByScriptAndFiresItsGuns()
    {
        Scene(); var player = Thing("Player", new Vector3(0f, -4f));
        var taka = Spawn(Prefab<BossTAKA>(b => (b.GunLaser, b.skeletonAnimation) = (Obj(b, "Laser", false), Child<SkeletonAnimation>(b))), Vector2.zero);
        taka.FlashPointMove(new Vector3(1f, 2f)); taka.SetActiveAnim(new Vector3(0f, 0.5f));
        // The skeleton sits at the flash point plus the offset: (1, 2) + (0, 0.5).
        Assert.Equal(new Vector3(1f, 2.5f), taka.skeletonAnimation.transform.position); taka.ShootLaser(); float start = Time.time;
        // Over 250 frames, each time the laser is off is kept, measured from ShootLaser; -1 marks
        // frames where it is on and is dropped.
        var off = Enumerable.Range(0, 250).Select(_ => { float t = Time.time - start; bool on = taka.GunLaser.activeSelf; Frames(1); return on ? -1f : t; }).Where(t => t >= 0f).ToList();
        // 120 off frames at 60 a second are 2 s: off from 1 to 2 s and from 3 to 4 s, on in
        // between.
        Assert.Equal(new[] { 120f, 1f, 2f, 3f, 4f }, new[] { off.Count, off.First(), off.Last(t => t < 2.5f), off.First(t => t > 2.5f), off.Last() }.Select(t => (float)Math.Round(t, 1)));

        var homing = Obj(null, "Homing").AddComponent<ShootBulletHomingBossTAKA>(); (homing.ubhShotCtrl, homing.bosTAKA) = (Gun(homing, 10f), taka);
        // The rocket turn sits under a FreeWave and spawns enemies with id Rocket, which Alive
        // counts after the homing shot.
        var rockets = Obj(Obj(null, "FreeWave").AddComponent<FreeWave>(), "Rocket").AddComponent<SpawnByPosition>();
        (rockets.enemyPrefab, rockets.position) = (Prefab<EnemyBehavior>(null, "Rocket", "Plane"), new List<Vector2> { Vector2.zero });
        homing.Shoot(); var mid = Obj(null, "Mid").AddComponent<ShootBulletMidTAKA>();
        (mid.lockOnTarget, mid.ubhShotCtrl) = (Child<LockOnTarget>(mid), Gun(mid, 1f)); mid.ShootControl(); Host.Run(1.6f);
        Assert.Equal(new object[] { 1, 1, player.transform }, new object[] { Shots(homing.ubhShotCtrl), Alive("Rocket"), mid.lockOnTarget.m_targetTransform });
        // The middle gun aims at the player at 1.6 s, lets go by 5.6 s and takes it again by 8.1
        // s, having fired twice.
        Host.Run(4f); Assert.Null(mid.lockOnTarget.m_targetTransform); Host.Run(2.5f);
        Assert.Equal(new object[] { player.transform, 2 }, new object[] { mid.lockOnTarget.m_targetTransform, Shots(mid.ubhShotCtrl) });

        // After ActiveBaseDie(false) a killing hit leaves TAKA in the alive list; MoveDie takes it
        // out between 4.9 and 5.1 s, ending at y 27.
        taka.ActiveBaseDie(false); Shoot(taka.transform.position, (int)taka.CurrentHP); taka.MoveDie(); Host.Run(4.9f);
        Assert.Contains(taka, level.AliveEnemy); Host.Run(0.2f); Assert.DoesNotContain(taka, level.AliveEnemy);
        Assert.Equal(27f, taka.transform.position.y, 3); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TankShowsItsHpLeavesTracksAndDiesWithDrops()
    {
        Scene();
        var tank = Spawn(Prefab<BossTank>(b =>
        {
            (b.BarHp, b.VetxeTang, b.point1, b.point2, b.money) = (Obj(b, "Bar", false), new[] { Obj(null, "Track", false) }, Obj(b).transform, Obj(b).transform, new[] { Obj(null, "Gold", false) });
            (b.ProgessHp, b.ubhShotCtrl) = (Obj(b.BarHp.transform, "Progress"), Gun(b, 1f, Obj(b).AddComponent<CountShot>(), Obj(b).AddComponent<CountShot>()));
        }), Vector2.zero); int kills = PersistentSingleton<GameStatistic>.Instance.enemyBossKilledNumber; Shoot(Vector3.zero, 2500);
        Assert.Equal(new object[] { true, 0.5f }, new object[] { tank.BarHp.activeSelf, tank.ProgessHp.transform.localScale.x });
        // Nothing is out of the explosion pool at 0.65 s and four are by 1.45 s, when the second
        // shot's delay reads 3 s.
        tank.PoolVetXeTang(); tank.ChangeFireRate(); Host.Run(0.65f); Assert.Equal(0, Out("ExplosionPool")); Host.Run(0.8f);
        Assert.Equal(new object[] { 4, 3f }, new object[] { Out("ExplosionPool"), tank.ubhShotCtrl.m_shotList[1].m_afterDelay });
        Shoot(Vector3.zero, 2500); Assert.DoesNotContain(tank, level.AliveEnemy);
        // The other 2500 kills it: the bar hides, two items are out, and the boss kill count rises
        // by one.
        Assert.Equal(new object[] { false, 2, kills + 1 }, new object[] { tank.BarHp.activeSelf, Out("ItemPool"), PersistentSingleton<GameStatistic>.Instance.enemyBossKilledNumber }); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PlayerBulletsSplitPauseLeaveFollowHitAndFireInGroups()
    {
        Scene(); var boom = Obj(null, "Boom", false); var split = Obj(null, "Split", false);
        // The split object is a ring of 8 plain BulletCore at speed 2 and power 0, placed under it
        // and fired by its pooler.
        split.AddComponent<BulletExtendPooler>().ubhShotCtrl = Ring(Bullet<BulletCore>(), Vector3.zero, 8, 2f, 0, split).GetComponent<UbhShotCtrl>();
        var splitting = Fire(Bullet<BulletBehavior>(b => (b.explosionPrefab, b.isExtendBullet, b.delayActiveExtendBullet, b.bulletExtendShotCtrl) = (boom, true, 0.5f, split)), new Vector3(0f, -4f), 30);
        var pausing = Fire(Bullet<BulletBehavior>(b => (b.isLoopStopBullet, b.loopStop) = (true, 2)), new Vector3(1f, -4f), speed: 2f);
        var leaving = Fire(Bullet<BulletBehavior>(b => b.offsetDeactive = 1f), new Vector3(-1f, 3.3f), speed: 5f);
        // Background speed 2 is set after the bullets are fired.
        var following = Fire(Bullet<BulletBehavior>(b => b.isFollowBackground = true), new Vector3(-2f, 0f)); DecorationManager.Instance.speed = 2f;
        Host.Run(0.45f); Assert.Equal(new[] { true, true }, Active(splitting, leaving)); Host.Run(0.1f);
        // The splitting bullet goes at its 0.5 s delay, the leaving one after passing the top by
        // its offset of 1.
        Assert.Equal(new[] { false, false }, Active(splitting, leaving));
        // Only the exact BulletCore type, so BulletBehavior bullets are left out: the eight
        // shards, 45 degrees apart.
        var shards = UbhObjectPool.instance.GetComponentsInChildren<BulletCore>().Where(x => x.GetType() == typeof(BulletCore)).ToList();
        Assert.Equal(new[] { 0, 45, 90, 135, 180, 225, 270, 315 }, shards.Select(x => Mathf.RoundToInt(x.transform.eulerAngles.z)));
        // Each shard carries the splitting bullet's 30, not the ring's 0.
        Assert.All(shards, x => Assert.Equal(30, x.power));
        Assert.Equal(new object[] { 1, "Sfx_Behit" }, new object[] { Out("ExplosionPool"), MasterAudio.playedSounds.Last() }); Host.Run(1.45f);
        // FindObjectsOfType skips inactive objects, so by 2.0 s no split pooler is active.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BulletExtendPooler>());
        // At 2.0 s both are at -2: the following bullet moves 1 up and 2 down each second, 0 + (1
        // - 2) × 2, and the pausing one moved 2 a second for one of the two seconds, -4 + 2.
        Assert.Equal(new[] { -2f, -2f }, new[] { pausing, following }.Select(x => (float)Math.Round(x.transform.position.y, 1)));

        var plane = Plane(new Vector2(2.5f, 3f));
        var hitting = Fire(Bullet<BulletBehavior>(b => b.explosionPrefab = boom), new Vector3(2.5f, 1.5f), 40, 2f); Host.Run(0.5f);
        // 40 from 100 leaves 60; the bullet is gone, and its explosion makes two in the pool.
        Assert.Equal(new object[] { 60L, false, 2 }, new object[] { plane.CurrentHP, hitting.gameObject.activeSelf, Out("ExplosionPool") });
        // One that left the screen before it split waits its whole delay when reused.
        var early = Bullet<BulletBehavior>(b => (b.explosionPrefab, b.isExtendBullet, b.delayActiveExtendBullet, b.bulletExtendShotCtrl) = (boom, true, 0.5f, split));
        // From y 4.5 at speed 5 it leaves the screen within 0.2 s, before its split.
        var reused = Fire(early, new Vector3(0f, 4.5f), speed: 5f); Host.Run(0.2f); Assert.False(reused.gameObject.activeSelf);
        // The pool gives back the same object; 0.45 s later it is still out, so its 0.5 s delay
        // started over instead of running on from the first use.
        Assert.Same(reused, Fire(early, new Vector3(0f, -4f))); Host.Run(0.45f); Assert.True(reused.gameObject.activeSelf);

        var group = Obj(null, "Group", false).AddComponent<BulletHellGroup>();
        (group.delayShot, group.ubhShotCtrls) = (0.5f, new[] { Gun(group, 1f) }); group.gameObject.SetActive(true); Host.Run(0.45f);
        Assert.Equal(0, Shots(group.ubhShotCtrls[0])); Host.Run(0.1f); group.gameObject.SetActive(false); group.gameObject.SetActive(true);
        // One shot at 0.5 s, then re-enabling restarts the delay and a second comes 0.5 s later;
        // the next, 1 s after that, falls past the check.
        Host.Run(1.05f); Assert.Equal(2, Shots(group.ubhShotCtrls[0])); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SkillBulletsCancelKillRocketsPierceSweepAndBounce()
    {
        Scene(); var boom = Obj(null, "Boom", false); var enemyBullet = Thing("EnemyBullet", Vector3.zero);
        var a10 = Fire(Bullet<BulletBehaviorA10Warthog>(), new Vector3(0f, -0.5f)); Host.Run(0.2f);
        // By 0.2 s the A10 bullet has removed the enemy bullet and grown to 1.46 times its size;
        // by 0.3 s it is gone.
        Assert.Equal(new object[] { false, 1.46f }, new object[] { enemyBullet.activeSelf, (float)Math.Round(a10.transform.localScale.x, 2) });
        Host.Run(0.1f); Assert.False(a10.gameObject.activeSelf);

        var rocket = Prefab<EnemyBehavior>(null, "Rocket", "Plane"); var tough = Plane(new Vector2(0f, 3f), 300);
        // Each skill is put on a fresh 40-health Rocket at (0, 3), where tough also stands, then
        // switched off; the rocket must be dead with 0 health.
        foreach (var skill in new BulletBehavior[] { Bullet<BulletBehaviorArsenalDelanneSkill>(b => b.DestroyBulletEnemy = true, ""), Bullet<BulletBehaviorCurtissSkill>(null, ""), Bullet<BulletBehaviorF6FSkill>(null, "") })
        {
            var target = Spawn(rocket, new Vector2(0f, 3f));
            target.CurrentHP = 40;
            Place(skill, target.transform.position).gameObject.SetActive(false);
            Assert.DoesNotContain(target, level.AliveEnemy); Assert.Equal(0, target.CurrentHP);
        }
        var xf5uPrefab = Bullet<BulletBehaviorXF5U>();
        // XF5U placed on an enemy bullet switches itself off and leaves no enemy bullet.
        Assert.False(Place(xf5uPrefab, Thing("EnemyBullet", new Vector3(-2f, -4f)).transform.position).gameObject.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));

        // The piercing bullet (its prefab's power as its shot's), out of the pool before the planes come, kills both and
        // ends on the second: 100 - 60 - 50 < 0.
        var piercing = Fire(Bullet<BulletBehaviorHavillandNormal>(b => (b.power, b.explosionPrefab) = (100, boom)), new Vector3(-2f, -4f), 100);
        var (first, second) = (Plane(new Vector2(-2f, 3f), 60), Plane(new Vector2(2f, 3f), 50));
        // The bullet is moved by hand onto each plane in turn; after the first, with 40 power
        // left, it is still out.
        piercing.transform.position = first.transform.position; Frames(2);
        Assert.True(piercing.gameObject.activeSelf); piercing.transform.position = second.transform.position; Frames(2);
        Assert.Equal(new object[] { false, false, false }, new object[] { piercing.gameObject.activeSelf, level.AliveEnemy.Contains(first), level.AliveEnemy.Contains(second) });

        var (third, far) = (Plane(new Vector2(0f, -2f)), Plane(new Vector2(0f, 8f)));
        var sweep = Fire(Bullet<BulletBehaviorHavillandSkill>(null, ""), new Vector3(0f, -3f), 50); Host.Run(1.05f);
        // The sweep stops at the origin; by then third has taken one 50 and far, at y 8, none.
        Assert.Equal(Vector3.zero, sweep.transform.position);
        Assert.Equal(new long[] { 50, 100 }, new[] { third, far }.Select(x => x.CurrentHP)); Host.Run(4f);
        // After 4 s more only tough and far are left; tough has lost five times 50 over the whole
        // test.
        Assert.Equal(new[] { tough, far }, level.AliveEnemy); Assert.Equal(300 - 5 * 50, tough.CurrentHP); Assert.False(sweep.gameObject.activeSelf);

        var struck = Plane(new Vector2(-2f, 0f)); var apache = Obj(null, "Apache", false).AddComponent<BulletBehaviorApacheSkill>();
        (apache.explosionPrefab, apache.tag) = (boom, "PlayerBullet"); apache.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // Two missiles spawned from the item pool, the second given power 30.
        var missiles = new[] { new Vector3(2f, 3f), new Vector3(-2f, -2f) }.Select(x => PoolManager.Pools["ItemPool"].Spawn(apache.transform, x, Quaternion.identity)).ToArray();
        missiles[1].GetComponent<BulletCore>().power = 30; Host.Run(1.45f);
        // At 1.45 s the second has hit struck at (-2, 0), 100 - 30 = 70, while the first is still
        // flying; it goes by 1.55 s.
        Assert.Equal(new object[] { true, false, 70L }, new object[] { missiles[0].gameObject.activeSelf, missiles[1].gameObject.activeSelf, struck.CurrentHP });
        Assert.NotEqual(0, Out("ExplosionPool")); Host.Run(0.1f); Assert.False(missiles[0].gameObject.activeSelf);

        // Speed 0.001 leaves su34 almost still as far as its shot is concerned.
        var su34 = Fire(Bullet<BulletBehaviorSu34Skill>(b => (b.explosionPrefab, b.offsetDeactive, b.Gun3, b.Gun4, b.Gun5, b.Gun6) = (boom, 1f, Obj(b), Obj(b), Obj(b), Obj(b)), ""), new Vector3(2f, 4f), speed: 0.001f);
        var xf5u = Fire(xf5uPrefab, new Vector3(2f, -4f));
        var xfv1 = Fire(Bullet<BulletBehaviorXFV1>(b => (b.ubhShotCtrl, b.explosionPrefab) = (Gun(b, 10f), boom)), new Vector3(-2f, -4f));
        // XF5U lasts until about 1.5 s, and XFV1 fires once at about the same time, its gun's 10 s
        // delay keeping it at one.
        Host.Run(1.45f); Assert.Equal(new object[] { true, 0 }, new object[] { xf5u.gameObject.activeSelf, Shots(xfv1.ubhShotCtrl) }); Host.Run(0.1f);
        Assert.Equal(new object[] { false, 1 }, new object[] { xf5u.gameObject.activeSelf, Shots(xfv1.ubhShotCtrl) });
        // Guns 3 and 4 show by 1.55 s, 5 and 6 by 3.05 s.
        Assert.Equal(new[] { true, true, false, false }, Active(su34.Gun3, su34.Gun4, su34.Gun5, su34.Gun6)); Host.Run(1.5f);
        Assert.Equal(new[] { true, true, true, true }, Active(su34.Gun3, su34.Gun4, su34.Gun5, su34.Gun6));
        Assert.InRange(su34.transform.position.y, -0.25f, 0f); Host.Run(3f); Assert.False(su34.gameObject.activeSelf);
        // Placed on the player, an XFV1 fires once.
        Assert.Equal(1, Shots(Place(Bullet<BulletBehaviorXFV1>(b => b.ubhShotCtrl = Gun(b, 10f)), Thing("Player", new Vector3(2f, 0f)).transform.position).ubhShotCtrl));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BulletPoolHoldsTheSlottedAircraftAndWingmanBullets()
    {
        // Slot 0 holds the A10Warthog wingman.
        Scene(); SlotHandler.Instance.GetSlot(0).wingmanHolding = WingmanKind.A10Warthog;
        var store = Obj(null, "StoreBulletUbhPool").AddComponent<StoreBulletUbhPool>();
        // 26 aircraft and 20 wingman entries, each with one inactive bullet template named by its
        // index.
        store.storeBulletAircrafts = Enumerable.Range(0, 26).Select(i => new StoreBulletUbhPool.StoreBulletAircraft { poolBullets = new[] { new StoreBulletUbhPool.PoolBullet { prefabBullet = Obj(null, "Aircraft " + i, false) } } }).ToArray();
        store.storeBulletWingmans = Enumerable.Range(0, 20).Select(i => new StoreBulletUbhPool.StoreBulletWingman { poolBullets = new[] { new StoreBulletUbhPool.PoolBullet { prefabBullet = Obj(null, "Wingman " + i, false) } } }).ToArray();
        var pool = UbhObjectPool.instance;
        // Only the slotted aircraft (entry 0) and wingman (entry 1, for A10Warthog) are pooled, 69
        // bullets each.
        Assert.Equal(new[] { "Aircraft 0 69", "Wingman 1 69" }, pool.m_initializePoolList.Select(x => x.m_bulletPrefab.name + " " + x.m_initialPoolNum));
        // 69 × 2 = 138 pooled bullets.
        Assert.Equal(138, pool.transform.childCount); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void MissilesAimAndSplashWarningsMarkAndPlace()
    {
        // The near plane is 3 from the origin (2.12 × √2), the other 4.
        Scene(); var nearest = Plane(new Vector2(-2.12f, -2.12f)); Plane(new Vector2(0f, 4f));
        var missile = Obj(null, "Missile", false).AddComponent<MissileHommingCtrl>(); (missile.delayFinTarget, missile.speedRotation) = (0.2f, 5f);
        // After 0.2 s the missile locks on the near plane's hit box, a child of the plane; 2 s
        // later it points at it within 2 degrees.
        missile.gameObject.SetActive(true); Host.Run(0.25f); Assert.Equal(nearest.transform, missile.m_target.parent); Host.Run(2f);
        Assert.InRange(Vector3.Angle(missile.transform.up, nearest.transform.position), 0f, 2f);

        var boom = Obj(null, "Boom", false);
        var splash = Place(Bullet<MissileHommingCtrlType2>(b => { b.explosionPrefab = boom; b.box = b.gameObject.AddComponent<CircleCollider2D>(); b.box.isTrigger = true; }, ""), nearest.transform.position);
        // Placed on the plane, it switches off, its circle grows to 2 and it makes one explosion;
        // reused elsewhere, its radius is back at 0.3.
        Assert.Equal(new object[] { false, 2f, 1 }, new object[] { splash.gameObject.activeSelf, splash.box.radius, Out("ExplosionPool") });
        splash.transform.position = new Vector3(2f, -4f); splash.gameObject.SetActive(true); Assert.Equal(0.3f, splash.box.radius);

        Thing("Player", new Vector3(2f, -4f)); var warning = Obj(null, "Warning", false).AddComponent<WarningRocket>();
        var effect = warning.gameObject.AddComponent<ParticleSystem>().main; (effect.duration, warning.isRocket) = (1f, true);
        // Host.Set sets the warning's private isFollow and PosSpawnEnemy fields.
        Host.Set(warning, "isFollow", true); Host.Set(warning, "PosSpawnEnemy", new Vector3(0f, 1f));
        var marker = PoolManager.Pools["ItemPool"].Spawn(warning.transform, new Vector3(0f, 4f), Quaternion.identity);
        var spawnPoint = marker.GetComponent<WarningRocket>().enemySpawnTransform = Obj(null, "Spawn point").transform; Frames(1);
        // At 0.5 s the marker has moved 0.5 from 0 toward the player's x of 2.
        Assert.Equal("Sfx_Warning_Rocket Beep", MasterAudio.playedSounds.Last()); Host.Run(0.5f); Assert.Equal(0.5f, marker.position.x, 1);
        Host.Run(0.55f); Assert.False(marker.gameObject.activeSelf);
        // The marker goes with its 1 s effect; the spawn point fits the marker's x near 1 and y 4
        // + 1 from PosSpawnEnemy.
        Assert.Equal(new[] { 1f, 5f }, new[] { spawnPoint.position.x, spawnPoint.position.y }.Select(x => (float)Math.Round(x, 1)));

        var mine = Spawn(Prefab<EnemyEx>(null, "", "Plane"), new Vector2(1f, 1f));
        var blast = Obj(null, "Blast").AddComponent<SpawnExploseEnemyWarning>();
        (blast.enemyEx, blast.explose, blast.point) = (mine, boom, new[] { Obj(blast).transform, Obj(blast).transform }); blast.SpawnExplose();
        // The explosion pool goes from 1 to 3, one per blast point, and the mine is removed.
        blast.DestroyEnemy(); Assert.Equal(3, Out("ExplosionPool")); Assert.DoesNotContain(mine, level.AliveEnemy); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HazardsScrollFadeAndTakeTheirDamageFromTheSheet()
    {
        Scene(); DecorationManager.Instance.speed = 2f; var burn = Obj(null, "Burn", false).AddComponent<BurnTank>(); burn.offsetDeactive = 0.5f;
        var odu = Obj(null, "Odu", false).AddComponent<OduControl>(); odu.anim = odu.gameObject.AddComponent<Animator>();
        var burning = PoolManager.Pools["ExplosionPool"].Spawn(burn.transform, new Vector3(0f, 4f), Quaternion.identity);
        var odus = new[] { new Vector3(0f, -2f), Vector3.zero }.Select(x => PoolManager.Pools["ExplosionPool"].Spawn(odu.transform, x, Quaternion.identity)).ToArray();
        // Spawned at y -2 and 0, the two play run2 and run1.
        Assert.Equal(new[] { "run2", "run1" }, odus.Select(x => x.GetComponent<Animator>().playedState)); Host.Run(1f);
        // Burn falls with the background, 4 - 2 = 2; the second odu falls 3.5 in the second, from
        // 0.
        Assert.Equal(new[] { 2f, -3.5f }, new[] { burning.position.y, odus[1].position.y }.Select(x => (float)Math.Round(x, 1))); Host.Run(3.8f);
        // By 4.8 s all three are back in the pool.
        Assert.Equal(new[] { false, false, false }, Active(burning, odus[0], odus[1]));

        var track = Obj(null, "Track", false).AddComponent<VetxichTank>();
        track.sprites = new[] { Child<SpriteRenderer>(track), Child<SpriteRenderer>(track), Child<SpriteRenderer>(track) };
        // Activation resets the first sprite from clear to white; at 4.05 s only it has started
        // fading, and by 4.75 s all three are near 0.1.
        track.sprites[0].color = Color.clear; track.gameObject.SetActive(true); Assert.Equal(Color.white, track.sprites[0].color); Host.Run(4.05f);
        Assert.Equal(new[] { true, false, false }, track.sprites.Select(x => x.color.a < 1f)); Host.Run(0.7f);
        Assert.All(track.sprites, x => Assert.InRange(x.color.a, 0.1f, 0.14f));

        var tank = Plane(Vector2.zero); var moc = Obj(null, "Moc", false).AddComponent<MocXichTakeDame>();
        var fire = Obj(null, "Fire", false).AddComponent<FireTakeDame>();
        (moc.enemyBehavior, fire.enemyBehavior, fire.box) = (tank, tank, fire.gameObject.AddComponent<BoxCollider2D>());
        moc.gameObject.SetActive(true); fire.gameObject.SetActive(true);
        // Both take their power of 5 when enabled.
        Assert.Equal(new[] { 5, 5 }, new BulletCore[] { moc, fire }.Select(x => x.power)); Host.Run(0.26f); Assert.False(fire.box.enabled);
        Host.Run(0.3f); Assert.True(fire.box.enabled); Host.Run(0.12f);
        fire.enabled = false; fire.enabled = true;                              // one loop again, from the new start
        // The checks fit a 0.5 s loop with the box on for its first quarter second and off for the
        // rest; re-enabling at 0.68 s started the loop over.
        Host.Run(0.2f); Assert.True(fire.box.enabled); Host.Run(0.25f); Assert.False(fire.box.enabled); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void HitBoxBlinksTwiceOnEveryHit()
    {
        Scene(); var box = Plane(Vector2.zero).GetComponentInChildren<EnemyHitDame>();
        box.renderAvatars = new Renderer[] { Child<SpriteRenderer>(box) };
        for (int hit = 0; hit < 2; hit++)
        {
            box.OnHit(10f);
            // Each hit sets the fill to 0.25 for a frame twice, with a clear frame between, then
            // leaves it at 0.
            Assert.Equal(new[] { 0.25f, 0f, 0.25f, 0f, 0f, 0f }, Enumerable.Range(0, 6).Select(_ => { Frames(1); return box.renderAvatars[0].material.GetFloat("_FillPhase"); }));
        }
        // Two hits of 10 from 100.
        Assert.Equal(80, box.enemyBehavior.CurrentHP); Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void LasersWarnFireReflectEatBulletsAndCarryLightning()
    {
        Scene(); var laserX = Obj(null, "LaserX", false).AddComponent<ControlShootLaserX>();
        (laserX.warning, laserX.gunShoot) = (Obj(laserX, "Warning", false), Obj(laserX, "Gun", false)); laserX.gameObject.SetActive(true);
        // The warning shows for 1.5 s, then the gun takes over with its sound; deactivating the
        // object hides the gun.
        Host.Run(1.45f); Assert.Equal(new[] { true, false }, Active(laserX.warning, laserX.gunShoot)); Host.Run(0.1f);
        Assert.Equal(new[] { false, true }, Active(laserX.warning, laserX.gunShoot)); Assert.Equal("Sfx_LaserEnemy", MasterAudio.playedSounds.Last());
        laserX.gameObject.SetActive(false); Assert.False(laserX.gunShoot.activeSelf);

        Obj(null, "Top").AddComponent<BoxCollider2D>().transform.position = new Vector3(0f, 3f);
        var laser = Obj(null, "Laser").AddComponent<LaserComplete>();
        (laser.laserStartPosition, laser.hittableLayers, laser.isSingleLaser) = (Obj(laser, "Start").transform, 1, true);
        laser.laserStartPosition.rotation = Quaternion.Euler(0f, 0f, 90f);
        (laser.lineRenderSingleLaser, laser.lineRenderReflectLaser) = (Child<LineRenderer>(laser), Child<LineRenderer>(laser)); int hits = 0;
        laser.OnLaserHitTriggered += hit => hits++; laser.StartLaser(); Host.Run(0.2f);
        // The top box, 1 unit high and centred at 3, stops the beam at its bottom face, 2.5; the
        // hit event fired 3 or 4 times in 0.2 s.
        Assert.Equal(2.5f, laser.lineRenderSingleLaser.GetPosition(1).y, 3); Assert.InRange(hits, 3, 4); laser.StopLaser();
        (laser.isSingleLaser, laser.isReflectLaser) = (false, true); laser.StartLaser(); Frames(1);
        Assert.Equal(1 + 3 + 1 + 1 + 1, laser.lineRenderReflectLaser.positionCount);
        // A bottom box lets the beam bounce between two walls, raising the line from 7 points to
        // 13.
        Obj(null, "Bottom").AddComponent<BoxCollider2D>().transform.position = new Vector3(0f, -3f); Frames(1);
        Assert.Equal(1 + 3 * 4, laser.lineRenderReflectLaser.positionCount); laser.StopLaser();

        Thing("Untagged", new Vector3(2f, 0f)).AddComponent<TriggerLineRenderLaser>();
        // The bullet from (2, -2) at speed 2 reaches the laser box at (2, 0) and is eaten, with
        // one explosion.
        var eaten = Fire(Bullet<BulletBehavior>(b => b.explosionPrefab = Obj(null, "Boom", false)), new Vector3(2f, -2f), speed: 2f); Host.Run(0.8f);
        Assert.Equal(new object[] { false, 1 }, new object[] { eaten.gameObject.activeSelf, Out("ExplosionPool") });

        var struck = Plane(new Vector2(-2f, 2f), 1000); var burner = Obj(null, "Burner", false).AddComponent<TakeDameLaser>();
        (burner.reflectiveLasers, burner.takeDameEnemy) = (new[] { Obj(null, "Beam").AddComponent<ReflectiveLaser>() }, 10);
        burner.reflectiveLasers[0].transform.position = new Vector3(-2f, 0f); burner.gameObject.SetActive(true);
        // Over 30 frames, each frame where struck loses exactly 10 is kept by its time; the gaps
        // must be 0.1 s, and the total loss 10 per kept frame.
        var beats = Enumerable.Range(0, 30).Select(_ => { long hp = struck.CurrentHP; Frames(1); return hp - struck.CurrentHP == 10 ? Time.time : -1f; }).Where(t => t >= 0f).ToList();
        Assert.Equal(new[] { 0.1, 0.1, 0.1 }, beats.Zip(beats.Skip(1), (x, y) => Math.Round(y - x, 1)).Take(3)); Assert.Equal(1000 - 10 * beats.Count, struck.CurrentHP);

        var follow = Obj(null, "Lightning").AddComponent<LightingFollowByLineRender>();
        (follow.startPoint, follow.endPoint) = (Obj(follow, "From").transform, Obj(follow, "To").transform);
        (follow.lightningBolt, follow.lineRenderRoot) = (Child<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase>(follow), Child<LineRenderer>(follow));
        // The end point follows line point 1, and the bolt is turned back on while the line is
        // shown.
        follow.lineRenderRoot.SetPosition(1, new Vector3(0f, 3f)); follow.lightningBolt.enabled = false; Frames(1);
        Assert.Equal(new object[] { true, new Vector3(0f, 3f) }, new object[] { follow.lightningBolt.enabled, follow.endPoint.localPosition });
        // Hiding the line's object turns the bolt off.
        follow.lineRenderRoot.gameObject.SetActive(false); Frames(1); Assert.False(follow.lightningBolt.enabled); Assert.Empty(Host.exceptions);
    }
}
