/*
 * Checks aiming components, turrets and the scrolling background in scenes set up with Play, Obj
 * and Make and stepped with Frames and Host.Run. Angles are compared as whole degrees of the z
 * Euler angle. Moving things are checked at positions worked out from a known speed over a known
 * number of seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerTests;

/// <summary>The player's side, continued: aiming helpers and the scrolling background.</summary>
public class AimBackgroundTests : GameTest
{
    /// <summary>
    /// Unity reports eulerAngles.z in 0 to 360, so -90 reads as 270; rounding drops the float error
    /// left by quaternion math.
    /// </summary>
    static float Z(Transform t) => Mathf.Round(t.eulerAngles.z);

    [Fact]
    public void GunsAndTurretsTurnTowardTheirTargetsInsideTheirArcs()
    {
        Play();
        var player = Obj("Player");
        (player.tag, player.transform.position) = ("Player", new Vector3(3f, 0f));
        var enemy = Obj("Enemy");
        (enemy.tag, enemy.transform.position) = ("Enemy", Quaternion.Euler(0f, 0f, 350f) * Vector3.up * 3f);
        var finder = Make<FindEnemy>(f => f.gun = Obj("Gun", f));
        var aim = Make<LookAtEnemyToAngle>(a => (a.m_ubhShotCtrl, a.m_angle_max, a.isLookAtOnEnable, a.speed) = (Obj("Shot", a).transform, new Vector2(270f, 360f), true, 10f));
        var turret = Make<LockOnTarget>(t => (t.m_ubhShotCtrl, t.speed) = (Obj("Shot", t).transform, 10f));
        turret.gameObject.AddComponent<LockOn>().lockOnTarget = turret;
        var sprite = turret.gameObject.AddComponent<EightDirectionSprite>();
        (sprite.LockOnTarget, sprite.animatorController) = (turret, turret.gameObject.AddComponent<Animator>());
        var looker = Make<LookAtPlayer>(l => l.speed = 10f);
        var axis = Make<LookAtAxisY>(l => (l.targetRotate, l.speed) = (Obj("Body", l).transform, 10f));
        Frames(1);
        // After one frame, with no time run, the gun is still hidden.
        Assert.False(finder.gun.activeSelf);
        // The spinner is made after that frame, so the 1 s run below is its whole turn.
        var spin = Make<Rotate>(r => r.speed = 90f);

        // 350 lies in the gun's arc (above 315) and in the aim's window 270..360; the player to the right is at 270.
        Host.Run(1f);
        Assert.Equal((true, 350f, 350f), (finder.gun.activeSelf, Z(finder.gun.transform), Z(aim.m_ubhShotCtrl)));
        // Turret and sprite direction both read 270, toward the player; the spinner at 90 a second
        // reads 270 after 1 s, a quarter turn in the negative direction.
        Assert.Equal((270f, 270f, 90f, 0f, 270f), (Z(turret.m_ubhShotCtrl), sprite.animatorController.GetFloat("AtlasDirection"), Z(looker.transform), Z(axis.targetRotate), Z(spin.transform)));

        // 180 hides the gun and is outside the aim's window, which keeps its last angle.
        axis.FindTarget();
        // DeActiveRotate turns the spinner's component off, which the enabled check below reads.
        spin.DeActiveRotate();
        enemy.transform.position = new Vector3(0f, -3f);
        Host.Run(1f);
        Assert.Equal((false, 350f, 90f, false), (finder.gun.activeSelf, Z(aim.m_ubhShotCtrl), Z(axis.targetRotate), spin.enabled));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ATurretWithNoTargetAndNoTagLookupWaitsAndAnOffTurretIgnoresThePlayersDeath()
    {
        var ui = Play();
        Obj("Player").tag = "Player";
        // No tag lookup and no target set, so this turret has nothing to aim at.
        var aimless = Make<LockOnTarget>(t => t.m_setTargetFromTag = false);
        aimless.gameObject.AddComponent<LockOn>().lockOnTarget = aimless;
        var turret = Make<LockOnTarget>();
        Frames(2);
        // Disabling and enabling, then deactivating, take the turret through its disable and
        // enable paths before the player dies while it is off.
        turret.enabled = false;
        turret.enabled = true;
        turret.gameObject.SetActive(false);
        ui.OnPlayerDie();
        // Neither turret holds a target afterwards.
        Assert.Equal((null, null), (aimless.m_targetTransform, turret.m_targetTransform));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DecorationSpeedScrollsParallaxSwapsBackgroundsOnTimerAndMovesCloudsTilesAndTrails()
    {
        Play();
        FreeParallax Layer()
        {
            // Each layer gets one element of two sprite pieces.
            var layer = Obj("Layer").AddComponent<FreeParallax>();
            layer.Elements.Add(new FreeParallaxElement { GameObjects = { new GameObject("Piece", typeof(SpriteRenderer)), new GameObject("Piece", typeof(SpriteRenderer)) } });
            return layer;
        }
        // Two timed pairs, of 10 s and 20 s, each a root layer and the layer that follows it.
        var pairs = new[] { 10f, 20f }.Select(d => new DecorationManager.ParallaxDynamic { parallaxRoot = Layer(), parallaxNext = Layer(), duration = d }).ToArray();
        var deco = Make<DecorationManager>(d => (d.speed, d.parallaxDynamics, d.freeParallaxIdles, d.autoNextParallaxDynamic) = (2f, pairs, new[] { Layer() }, true));
        // Host.Set fills the trail's private positions list with two points, at 0 and 1 on y.
        var trail = Make<TrailFollowBG>(t => Host.Set(t.trailRender = t.gameObject.AddComponent<TrailRenderer>(), "positions", new List<Vector3> { Vector3.zero, Vector3.up }));
        // The cloud does not move itself; CloudManager moves it while isMoveCloud is true.
        var cloud = Make<Cloud>(c => c.isMoving = false);
        Make<CloudManager>(m => (m.isMoveCloud, m.cloudList) = (true, new List<Cloud> { cloud }));

        // Speed 2: layers at -2, trail points 2 lower a second; the cloud starts at its top 20 and falls 7 a second.
        Host.Run(1f);
        Assert.All(pairs.SelectMany(p => new[] { p.parallaxRoot, p.parallaxNext }).Concat(deco.freeParallaxIdles), l => Assert.Equal(-2f, l.Speed));
        // Each point falls 2 in the second: 0 to -2 and 1 to -1.
        Assert.Equal(new[] { -2f, -1f }, new[] { 0, 1 }.Select(i => (float)Math.Round(trail.trailRender.GetPosition(i).y, 1)));
        // 20 - 7 = 13 after one second.
        Assert.Equal(13f, cloud.transform.position.y, 1);

        // Durations 10 and 20: the first pair at 10 s, the second at 30 s. Below bot -15 the cloud is back at top.
        Host.Run(8.9f);
        // 9.9 s in, short of the first pair's 10.
        Assert.Equal(0, deco.indexParallaxDynamic);
        // At 10.1 s the index is 1: the first pair's root stops looping and the second's loops.
        Host.Run(0.2f);
        Assert.Equal((1, false, true), (deco.indexParallaxDynamic, pairs[0].parallaxRoot.useLoop, pairs[1].parallaxRoot.useLoop));
        // Top to bottom is 20 - (-15) = 35, five seconds at 7 a second, so by 10.1 s the cloud has
        // gone round twice and is just below its top.
        Assert.InRange(cloud.transform.position.y, 19f, 20f);
        // 29.9 s is short of 10 + 20; the next 0.2 s passes it, and the second pair's root stops
        // looping too.
        Host.Run(19.8f);
        Assert.Equal(1, deco.indexParallaxDynamic);
        Host.Run(0.2f);
        Assert.Equal((2, false), (deco.indexParallaxDynamic, pairs[1].parallaxRoot.useLoop));

        // A tile of length 10 at -10.5 jumps to 9.5, then moves by the step.
        var tile = Make<RepeatingBackground>(t => (t.groundVerticalLenght, t.transform.position) = (10f, new Vector3(0f, -10.5f)));
        float Step() { tile.CheckRepeatBG(Vector3.down); return tile.transform.position.y; }
        // The first call moves the tile by two lengths, -10.5 + 2 × 10 = 9.5; the second only
        // steps down by 1.
        Assert.Equal(new[] { 9.5f, 8.5f }, new[] { Step(), Step() });

        var layered = Make<SortingLayer>(s => { s.gameObject.AddComponent<SpriteRenderer>().sortingOrder = 5; s.tagBox = Obj("Box"); });
        // Below and Above set orders 0 and 1 whatever the starting order (5 here) and switch the
        // box's tag between Default and Enemy.
        layered.Below();
        var below = (layered.GetComponent<SpriteRenderer>().sortingOrder, layered.tagBox.tag);
        layered.Above();
        Assert.Equal(((0, "Default"), (1, "Enemy")), (below, (layered.GetComponent<SpriteRenderer>().sortingOrder, layered.tagBox.tag)));
        Assert.Empty(Host.exceptions);
    }
}
