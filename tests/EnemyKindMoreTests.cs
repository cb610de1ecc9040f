// More enemy kinds, in the style and with the helpers of tests/EnemyKindTests.cs.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using Xunit;
using static EnemyBehavior;

public partial class EnemyKindTests
{
    [Fact]
    public void InvisibleMainGunShowsHidesGrowsFiresEvery4SecondsAndLeavesAWreck()
    {
        PlayScene();
        // Every check below is made on the spawned copy, not on the prefab.
        var prefab = Prefab<InvisibleMain>(gun: true);
        (prefab.anim, prefab.animGun, prefab.MainDie, prefab.sortingLayer) = (Child<Animator>(prefab, "Body"), Child<Animator>(prefab, "Gun anim"), Item("Wreck"), prefab.gameObject.AddComponent<SortingLayer>());
        (prefab.avartar, prefab.Xoay, prefab.Gun) = (Child<SpriteRenderer>(prefab, "Avatar"), Child<SpriteRenderer>(prefab, "Xoay"), Child<SpriteRenderer>(prefab, "Gun"));
        (prefab.sortingLayer.SortingLayerAbove, prefab.sortingLayer.SortingLayerBelow) = (10, 1);
        // The "started" unit runs MainGrowUp at spawn.
        var main = Spawn(prefab, new Vector2(0f, 3f), On("started", "MainGrowUp"));
        (bool, int, int, int, int) Look() => (main.boxEnemy.activeSelf, main.avartar.sortingOrder, main.Xoay.sortingOrder, main.Gun.sortingOrder, Shots(main.ubhShotCtrl));
        main.Hide();
        // Hidden: the body gets the "Main" trigger and the box is off. The three sprites use the
        // below layer 1 plus 0, 1 and 2, and no shot has been fired.
        Assert.Equal(("Main", (false, 1, 2, 3, 0)), (main.anim.lastTrigger, Look()));
        main.Show();
        main.GunGrowUp();
        Host.Run(1.1f);
        // Grown and shown: the sprites move to the above layer, 10 plus 0, 1 and 2, the box is on
        // and one shot has been fired.
        Assert.Equal(("ShootGunMain", (true, 10, 11, 12, 1)), (main.animGun.playedState, Look()));   // "NhoLen", then 1 s later
        main.Hide();
        main.Shoot();
        Host.Run(0.2f);
        main.Hide();                                                            // stops the gun; the next shot keeps its 4 s
        main.Shoot();
        Host.Run(3.6f);
        // At 4.9 s the count is 2 shots, and the next shot has not yet come.
        Assert.Equal(2, Shots(main.ubhShotCtrl));
        Host.Run(0.4f);
        main.Show();
        Shoot(main, 100);
        // The third shot comes in the last 0.4 s, before the kill, and the wreck is spawned in the
        // enemy pool at the checked position.
        Assert.Equal((3, EnemyState.Stop, new Vector3(0.64f, 3f)), (Shots(main.ubhShotCtrl), main.State, Spawned("EnemyPool", main.MainDie).Single().position));
    }

    [Fact]
    public void MiniBossGunsStartAndStopAndItsWreckExplodesAfter12Seconds()
    {
        PlayScene();
        var prefab = Prefab<MiniBoss>();
        // Range(2, 5) gives guns 2 to 6, one for each of the five fields set on the next line.
        var guns = Enumerable.Range(2, 5).Select(i => Gun(prefab, "Gun " + i, 0.25f)).ToArray();
        (prefab.ubhShotCtrl2, prefab.ubhShotCtrl3, prefab.ubhShotCtrl4, prefab.ubhShotCtrl5, prefab.ubhShotCtrl6) = (guns[0], guns[1], guns[2], guns[3], guns[4]);
        var wreck = Item("Mini boss wreck").AddComponent<MiniBossDie>();
        (wreck.Explose, wreck.anim, prefab.DeadMiniBoss, prefab.animGroup) = (Item("Explose"), wreck.gameObject.AddComponent<Animation>(), wreck.gameObject, Children<Animator>(prefab, "Anim 1", "Anim 2"));
        // Each gun starts at spawn and has a stop unit for 0.6 s, so each one fires at 0, 0.25 and
        // 0.5 s.
        var units = Enumerable.Range(2, 5).SelectMany(i => new object[] { On("started", "ShotBulletGun" + i), After(0.6f, "StopBulletGun" + i) });
        var boss = Spawn(prefab, new Vector2(0f, 3f), units.Append(On("started", "SetAnimGunBrownbat", 2, "Open")).ToArray());
        Host.Run(1.5f);                                                         // fired at 0, 0.25 and 0.5 s
        Assert.Equal("3 3 3 3 3", string.Join(" ", new[] { boss.ubhShotCtrl2, boss.ubhShotCtrl3, boss.ubhShotCtrl4, boss.ubhShotCtrl5, boss.ubhShotCtrl6 }.Select(Shots)));
        // Index 2 plays "Open" on the second of the two animators and leaves the first untouched.
        Assert.Equal((null, "Open"), (boss.animGroup[0].playedState, boss.animGroup[1].playedState));
        Shoot(boss, 100);
        var dead = Spawned("EnemyPool", prefab.DeadMiniBoss).Single();
        // The wreck appears at the checked position with its Animation playing, and the boss kill
        // is counted.
        Assert.Equal((EnemyState.Stop, new Vector3(0.64f, 3f), true, 1), (boss.State, dead.position, dead.GetComponent<Animation>().isPlaying, GameStatistic.Instance.enemyBossKilledNumber));
        Host.Run(1.1f);
        Assert.Empty(Spawned("ExplosionPool", wreck.Explose));
        Host.Run(0.2f);
        // The explosion appears between 1.1 and 1.3 s after the kill, at the wreck's position, and
        // the wreck goes back to its pool.
        Assert.Equal((new Vector3(0.64f, 3f), false), (Spawned("ExplosionPool", wreck.Explose).Single().position, PoolManager.Pools["EnemyPool"].IsSpawned(dead)));
    }

