/*
 * Gives a mini-boss enemy extra guns and animators that enemy actions can drive, and swaps in a
 * death effect object when it dies. Each ShotBulletGun and StopBulletGun action starts or stops
 * one numbered shot controller and does nothing when that slot is unassigned. On Die, the base
 * death runs first, then the corpse object is spawned from the enemy pool 0.64 units to the right
 * and the boss kill counter goes up by one.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class MiniBoss : EnemyEx {
    public UbhShotCtrl ubhShotCtrl2, ubhShotCtrl3, ubhShotCtrl4, ubhShotCtrl5, ubhShotCtrl6;
    public GameObject DeadMiniBoss;
    public Animator[] animGroup;

    [EnemyAction]
    public void SetAnimGunBrownbat(int index, string nameAnim) {
        for (int i = 0; i < animGroup.Length; i++) {
            animGroup[index - 1].Play(nameAnim);
        }
    }

    /////////ShotGun
    [EnemyAction]
    public void ShotBulletGun2() {
        if (ubhShotCtrl2 != null) {
            ubhShotCtrl2.StartShotRoutine(0f);
        }
    }

    [EnemyAction]
    public void ShotBulletGun3() {
        if (ubhShotCtrl3 != null) {
            ubhShotCtrl3.StartShotRoutine(0f);
        }
    }

    [EnemyAction]
    public void ShotBulletGun4() {
        if (ubhShotCtrl4 != null) {
            ubhShotCtrl4.StartShotRoutine(0f);
        }
    }

    [EnemyAction]
    public void ShotBulletGun5() {
        if (ubhShotCtrl5 != null) {
            ubhShotCtrl5.StartShotRoutine(0f);
        }
    }

    [EnemyAction]
    public void ShotBulletGun6() {
        if (ubhShotCtrl6 != null) {
            ubhShotCtrl6.StartShotRoutine(0f);
        }
    }

    [EnemyAction]
    public void StopBulletGun2() {
        if (ubhShotCtrl2 != null) {
            ubhShotCtrl2.StopShotRoutine();
        }
    }

    [EnemyAction]
    public void StopBulletGun3() {
        if (ubhShotCtrl3 != null) {
            ubhShotCtrl3.StopShotRoutine();
        }
    }

    [EnemyAction]
    public void StopBulletGun4() {
        if (ubhShotCtrl4 != null) {
            ubhShotCtrl4.StopShotRoutine();
        }
    }

    [EnemyAction]
    public void StopBulletGun5() {
        if (ubhShotCtrl5 != null) {
            ubhShotCtrl5.StopShotRoutine();
        }
    }

    [EnemyAction]
    public void StopBulletGun6() {
        if (ubhShotCtrl6 != null) {
            ubhShotCtrl6.StopShotRoutine();
        }
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player) {
        base.Die(type);
        if (DeadMiniBoss != null) {
            // The corpse is spawned in the same EnemyPool that MiniBossDie later despawns it from.
            PoolManager.Pools["EnemyPool"].Spawn(DeadMiniBoss, transform.position + new Vector3(0.64f , 0f ,0f), Quaternion.identity);
        }

        GameStatistic.Instance.enemyBossKilledNumber++;
    }
}
