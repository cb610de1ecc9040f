/*
 * After the base restart, this enemy opens its middle door animation delayStartOpenFirst seconds
 * later. On a player kill it spawns the Burn effect from ExplosionPool at its position after the
 * base death.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;
using SkyGameKit;
using PathologicalGames;

public class EnemyHiddenGun4 : EnemyEx
{
    [EnemyField]
    public float delayStartOpenFirst;

    public override void Restart()
    {
        base.Restart();
        this.Delay(delayStartOpenFirst, () =>
        {
            spineDoorMiddle.AnimationName = "open";
        });
    }

    public Spine.Unity.SkeletonAnimation spineDoorMiddle;

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        base.Die(type);

        if (type.Equals(EnemyKilledBy.Player) && Burn != null)
        {
            var burnEffect = PoolManager.Pools["ExplosionPool"].Spawn(Burn);
            burnEffect.position = this.gameObject.transform.position;
        }
    }
}