    [Fact]
    public void TankRollsOrIdlesTurnsFiresBurnsAndDiesWithDrops()
    {
        PlayScene();
        // Four easy levels are marked complete first; the drop counts below are checked with that
        // progress.
        for (int i = 0; i < 4; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        var prefab = Prefab<Tank>(gun: true);
        (prefab.anim, prefab.BurnObject, prefab.money, prefab.Ring) = (Child<Animator>(prefab, "Wheels"), Item("Tank burn"), new[] { Item("Coin") }, Item("Ring"));
        var tank = Spawn(prefab, new Vector2(0f, 3f), On("started", "SetAnimationWheel"), On("started", "SetAngleGun", 30), On("started", "ShotBullet"),
            On("started", "GoToPointFull", new Vector3(1f, 3f), 1f, 0.5f, Ease.Linear, false, EventNewGroup.None, EventNewGroup.None));
        Host.Run(0.3f);
        // At 0.3 s the tank is still in its 0.5 s wait before moving, so the wheels are idle. It
        // has fired once and its gun is turned 30°.
        Assert.Equal(("TankIdle", 1, 30f), (tank.anim.playedState, Shots(tank.ubhShotCtrl), Mathf.Round(tank.transform.rotation.eulerAngles.z)));
        Host.Run(0.5f);
        // At 0.8 s the move is under way and the wheels run.
        Assert.Equal("Run", tank.anim.playedState);
        Host.Run(1f);
        tank.PlaySoundShootPhaoCaoXa();
        // At 1.8 s the move has ended at (1, 3), so the wheels are idle again.
        Assert.Equal(("TankIdle", "Sfx_PhaoCaoXa"), (tank.anim.playedState, Played()));
        Shoot(tank, 100);
        Assert.Equal((EnemyState.Stop, new Vector3(1f, 3f)), (tank.State, Spawned("ExplosionPool", tank.BurnObject).Single().position));
        // The kill drops two coins from the one coin prefab and one ring, and counts one tank
        // kill.
        Assert.Equal((2, 1, 1), (Spawned("ItemPool", tank.money[0]).Count, Spawned("ItemPool", tank.Ring).Count, GameStatistic.Instance.enemyTankKilledNumber));
    }

    [Fact]
    public void CrossLaserAlternatesItsGunsAndGrowsItsBox()
    {
        PlayScene();
        var prefab = Prefab<EnemyLaserX>();
        (prefab.anim, prefab.GunCong, prefab.GunX) = (Child<Animator>(prefab, "Body"), Children(prefab, "Cong 1", "Cong 2"), Children(prefab, "X 1", "X 2"));
        var laser = Spawn(prefab, new Vector2(0f, 3f), On("started", "ShootLaserX"), On("started", "LaserXGrowUp"));
        // While growing, the box is off and untagged, so player bullets cannot hit it.
        Assert.Equal(("GrowUp", false, "Default"), (laser.anim.playedState, laser.boxEnemy.activeSelf, laser.boxEnemy.tag));
        Host.Run(1.1f);
        Assert.Equal((true, "Enemy"), (laser.boxEnemy.activeSelf, laser.boxEnemy.tag));
        var seen = new List<string>();
        float now = 1.1f;
        // The samples are taken just before and just after each switch. In each string the first
        // two digits are the "Cong" guns and the last two the "X" guns, 1 meaning active.
        foreach (float t in new[] { 3.4f, 3.6f, 4.4f, 4.6f, 7.9f, 8.1f, 9.4f, 9.6f }) { Host.Run(t - now); now = t; seen.Add(Active(laser.GunCong.Concat(laser.GunX).ToArray())); }
        Assert.Equal("1100 0000 0000 0011 0011 0000 0000 1100", string.Join(" ", seen));   // off 3.5 to 4.5, then 1.5 s from 8
    }

    [Fact]
    public void MineWarnsAndDetonatesWhenThePlayerEntersAndAShieldStopsPlayerBullets()
    {
        PlayScene();
        var prefab = Prefab<StatusEnemy>();
        var check = Child<CircleCollider2D>(prefab, "Check");
        (check.isTrigger, check.radius) = (true, 1f);
        var circle = check.gameObject.AddComponent<EnemyCircleCheck>();
        (circle.enemyEx, circle.check, circle.box, circle.warning, circle.avatar) = (prefab, check, prefab.boxEnemy, Child(prefab, "Warning"), Child(prefab, "Avatar"));
        var mine = Spawn(prefab, new Vector2(0f, 3f));
        // The spawned copy has its own circle check, so the prefab's one is replaced.
        circle = mine.GetComponentInChildren<EnemyCircleCheck>();
        (bool, string, EnemyState) Look() => (circle.check.enabled, Active(mine.boxEnemy, circle.warning, circle.avatar), mine.State);
        // Before the player comes near, the trigger check is on and only the avatar shows.
        Assert.Equal((true, "001", EnemyState.Started), Look());
        var player = new GameObject("Player") { tag = "Player" };
        (player.AddComponent<BoxCollider2D>().isTrigger, player.transform.position) = (true, new Vector3(0f, 1.5f));
        Frames(2);
        // The player's collider overlaps the check, which turns itself off and shows the warning.
        Assert.Equal((false, "010", EnemyState.Started), Look());
        Host.Run(0.5f);
        // After 0.5 s only the box shows.
        Assert.Equal((false, "100", EnemyState.Started), Look());
        Host.Run(0.1f);
        // By 0.6 s the mine is stopped, with box, warning and avatar all off.
        Assert.Equal((false, "000", EnemyState.Stop), Look());                // StatusEnemy hides its box as it goes
        var shield = new GameObject("Shield");
        shield.AddComponent<BoxCollider2D>().isTrigger = true;
        shield.AddComponent<EnemyShield>();
        var bullet = new GameObject("Bullet") { tag = "PlayerBullet" };
        (bullet.AddComponent<BoxCollider2D>().isTrigger, bullet.AddComponent<BulletCore>().power) = (true, 10);
        Frames(2);
        // Overlapping a shield is enough to switch off a player bullet.
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void SnakeSpawnsItsSegmentsAndEachFollowsTheOneBeforeWithinItsAngle()
    {
        PlayScene();
        var segment = Item("Segment").AddComponent<SnakeBody>();
        (segment.transform.position, segment.transform.localScale) = (new Vector3(0f, -3f), new Vector3(1f, 0.5f, 1f));
        (segment.speed, segment.m_angle_max) = (50f, new Vector2(0f, 90f));    // 50 × 0.02: the whole turn at once
        var snake = Item("Snake").AddComponent<SnakeParent>();
        (snake.bodyPrefab, snake.countBody, snake.snakeBody) = (segment.gameObject, 3, new List<SnakeBody>());
        snake.gameObject.SetActive(true);
        Frames(1);
        // The three segments are spawned 0.5 apart, going down from the snake at y 0.
        Assert.Equal(new[] { -0.5f, -1f, -1.5f }, snake.snakeBody.Select(x => x.transform.position.y));
        snake.transform.position = new Vector3(-1f, 0f);
        Frames(1);
        var chain = new[] { snake.transform }.Concat(snake.snakeBody.Select(x => x.transform)).ToArray();
        // After the head moves, each segment stays exactly 0.5 from the one before it.
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(0.5f, Vector3.Distance(chain[i].position, chain[i - 1].position), 4));
        // A turn to 63.4° lies inside the limit, so it is applied.
        Assert.Equal(63.4f, Mathf.Round(chain[1].rotation.eulerAngles.z * 10f) / 10f);   // the head up-left: inside 0 to 90
        snake.transform.position = new Vector3(3f, 0f);
        Frames(1);
        // The new direction falls outside 0 to 90, so the segment keeps its previous angle.
        Assert.Equal(63.4f, Mathf.Round(chain[1].rotation.eulerAngles.z * 10f) / 10f);   // to its right (about 274): kept
        snake.gameObject.SetActive(false);
        // Deactivating the snake empties its list and hides every segment.
        Assert.Equal((0, "000"), (snake.snakeBody.Count, Active(chain.Skip(1).Select(x => x.gameObject).ToArray())));
    }
}
