/*
 * Drives the player's side of the game through the shared test host. Each test calls Play to start
 * the game and create the camera, the four pools and the play state, then builds what it needs in
 * code with Make, Obj, Box and Gun. It then steps frames or seconds and checks hit points, active
 * flags, positions and pool counts. Enemies come from a LevelManager whose sequence wave spawns
 * them by position, so their hit points follow the named sheet. Guns mostly count their shots
 * through CountShot instead of firing bullets. Several tests end by checking that the host caught
 * no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The player's side: guns and power-ups, devices, skills, lasers, protect mode, aiming,
/// background and small helpers, each built in code as its prefab holds it and run through frames.
/// </summary>
public class PlayerTests : GameTest
{
    /// <summary>The first scene, then (when named) a play scene loaded by name, with what every
    /// play scene holds: the camera (view x ±2.8, y ±5), the pools and the play state.</summary>
    internal static UIStatePlayInGame Play(string scene = null)
    {
        StartGame();
        if (scene != null)
        {
            // Registering the name with an empty builder gives LoadScene a scene to load, and the
            // frame after it runs the load before the objects below are made.
            Host.RegisterScene(scene, () => { });
            SceneManager.LoadScene(scene);
            Frames(1);
        }
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // At z −10 the camera stands in front of the play objects, which all sit at z 0.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // Tests and game code reach these pools by name through PoolManager.Pools[name], so all
        // four must exist before anything spawns.
        foreach (string pool in new[] { "EnemyPool", "ExplosionPool", "PathPool", "ItemPool" }) PoolManager.Pools.Create(pool);
        return new GameObject("UIStatePlayInGame").AddComponent<UIStatePlayInGame>();
    }

    /// <summary>
    /// A bare object that is optionally inactive and parented; SetParent with false keeps the local
    /// position, so a fresh child sits on its parent.
    /// </summary>
    internal static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A component on a new object, its fields set before it wakes (as a scene or prefab
    /// holds them); a prefab stays inactive.</summary>
    internal static T Make<T>(Action<T> set = null, Component parent = null, bool prefab = false) where T : Component
    {
        // Created inactive so that Awake and OnEnable wait until the setter has filled in the
        // fields.
        var go = Obj(typeof(T).Name, parent, false);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        // A prefab is left inactive, and the copies a pool makes of it wake when they are spawned.
        if (!prefab) go.SetActive(true);
        return c;
    }

    /// <summary>
    /// A shot that only counts its calls, so tests can check how often a gun fires without any
    /// bullets.
    /// </summary>
    class CountShot : UbhBaseShot { public int shots; public override void Shot() { shots++; } }

    /// <summary>A shot controller with one shot of the given after-delay.</summary>
    static UbhShotCtrl Gun(Component parent, float afterDelay = 0.5f, bool active = true)
    {
        // The counting shot sits on the gun's own object as the list's only entry, so
        // m_shotList[0] is what Damage and the shot counts read.
        var gun = Obj("Gun", parent, active).AddComponent<UbhShotCtrl>();
        gun.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_shotObj = gun.gameObject.AddComponent<CountShot>(), m_afterDelay = afterDelay });
        return gun;
    }

    /// <summary>
    /// Sets the tag and adds a trigger box; the tests choose the tag to decide which side an object
    /// takes in a hit, such as "Enemy", "EnemyBullet" or "PlayerBullet".
    /// </summary>
    internal static BoxCollider2D Box(GameObject go, string tag, float width = 0.5f, float height = 0.5f)
    {
        go.tag = tag;
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>Enemies of the sheet's kind ("Plane" HP 100, "Boss" HP 5000), each with its id,
    /// spawned by a level's turns at the points; the list in spawn order.</summary>
    internal static List<BaseEnemy> Enemies(string sheet, params (string id, float x, float y)[] at)
    {
        // One level manager with one sequence wave; each point gets its own enemy prefab and a
        // SpawnByPosition that starts at once.
        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        var wave = Obj("Wave", level).AddComponent<SequenceWave>();
        foreach (var (id, x, y) in at)
        {
            var prefab = Make<EnemyBehavior>(e =>
            {
                e.id = id;
                // The damage table is left empty, and the enemy's stats come from the sheet named
                // in IDEnemyChapter.
                e.powerEnemyEditor = new EnemyBehavior.PowerEnemyEditor { IDEnemyChapter = sheet, damageEnemyEditors = new EnemyBehavior.DamageEnemyEditor[0] };
                // EnemyHitDame on the same object points back at its behaviour, and the "Enemy"
                // box is what player weapons touch.
                e.gameObject.AddComponent<EnemyHitDame>().enemyBehavior = e;
                Box(e.gameObject, "Enemy");
            }, null, true);
            Make<SpawnByPosition>(t => { t.enemyPrefab = prefab; t.timeToBegin = 0f; }, wave).position.Add(new Vector2(x, y));
        }
        // Five frames let the wave spawn every point before AliveEnemy is read.
        Frames(5);
        return LevelManager.Instance.AliveEnemy.ToList();
    }

    /// <summary>
    /// Fires one bullet from its own position at angle 0 and speed 0, so the bullet stays where it
    /// was placed.
    /// </summary>
    class BulletShot : UbhBaseShot { public override void Shot() { ShotBullet(GetBullet(transform.position), 0f, 0f); } }

    /// <summary>An enemy bullet from the bullet pool, standing at the point.</summary>
    static GameObject EnemyBullet(Vector3 at)
    {
        var prefab = Obj("EnemyBullet", null, false);
        Box(prefab, "EnemyBullet");
        var shot = Obj("Shot").AddComponent<BulletShot>();
        (shot.m_bulletPrefab, shot.transform.position) = (prefab, at);
        shot.Shot();
        // The bullet is taken as the last UbhBullet under the shared bullet pool, the one this
        // shot has just drawn.
        return UbhObjectPool.instance.GetComponentsInChildren<UbhBullet>().Last().gameObject;
    }

    /// <summary>
    /// Counts only the active children under a pool's root, that is, the objects out of that pool
    /// now.
    /// </summary>
    static int Spawned(string pool) => PoolManager.Pools[pool].transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>The player's aircraft: stats, guns by slot (0 rank 1, 1 power-up, 2 skill), rank
    /// 2 and 3 guns off until opened, and its hurt box.</summary>
    static PlayerShotManager Aircraft(int rank1Guns = 1)
    {
        // Built inactive so that PlayerStats and PlayerShotManager wake only after every gun list
        // below is set.
        var player = Obj("Player", null, false);
        player.AddComponent<PlayerStats>().kind = AircraftKind.BoeingP26Peashooter;
        var guns = player.AddComponent<PlayerShotManager>();
        // Slot 0 starts shown and the other two hidden, the "100" that the slot test reads first.
        var slots = Enumerable.Range(0, 3).Select(i => Obj("Slot" + i, guns, i == 0)).ToArray();
        guns.totalGunPlayer = slots;
        guns.ubhShotCtrls = Enumerable.Range(0, rank1Guns).Select(i => Gun(slots[0].transform)).ToArray();
        guns.ubhShotCtrlsPowerUp = new[] { Gun(slots[1].transform) };
        guns.ubhShotCtrlsSkill = new[] { Gun(slots[2].transform) };
        guns.ubhShotCtrls_2 = new[] { Gun(slots[0].transform, 0.5f, false) };
        guns.ubhShotCtrls_3 = new[] { Gun(slots[0].transform, 0.5f, false) };
        // An empty GunPlayer list, which the doppelganger test replaces with one gun.
        guns.GunPlayer = new GameObject[0];
        return guns;
    }

    /// <summary>
    /// The damage written into a gun's single shot.
    /// </summary>
    static int Damage(UbhShotCtrl gun) => gun.m_shotList[0].m_shotObj.m_bullet_damage;

    [Fact]
    public void GunsTakeTheAircraftsDamageWithTheBoostersOpenItsRankGunsAndUseTheBoostersUp()
    {
        // Rank 7 for the Peashooter, and one each of two boosters prepared for play, before the
        // aircraft wakes.
        Play("Level_1");
        AircraftHandler.Instance.GetAircraftInfo(AircraftKind.BoeingP26Peashooter).SetRank(7);
        var boosts = new[] { BoosterKind.RefinedAmmo, BoosterKind.RefinedGun }.Select(k => Singleton<BoostHandler>.Instance.GetBoost(k)).ToList();
        boosts.ForEach(b => { b.AddBoostNumber(1); b.PrepareToPlay(); });
        var guns = Aircraft(2);
        guns.gameObject.SetActive(true);
        // One frame lets the aircraft wake and apply its stats and boosters to every gun.
        Frames(1);

        // Level 66 (rank 7): rank 1 380, rank 2 304, rank 3 228, skill 1520; ammo +20%, delays +20%.
        Assert.Equal(new[] { 456, 456 }, guns.ubhShotCtrls.Select(Damage));
        // Ammo adds 20% on every gun but the skill, and fractions are dropped: 380 gives 456, 304
        // gives 364.8 → 364, 228 gives 273.6 → 273, and the skill keeps 1520.
        Assert.Equal((456, 1520, 364, 273), (Damage(guns.ubhShotCtrlsPowerUp[0]), Damage(guns.ubhShotCtrlsSkill[0]), Damage(guns.ubhShotCtrls_2[0]), Damage(guns.ubhShotCtrls_3[0])));
        // The rank 1 gun's delay goes 0.5 × 1.2 = 0.6, while the power-up gun keeps 0.5.
        Assert.Equal(0.6f, guns.ubhShotCtrls[1].m_shotList[0].m_afterDelay, 4);
        Assert.Equal(0.5f, guns.ubhShotCtrlsPowerUp[0].m_shotList[0].m_afterDelay);
        // Rank 7 opens both the rank 2 and the rank 3 guns.
        Assert.True(guns.ubhShotCtrls_2[0].gameObject.activeSelf && guns.ubhShotCtrls_3[0].gameObject.activeSelf);
        // Each booster had a count of 1, and once play is prepared none is left to use.
        Assert.All(boosts, b => Assert.False(Singleton<BoostHandler>.Instance.GetBoost(b.id).CheckUse()));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PowerUpAndSkillShowTheirSlotForAWhile()
    {
        var ui = Play();
        var guns = Aircraft();
        guns.gameObject.SetActive(true);
        Frames(1);
        // Slot visibility as a string, slot 0 first.
        string Slots() => string.Concat(guns.totalGunPlayer.Select(s => s.activeSelf ? "1" : "0"));
        Assert.Equal("100", Slots());
        // SwitchWeapon acts at once: index 2 shows the skill slot alone.
        guns.SwitchWeapon(2);
        Assert.Equal("001", Slots());
        guns.SwitchWeapon(0);

        // The first power-up is an item the aircraft picks up; the second a call, as a re-pickup.
        Box(guns.gameObject, "Player").gameObject.AddComponent<PlayerCollectItem>().playerShotManager = guns;
        // The item copy is spawned at the origin on the aircraft's box, so it overlaps at once.
        var item = Make<ItemInGame>(i => (i.kind, i.gameObject.AddComponent<CircleCollider2D>().radius) = (GameStatistic.ItemKind.Powerup, 0.2f), null, true);
        PoolManager.Pools["ItemPool"].Spawn(item.transform, Vector3.zero, Quaternion.identity);
        Frames(2);
        // It is picked up within two frames: the power-up slot shows and the item is no longer out
        // of the pool.
        Assert.Equal(("010", 0), (Slots(), Spawned("ItemPool")));
        Host.Run(3f);
        // This second power-up comes 3 s into the first. The slot still shows 4.9 s later, 7.9 s
        // after the first, and is back to rank 1 after 5.1 s. The second one therefore starts a
        // fresh timer of about 5 s instead of adding time to the first.
        guns.GetPowerUp();
        Host.Run(4.9f);
        Assert.Equal("010", Slots());
        Host.Run(0.2f);
        Assert.Equal("100", Slots());

        // Hidden and shown again while a power-up runs, the aircraft takes the next one.
        guns.GetPowerUp();
        guns.gameObject.SetActive(false);
        guns.gameObject.SetActive(true);
        guns.GetPowerUp();
        Assert.Equal("010", Slots());

        // The skill button shows slot 2 alone for about 6 s: still at 5.9 s, back to slot 0 by 6.1
        // s.
        ui.OnClickSkill();
        Host.Run(5.9f);
        Assert.Equal("001", Slots());
        Host.Run(0.2f);
        Assert.Equal("100", Slots());
    }

    [Fact]
    public void DeviceButtonWaitsTheCooldownOfTheDevicesLevelAndDamageTakesThePilotRankBonus()
    {
        var ui = Play("Level_1");
        // Device rank 3 and eight AddRank calls give the level and pilot rank that the numbers
        // below assume.
        Singleton<DeviceHandler>.Instance.GetDeviceInfo(DeviceKind.Noel).SetRank(3);
        for (int i = 1; i < 9; i++) UserInfoDataWrapper.GetUserInfo().AddRank();
        // The laser object starts hidden as a child of the device.
        var noel = Make<DeviceNoel>(d => { d.deviceKind = DeviceKind.Noel; d.Device = Obj("Laser", d, false); });

        // Level 8: cooldown 28 s, damage 180; pilot rank 9 adds 16%, truncated: 180 + 28.
        Assert.Equal((28f, 208), (ui.timeRemainButtonDevice, noel.power));
        // A press before 28 s does nothing, and a press at 28.1 s shows the laser.
        Host.Run(27.9f);
        ui.OnClickDevice();
        Assert.False(noel.Device.activeSelf);
        Host.Run(0.2f);
        ui.OnClickDevice();
        Assert.True(noel.Device.activeSelf);
        // A press right after activation does not keep the laser out: it is hidden again 7.9 s
        // later.
        ui.OnClickDevice();
        Host.Run(7.9f);
        Assert.False(noel.Device.activeSelf);
    }

    [Fact]
    public void B52HitsTheEnemiesOnScreenEachIntervalClearsEnemyBulletsAndItsBomberCrosses()
    {
        var ui = Play();
        // The third plane at y 8 is outside the view (y ±5), so the strikes must leave it alone.
        var enemies = Enemies("Plane", ("Plane", 0f, 2f), ("Rocket", 1f, -2f), ("Plane", 0f, 8f));
        // A still enemy bullet at (2, 2), inside the view.
        var bullet = EnemyBullet(new Vector3(2f, 2f));
        // The bomber prefab has one hidden blast object, and its only drop point is its own
        // transform.
        var bomber = Make<ExploseB52>(b => { b.explose = new[] { Obj("Blast", null, false) }; b.pos = new[] { b.transform }; }, null, true);
        var b52 = Make<DeviceB52>(d => { d.deviceKind = DeviceKind.B52; d.exploseB52 = bomber.gameObject; });
        // Power is set after the device wakes, so each strike deals 40.
        b52.power = 40;

        // The first strike comes at once: the plane goes 100 − 40 = 60, the rocket goes to 0 from
        // that single hit, the off-screen plane keeps 100 and the bullet is removed.
        ui.useDevice();
        Assert.Equal((60L, 0L, 100L, false), (enemies[0].CurrentHP, enemies[1].CurrentHP, enemies[2].CurrentHP, bullet.activeSelf));
        // By 1.5 s a second strike has landed (60 − 40 = 20), the bomber is at mid-screen and 8 to
        // 10 explosions are out.
        Host.Run(1.5f);
        Assert.Equal(20L, enemies[0].CurrentHP);
        var plane = UnityEngine.Object.FindObjectOfType<ExploseB52>().transform;
        Assert.Equal(0f, plane.position.y, 1);
        Assert.InRange(Spawned("ExplosionPool"), 8, 10);
        // In the next 1.6 s no further strike lands, and the bomber is no longer counted as
        // spawned in the item pool.
        Host.Run(1.6f);
        Assert.Equal(20L, enemies[0].CurrentHP);
        Assert.False(PoolManager.Pools["ItemPool"].IsSpawned(plane));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void BouncingShotCarriersRiseFireAndLeaveAndTheirBulletsSplitOnEnemiesAndKillRockets()
    {
        var ui = Play();
        // The carrier prefab with one counting gun, which the device uses for both the left and
        // the right side.
        var carrier = Make<BouncingShotController>(c => c.ubhShotCtrls = new[] { Gun(c) }, null, true);
        Make<DeviceBouncingShot>(d => (d.deviceKind, d.bouncingShotLeft, d.bouncingShotRight) = (DeviceKind.BouncingShot, carrier.gameObject, carrier.gameObject));
        // Using the device spawns two carriers from the item pool, at x −3 and 3.
        ui.useDevice();
        var carriers = PoolManager.Pools["ItemPool"].GetComponentsInChildren<BouncingShotController>();
        int Shots() => carriers.Sum(c => ((CountShot)c.ubhShotCtrls[0].m_shotList[0].m_shotObj).shots);
        Assert.Equal(new[] { -3f, 3f }, carriers.Select(c => c.transform.position.x));
        // By 1.1 s the left carrier is at y −8, and the two together have fired twice.
        Host.Run(1.1f);
        Assert.Equal((-8f, 2), ((float)Math.Round(carriers[0].transform.position.y, 2), Shots()));
        // By 7.1 s the count is 24, with no more shots in the next second, and both carriers are
        // then inactive.
        Host.Run(6f);
        Assert.Equal(24, Shots());
        Host.Run(1f);
        Assert.Equal(24, Shots());
        Assert.All(carriers, c => Assert.False(c.gameObject.activeSelf));

        var rocket = Enemies("Plane", ("Rocket", 0f, 2f))[0];
        var bullet = Make<BulletDeviceBouncingShot>(b => (b.ubhShotCtrl, b.box, b.explosionPrefab) = (Gun(b), Box(b.gameObject, "Untagged"), Obj("Blast", null, false)));
        bullet.transform.position = rocket.transform.position;
        // The bullet stands on the rocket. Nothing has happened at 0.3 s, but by 0.4 s the rocket
        // is dead, the bullet's gun has fired once and the bullet is gone.
        Host.Run(0.3f);
        Assert.Equal(100L, rocket.CurrentHP);
        Host.Run(0.1f);
        Assert.Equal((0L, 1, false), (rocket.CurrentHP, ((CountShot)bullet.ubhShotCtrl.m_shotList[0].m_shotObj).shots, bullet.gameObject.activeSelf));
    }

    [Fact]
    public void CoilOverloadWaveRisesHurtsEnemiesAndRemovesEnemyBullets()
    {
        var ui = Play();
        // A rocket and a plane, each with HP 100 from the sheet.
        var enemies = Enemies("Plane", ("Rocket", 1f, -2f), ("Plane", 0f, 0f));
        var bullet = EnemyBullet(new Vector3(-2f, 3f));
        // A wave 6 wide, wider than the 5.6 of the view, tagged PlayerBullet, so it covers the
        // screen from side to side as it rises.
        var wave = Make<TakeDameDeviceCoilOverload>(w => Box(w.gameObject, "PlayerBullet", 6f), null, true);
        var coil = Make<DeviceCoilOverload>(d => (d.deviceKind, d.activeDevice) = (DeviceKind.CoilOverload, wave.gameObject));
        coil.power = 30;
        ui.useDevice();
        // The wave that the device spawned, found in the item pool.
        var spawned = PoolManager.Pools["ItemPool"].GetComponentInChildren<TakeDameDeviceCoilOverload>().transform;
        // Within 5.9 s the rocket is dead, the plane has taken one hit (100 − 30 = 70), the bullet
        // is gone and the wave is above y 10.
        Host.Run(5.9f);
        Assert.Equal((0L, 70L, false), (enemies[0].CurrentHP, enemies[1].CurrentHP, bullet.activeSelf));
        Assert.True(spawned.position.y > 10f);
        // By 6.1 s the wave is inactive and parked at (0, −11), below the view.
        Host.Run(0.2f);
        Assert.Equal((false, new Vector3(0f, -11f, 0f)), (spawned.gameObject.activeSelf, spawned.position));
    }

    [Fact]
    public void DeadSawFliesToAnEnemyHurtsItAndReturnsToThePoolAfterItsTime()
    {
        var ui = Play("Level_1");
        Singleton<DeviceHandler>.Instance.GetDeviceInfo(DeviceKind.DeadSaw).SetRank(3);
        // One boss with HP 5000.
        var boss = Enemies("Boss", ("Boss", 0f, 2f))[0];
        var prefab = Make<DeadSawControl>(s => { s.box = s.gameObject.AddComponent<CircleCollider2D>(); s.box.isTrigger = true; }, null, true);
        var device = Make<DeviceDeadSaw>(d => (d.deviceKind, d.deadSaw) = (DeviceKind.DeadSaw, prefab.gameObject));
        // The saw sets out from y −3, straight below the boss.
        device.transform.position = new Vector3(0f, -3f);
        ui.useDevice();
        var saw = PoolManager.Pools["ItemPool"].GetComponentInChildren<DeadSawControl>();

        // Level 8: 6.8 s, damage 180.
        Host.Run(1.5f);
        Assert.Equal(5000L - 180L, boss.CurrentHP);
        // The saw's box is still on at 6.6 s and off by 6.9 s, in line with its 6.8 s, and 2 s
        // later the saw has left the spawned set.
        Host.Run(5.1f);
        Assert.True(saw.box.enabled);
        Host.Run(0.3f);
        Assert.False(saw.box.enabled);
        Host.Run(2f);
        Assert.False(PoolManager.Pools["ItemPool"].IsSpawned(saw.transform));
    }

    [Fact]
    public void EmergencyRestorationHealsThePlayerOverItsDurationUpToFullHealth()
    {
        var ui = Play();
        var health = Make<PlayerHealth>(h => h.maxHP = 1000);
        Frames(1);
        // Half health, set only after the health component has run a frame.
        health.CurrentHP = 500;
        var device = Make<DeviceEmergencyRestoration>(d => (d.deviceKind, d.activeDevice) = (DeviceKind.EmergencyRestoration, Obj("Aura")));

        // Level 0: 6 s, 5% of full health each second.
        ui.useDevice();
        // 5% of 1000 is 50 a second: 3 s give 500 + 150 = 650, 6 s give 800, and the aura is
        // hidden once the 6 s are over.
        Host.Run(3.05f);
        Assert.Equal((650, true), (health.CurrentHP, device.activeDevice.activeSelf));
        Host.Run(3.05f);
        Assert.Equal((800, false), (health.CurrentHP, device.activeDevice.activeSelf));
        // A second use would add 300 to 800, but the result stops at the maxHP of 1000.
        ui.useDevice();
        Host.Run(6.1f);
        Assert.Equal(1000, health.CurrentHP);
    }

    [Fact]
    public void FlamethrowerBurnsForItsDurationWithPowerAndBonusAtMostTwiceASecond()
    {
        var ui = Play();
        for (int i = 1; i < 9; i++) UserInfoDataWrapper.GetUserInfo().AddRank();
        var boss = Enemies("Boss", ("Boss", 0f, 2f))[0];
        var flamethrower = Make<DeviceFlamethrower>(d => (d.deviceKind, d.Gun) = (DeviceKind.Flamethrower, Obj("Flame", d, false)));
        // The flame object stands on the boss at (0, 2), so it overlaps from the first frame.
        flamethrower.Gun.transform.position = new Vector3(0f, 2f);
        var flame = flamethrower.Gun.AddComponent<DeviceFlamethrowerTakeDame>();
        (flame.deviceFlamethrower, flame.fire, flame.box) = (flamethrower, Obj("Fire", null, false), Box(flame.gameObject, "Untagged"));

        // Damage 100 with pilot rank 9's 16% is 116, and 20% of that adds 23: 139 a hit.
        ui.useDevice();
        // Three hits in 1.1 s, at most two a second, with one explosion each: 5000 − 3 × 139.
        Host.Run(1.1f);
        Assert.Equal((5000L - 3 * 139, 3), (boss.CurrentHP, Spawned("ExplosionPool")));
        Host.Run(4.8f);
        Assert.True(flamethrower.Gun.activeSelf);
        Host.Run(0.2f);
        // By 6.1 s the flame is off after 12 hits, one every 0.5 s over 6 s.
        Assert.Equal((5000L - 12 * 139, false), (boss.CurrentHP, flamethrower.Gun.activeSelf));

        // A press while it burns makes it burn its duration from that press.
        ui.useDevice();
        Host.Run(3f);
        ui.useDevice();
        // 8.9 s after the first press, or 5.9 s after the second, it still burns; 0.2 s later it
        // is out.
        Host.Run(5.9f);
        Assert.True(flamethrower.Gun.activeSelf);
        Host.Run(0.2f);
        Assert.False(flamethrower.Gun.activeSelf);
    }

    [Fact]
    public void MissileLaunchersShowForTheDurationAndMissilesHomeAndExplodeOnEnemies()
    {
        var ui = Play();
        // Two counting guns; after one frame each shot's damage reads 100, and both stay hidden
        // until the device is used.
        var device = Make<DeviceMissile>(d => (d.deviceKind, d.ubhShotCtrls) = (DeviceKind.Missile, new[] { Gun(d), Gun(d) }));
        Frames(1);
        Assert.All(device.ubhShotCtrls, g => Assert.Equal((false, 100), (g.gameObject.activeSelf, Damage(g))));
        ui.useDevice();
        // They are shown for about 6 s: on at 5.9 s and off by 6.1 s.
        Host.Run(5.9f);
        Assert.All(device.ubhShotCtrls, g => Assert.True(g.gameObject.activeSelf));
        Host.Run(0.2f);
        Assert.All(device.ubhShotCtrls, g => Assert.False(g.gameObject.activeSelf));

        // A plane at (−2, 3) and a rocket at (1, 2).
        var enemies = Enemies("Plane", ("Plane", -2f, 3f), ("Rocket", 1f, 2f));
        // A missile launched straight up from (0, -3) passes the rocket 1 to its right unless it turns.
        var prefab = Make<BulletDeviceMissile>(m => { m.explosionPrefab = Obj("Blast", null, false); m.gameObject.AddComponent<MissileHommingDevice>().speedRotation = 10f; Box(m.gameObject, "PlayerBullet"); }, null, true);
        // One bullet at angle 0 and speed 3 from (0, −3).
        var launcher = Make<UbhNwayShot>(s => (s.m_bulletPrefab, s.m_wayNum, s.m_centerAngle, s.m_bulletSpeed, s.transform.position) = (prefab.gameObject, 1, 0f, 3f, new Vector3(0f, -3f)));
        launcher.Shot();
        var homing = UbhObjectPool.instance.GetComponentInChildren<MissileHommingDevice>();
        // The missile has no target during its first second, and by 1.2 s it has picked the
        // rocket.
        Host.Run(1f);
        Assert.Null(homing.m_target);
        Host.Run(0.2f);
        Assert.Equal(enemies[1].transform, homing.m_target);
        // A second later the rocket is dead, the plane is untouched, the missile is gone and one
        // explosion is out.
        Host.Run(1f);
        Assert.Equal((0L, 100L, false, 1), (enemies[1].CurrentHP, enemies[0].CurrentHP, homing.gameObject.activeSelf, Spawned("ExplosionPool")));
    }

    [Fact]
    public void NoelLaserSweepsTheScreenForDurationPlusOneSecondAndHurtsEnemies()
    {
        var ui = Play();
        var boss = Enemies("Boss", ("Boss", 2f, 0f))[0];
        var noel = Make<DeviceNoel>(d => (d.deviceKind, d.Device) = (DeviceKind.Noel, Obj("Laser", d, false)));
        // The laser starts at x 1, turned −90° about z, carrying a 0.3 box and the damage
        // component.
        var laser = noel.Device.AddComponent<LaserNoel>();
        (laser.transform.position, laser.transform.rotation) = (new Vector3(1f, 0f), Quaternion.Euler(0f, 0f, -90f));
        noel.Device.AddComponent<DeviceNoelTakeDame>().deviceNoel = noel;
        Box(noel.Device, "Untagged", 0.3f, 0.3f);

        ui.useDevice();
        // At 0.8 s it has swept to x 2.6 and hit the boss once for 100; by 1.4 s a second hit has
        // landed and it is coming back between 1.7 and 2.
        Host.Run(0.8f);
        Assert.Equal((2.6f, 4900L), ((float)Math.Round(laser.transform.position.x, 1), boss.CurrentHP));
        Host.Run(0.6f);
        Assert.Equal(4800L, boss.CurrentHP);
        Assert.InRange(laser.transform.position.x, 1.7f, 2f);
        // The laser is still shown at 6.9 s and hidden by 7.1 s.
        Host.Run(5.5f);
        Assert.True(noel.Device.activeSelf);
        Host.Run(0.2f);
        Assert.False(noel.Device.activeSelf);

        laser.transform.position = new Vector3(4f, 0f);                        // enabled beyond the right edge, heading out
        noel.Device.SetActive(true);
        // One second later it has turned back into the view at x 2.
        Host.Run(1f);
        Assert.Equal(2f, (float)Math.Round(laser.transform.position.x, 1));
    }

    [Fact]
    public void DoppelgangerCopyFliesInFiresFromOneSecondToDurationPlusOneAndFliesOut()
    {
        var ui = Play();
        // The slot's Hellcat (index 2) picks the third prefab.
        (Singleton<SlotHandler>.Instance.GetSlot(0).deviceHolding, Singleton<SlotHandler>.Instance.GetSlot(0).aircraftHolding) = (DeviceKind.Doppelganger, AircraftKind.GrummanF6FHellcat);
        var copy = Aircraft();
        // One GunPlayer entry, which the copy hides until it starts firing.
        copy.GunPlayer = new[] { Obj("Gun", copy) };
        var path = new GameObject("Path").AddComponent<SWS.PathManager>();
        // A two-point path from (0, 0) to (0, 2).
        foreach (float y in new[] { 0f, 2f }) Obj("Waypoint", path).transform.localPosition = new Vector3(0f, y);
        var move = copy.gameObject.AddComponent<MoveDeviceDoppelganger>();
        (move._splineMove, move.path) = (copy.gameObject.AddComponent<SWS.splineMove>(), new[] { path });
        Make<DiviceDoppelganger>(d => (d.deviceKind, d.devicePlayerSpawn) = (DeviceKind.Doppelganger, new[] { Obj("P26", null, false), Obj("Aircraft1", null, false), copy.gameObject }));
        Frames(1);

        // Level 0: duration 5.
        ui.useDevice();
        // The copy is a clone of the player object built above.
        var twin = UnityEngine.Object.FindObjectOfType<MoveDeviceDoppelganger>().GetComponent<PlayerShotManager>();
        Assert.Equal("Player(Clone)", twin.name);
        // At 0.9 s it is active with its gun off, and by 1.1 s the gun and the rank 1 slot are on,
        // near y −5.
        Host.Run(0.9f);
        Assert.Equal((true, false), (twin.gameObject.activeSelf, twin.GunPlayer[0].activeSelf));
        Host.Run(0.2f);
        Assert.True(twin.GunPlayer[0].activeSelf && twin.totalGunPlayer[0].activeSelf);
        Assert.InRange(twin.transform.position.y, -5.5f, -4.5f);
        // It fires through 5.9 s and has stopped by 6.1 s, from 1 s to duration 5 plus 1.
        Host.Run(4.8f);
        Assert.True(twin.GunPlayer[0].activeSelf);
        Host.Run(0.2f);
        Assert.False(twin.GunPlayer[0].activeSelf);
        // It is flying out above y 5 at 7.9 s, and by 8.1 s it is parked inactive at (0, −11).
        Host.Run(1.8f);
        Assert.True(twin.gameObject.activeSelf && twin.transform.position.y > 5f);
        Host.Run(0.2f);
        Assert.Equal((false, new Vector3(0f, -11f)), (twin.gameObject.activeSelf, twin.transform.position));

        // Hidden while it rises, the copy takes no path.
        int paths = Spawned("PathPool");
        ui.useDevice();
        Host.Run(0.3f);
        twin.gameObject.SetActive(false);
        Host.Run(1f);
        Assert.Equal(paths, Spawned("PathPool"));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void SkillsFireWithTheAircraftsSkillDamage()
    {
        Play();
        var stats = Make<PlayerStats>();
        // The laser prefab with a reflective laser, which the Beecraft gun spawns into the item
        // pool.
        var laser = Make<LaserControlOnOff>(l => l.laser = l.gameObject.AddComponent<ReflectiveLaser>(), null, true);
        var bee = Make<GunSkillBeecraft>(g => (g.Laser, g.playerStats) = (laser.gameObject, stats));
        // One laser every 0.5 s: 1 by 0.45 s, 2 by 0.55 s, 3 by 1.45 s, 4 by 1.6 s.
        foreach (var (wait, count) in new[] { (0.45f, 1), (0.1f, 2), (0.9f, 3), (0.15f, 4) })
        {
            Host.Run(wait);
            Assert.Equal(count, Spawned("ItemPool"));
        }
        var lasers = PoolManager.Pools["ItemPool"].GetComponentsInChildren<LaserControlOnOff>();
        // The lasers stand first at 3 and −3, then 1.5 and −3, and each sits at y −5 with the
        // aircraft's skill damage of 200.
        Assert.Equal(new[] { 3f, -3f, 1.5f, -3f }, lasers.Select(l => l.transform.position.x));
        Assert.All(lasers, l => Assert.Equal((200, -5f), (l.takeDameEnemy, l.transform.position.y)));
        // Hiding the gun also hides every laser it spawned.
        bee.gameObject.SetActive(false);
        Assert.All(lasers, l => Assert.False(l.gameObject.activeSelf));

        // A player with a circle collider, which the F86 dive turns off while it runs.
        var player = Make<PlayerHealth>(h => h.gameObject.AddComponent<CircleCollider2D>());
        var control = player.gameObject.AddComponent<PlayerController>();
        var shield = Make<BulletSkillF86TakeDame>(null, null, true);
        Make<GunSkillF86>(g => (g.shield, g.parent, g.playerController, g.playerStats, g.playerHealth) = (shield.gameObject, player.transform, control, stats, player), player);
        var dive = player.GetComponentInChildren<BulletSkillF86TakeDame>();
        // At once the player's circle is off and the dive carries 200.
        Assert.Equal((false, 200L), (player.GetComponent<CircleCollider2D>().enabled, dive.power));
        // Movement is locked at 2 s and unlocked at 3.5 s, with the player at y −4.
        Host.Run(2f);
        Assert.True(control.LockMove);
        Host.Run(1.5f);
        Assert.Equal((false, -4f), (control.LockMove, player.transform.position.y));
        // The circle is still off at 7.7 s and back on by 7.9 s, with the dive gone and the player
        // back at y 0.
        Host.Run(4.2f);
        Assert.False(player.GetComponent<CircleCollider2D>().enabled);
        Host.Run(0.2f);
        Assert.Equal((true, false, 0f), (player.GetComponent<CircleCollider2D>().enabled, dive.gameObject.activeSelf, player.transform.position.y));

        var apache = Make<SkillApache>(a => (a.playerStats, a.bullet) = (stats, Make<BulletCore>(null, null, true).gameObject));
        // In 1.1 s Apache has spawned five missiles, each with power 200 at y −6.
        Host.Run(1.1f);
        apache.gameObject.SetActive(false);
        var missiles = PoolManager.Pools["ItemPool"].GetComponentsInChildren<BulletCore>();
        Assert.Equal(5, missiles.Length);
        Assert.All(missiles, m => Assert.Equal((200, -6f), (m.power, m.transform.position.y)));

        var path = new GameObject("Path").AddComponent<SWS.PathManager>();
        Obj("Waypoint", path);
        var plane = Make<PlaneSupportP51>(p => (p.kind, p.splineMove, p.ubhShotCtrls) = (AircraftKind.P51Mustang, p.gameObject.AddComponent<SWS.splineMove>(), new[] { Gun(p) }), null, true);
        plane.splineMove.pathContainer = path;
        // Two support planes at (−1, −6) and (1, −6), spawned from the explosion pool, each gun at
        // 200.
        Make<BulletSkillP51Controller>(c => (c.planeSupport, c.pos) = (plane.gameObject, new[] { new Vector3(-1f, -6f), new Vector3(1f, -6f) }));
        Frames(1);
        var planes = PoolManager.Pools["ExplosionPool"].GetComponentsInChildren<PlaneSupportP51>();
        Assert.Equal(new[] { 200, 200 }, planes.Select(p => Damage(p.ubhShotCtrls[0])));
        // They fly their path (to the waypoint at 0, 0); Despawn (the path's end event) puts one
        // back where it started and returns it to the pool at the end of the frame.
        Host.Run(0.5f);
        Assert.All(planes, p => Assert.True(p.transform.position.y > -5f));
        planes[0].Despawn();
        Assert.Equal(new Vector3(-1f, -6f), planes[0].transform.position);
        Frames(1);
        // After the end of the frame only the other plane is still out.
        Assert.Equal(1, Spawned("ExplosionPool"));

        var hook = Make<AnimGunSkillPlayerP26>(a => (a.GunOn, a.GunOff) = (new[] { Obj("On", null, false) }, new[] { Obj("Off") }));
        // Anim shows the On objects and hides the Off ones.
        hook.Anim();
        Assert.Equal((true, false), (hook.GunOn[0].activeSelf, hook.GunOff[0].activeSelf));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void F86ShieldKillsARocketAndHitsTheNextEnemyWithItsPower()
    {
        Play();
        var enemies = Enemies("Plane", ("Rocket", 0f, 2f), ("Plane", 2f, 2f));
        // Power 30, tagged PlayerBullet, moved onto each enemy in turn for two frames.
        var shield = Make<BulletSkillF86TakeDame>(s => { s.power = 30; Box(s.gameObject, "PlayerBullet"); });
        foreach (var enemy in enemies)
        {
            shield.transform.position = enemy.transform.position;
            Frames(2);
        }
        // The rocket dies outright, and the plane goes 100 − 30 = 70.
        Assert.Equal((0L, 70L), (enemies[0].CurrentHP, enemies[1].CurrentHP));
    }

    [Fact]
    public void PulsedLasersBlinkAndHitAtMostEveryTenthOfASecond()
    {
        Play("Level_1");
        var boss = Enemies("Boss", ("Boss", 0f, 3f))[0];
        // On for 0.6 s, off for 0.4 s, 10 a hit.
        var pulse = Make<LaserControlOnOff>(l => { l.Gun = Obj("Beam", l); l.laser = l.Gun.AddComponent<ReflectiveLaser>(); (l.timeOn, l.timeOff, l.takeDameEnemy) = (0.6f, 0.4f, 10); });
        // The beam is still on at 0.55 s and off at 0.65 s, after five hits of 10: 5000 − 50.
        Host.Run(0.55f);
        Assert.True(pulse.Gun.activeSelf);
        Host.Run(0.1f);
        Assert.Equal((false, 5000L - 50), (pulse.Gun.activeSelf, boss.CurrentHP));
        // On again at 1.05 s, one full 1 s cycle later.
        Host.Run(0.4f);
        Assert.True(pulse.Gun.activeSelf);
        pulse.gameObject.SetActive(false);
        long hp = boss.CurrentHP;

        // Su34's guns hit at once, each at most every 0.1 s: 200 + 77, then again.
        var stats = Make<PlayerStats>();
        // The Su34 normal gun takes the skill damage of 200 from the stats.
        var normal = Make<GunNormalControlSu34>(g => (g.playerStats, g.laser) = (stats, g.gameObject.AddComponent<ReflectiveLaser>()));
        Assert.Equal(200, normal.takeDameEnemy);
        // The laser bullet takes its 77 from the bullet behaviour's power.
        var su34 = Make<LaserBulletSu34Control>(c => (c.laser, c.bulletBehavior) = (c.gameObject.AddComponent<ReflectiveLaser>(), Make<BulletBehavior>(b => b.power = 77)));
        var burst = Make<ActiveGunLaser>(a => a.GunLaser = new[] { Obj("Laser") });
        // In the first frame both guns hit (200 + 77 = 277), and ActiveGunLaser has hidden its
        // laser on waking.
        Frames(1);
        Assert.Equal((77, false, hp - 277), (su34.takeDameEnemy, burst.GunLaser[0].activeSelf, boss.CurrentHP));
        // Nothing more at 0.05 s, and the second pair has landed by 0.15 s: 2 × 277 = 554.
        Host.Run(0.05f);
        Assert.Equal(hp - 277, boss.CurrentHP);
        Host.Run(0.1f);
        Assert.Equal(hp - 554, boss.CurrentHP);
        normal.gameObject.SetActive(false);
        su34.gameObject.SetActive(false);
        hp = boss.CurrentHP;
        // ActiveGun shows the laser for about 1.5 s: on at 1.45 s, off by 1.55 s.
        burst.ActiveGun();
        Host.Run(1.45f);
        Assert.True(burst.GunLaser[0].activeSelf);
        Host.Run(0.1f);
        Assert.False(burst.GunLaser[0].activeSelf);
        // GunFire with 0.6 on and 0.4 off is off at 0.45 s and on at 1.05 s.
        var blink = Make<GunFire>(g => (g.Gun, g.timeOn, g.timeOff) = (Obj("Fire"), 0.6f, 0.4f));
        Host.Run(0.45f);
        Assert.False(blink.Gun.activeSelf);
        Host.Run(0.6f);
        Assert.True(blink.Gun.activeSelf);

        // Host.Set writes the wingman kind before the gun wakes; the XF85 beam does 20 a hit and
        // starts hidden.
        var xf85 = Make<GunWingmanXF85>(g => { Host.Set(g, "wingmanKind", WingmanKind.XF85Goblin); (g.Gun, g.laser) = (Obj("Beam", g), g.gameObject.AddComponent<ReflectiveLaser>()); });
        Assert.Equal((20, false), (xf85.takeDameEnemy, xf85.Gun.activeSelf));
        Host.Run(0.55f);
        Assert.Equal((true, hp - 5 * 20), (xf85.Gun.activeSelf, boss.CurrentHP)); // 20 a hit, 7 frames apart
    }

    /// <summary>The escort of a protect level: its wander (RandomMove) at x 2 carrying the plane
    /// with its hurt box, label and bar, and a rocket sensor around it.</summary>
    static ProtectHitDame Escort()
    {
        Play();
        // A level manager, so that ending the level and its state can be checked.
        new GameObject("LevelManager").AddComponent<LevelManager>();
        // The wander sits at (2, 0) and is not moving yet, and the escort and its sensor are made
        // as its children.
        var move = Make<RandomMove>(m => (m.transform.position, m.isMove) = (new Vector3(2f, 0f), false));
        var escort = Make<ProtectHitDame>(p =>
        {
            (p.move, p.ProgessHp, p.airPort, p.explosionPrefab) = (move, Obj("Bar", p), Obj("AirPort", null, false), Obj("Blast", null, false));
            p.txtProgessHp = Obj("Label", p).AddComponent<TMPro.TextMeshPro>();
            p.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
        }, move);
        // The sensor's circle of 1.5 surrounds the escort's hurt circle of 0.3 at the same point.
        Make<ProtectEvade>(e => { e.move = move; e.gameObject.AddComponent<CircleCollider2D>().radius = 1.5f; }, move);
        return escort;
    }

    [Fact]
    public void EscortLosesHpToHitsEndsTheLevelAtZeroFliesToTheAirportOnVictoryAndSidestepsRockets()
    {
        var escort = Escort();
        // The escort starts at 100.
        Assert.Equal(100, escort.currentHp);
        (escort.maxHP, escort.currentHp) = (120, 120);
        // A 90 EnemyBullet on the escort: 120 − 90 = 30, shown as 25% and a bar at 0.25 (30 /
        // 120).
        Make<BulletCore>(b => { (b.power, b.transform.position) = (90, new Vector3(2f, 0f)); Box(b.gameObject, "EnemyBullet"); });
        Frames(2);
        Assert.Equal((30, "25%", 0.25f), (escort.currentHp, escort.txtProgessHp.text, escort.ProgessHp.transform.localScale.x));

        // The rocket is 0.5 left and 0.8 up, inside the 1.5 sensor, so the wander heads for x 3.5
        // at speed 0.7 and stops moving at random.
        var rocket = Enemies("Plane", ("Rocket", 1.5f, 0.8f))[0];
        Frames(1);
        Assert.Equal((3.5f, 0.7f, false), (escort.move.wayPoint.x, escort.move.speed, escort.move.isRandom));
        // Once the rocket is out of range the speed falls to 0.25 and random moves resume.
        rocket.transform.position = new Vector3(-3f, 0.8f);
        Frames(2);
        Assert.Equal((0.25f, true), (escort.move.speed, escort.move.isRandom));

        // 7.5 s after victory the escort has risen above y 1 and the wander has shrunk below scale
        // 1.
        LevelManager.Instance.EndLevel(true);
        Host.Run(7.5f);
        Assert.True(escort.transform.position.y > 1f && escort.move.transform.localScale.x < 1f);

        Host.Reset();
        // A fresh escort with 50 HP.
        escort = Escort();
        (escort.maxHP, escort.currentHp) = (50, 50);
        // A 13 BulletFire gives 50 − 13 = 37, or 74%.
        Make<BulletCore>(b => { (b.power, b.transform.position) = (13, new Vector3(2f, 0f)); Box(b.gameObject, "BulletFire"); });
        Frames(2);
        Assert.Equal((37, "74%"), (escort.currentHp, escort.txtProgessHp.text));
        Host.Run(0.5f);
        var crashers = Enemies("Plane", ("Plane", 2f, 0f), ("Plane", -2f, 3f));
        Assert.Equal(27, escort.currentHp); // a plane's crash deals 10; one that kills on crash takes all
        Host.Run(0.5f);
        ((EnemyBehavior)crashers[1]).powerEnemyEditor.crashingType = CrashingType.PlayerDie;
        crashers[1].transform.position = new Vector3(2f, 0f);
        Frames(2);
        Assert.Equal(0, escort.currentHp);

        Host.Reset();
        escort = Escort();
        // An EnemyOneHit object on the escort takes all its HP, hides the wander and sets the
        // level to Defeat.
        Box(Obj("Bomb"), "EnemyOneHit").transform.position = new Vector3(2f, 0f);
        Frames(2);
        Assert.Equal((0, false, LevelState.Defeat), (escort.currentHp, escort.move.gameObject.activeSelf, LevelManager.Instance.State));

        // Hidden and shown again while a hit blocks the next ones, it takes hits again.
        Host.Reset();
        escort = Escort();
        var shot = Make<BulletCore>(b => { (b.power, b.transform.position) = (10, new Vector3(2f, 0f)); Box(b.gameObject, "BulletFire"); });
        Frames(3);
        shot.gameObject.SetActive(false);
        escort.gameObject.SetActive(false);
        escort.gameObject.SetActive(true);
        Host.Run(0.5f);
        shot.gameObject.SetActive(true);
        Frames(2);
        Assert.Equal(90, escort.currentHp);
    }

    [Fact]
    public void ChainLightningStrikesTheFirstAliveEnemiesOnScreenOnePerTrackerWithTheRank3Damage()
    {
        Play("Level_1");
        var guns = Aircraft();
        guns.gameObject.SetActive(true);
        var chain = Make<LingtningControl>(l =>
        {
            l.playerShotManager = guns;
            // Three trackers, each with its own lightning script whose TriggerCount is read below.
            l.trackerLights = Enumerable.Range(0, 3).Select(i => Obj("Tracker", l).AddComponent<DigitalRuby.ThunderAndLightning.LightningBoltTransformTrackerScript>()).ToArray();
            foreach (var tracker in l.trackerLights) tracker.LightningScript = tracker.gameObject.AddComponent<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScriptBase>();
        });
        var enemies = Enemies("Plane", ("Plane", 0f, 2f), ("Rocket", 1f, 2f), ("Plane", 0f, -2f), ("Plane", -1f, 1f), ("Plane", 1f, 1f));
        // High HP, so no strike kills.
        enemies.ForEach(e => e.CurrentHP = 100000);
        // The first shot comes while all enemies are in view.
        chain.Shot();

        // 3 trackers and 5 enemies: only the first three, and of those the rocket is spared, then the one gone off screen.
        enemies[0].transform.position = new Vector3(0f, 9f);
        chain.Shot();
        // Each strike deals the aircraft's rank 3 damage.
        long hit = 100000 - guns.dameRank3;
        Assert.True(guns.dameRank3 > 0);
        // The first shot hits enemies 0 and 2. The second reaches only enemy 2, since enemy 0 is
        // now at y 9 above the view, so enemy 2 loses dameRank3 twice. The rocket's tracker fires
        // neither time, and enemies 3 and 4 lie beyond the three trackers.
        Assert.Equal(new long[] { hit, 100000, hit - guns.dameRank3, 100000, 100000 }, enemies.Select(e => e.CurrentHP));
        Assert.Equal(new[] { 1, 0, 2 }, chain.trackerLights.Select(t => t.LightningScript.TriggerCount));
        Assert.Equal((enemies[0].transform, enemies[2].transform), (chain.trackerLights[0].EndTarget, chain.trackerLights[2].EndTarget));
    }
}
