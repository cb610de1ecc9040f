/*
 * Exposes enemy actions that start or stop numbered bullet emitters and play animations on
 * numbered animators of a helicopter enemy.
 */
using SkyGameKit;
using UnityEngine;
using UnityEngine.UI;

public class ChildHeliSpectre : EnemyEx
{
    public UbhShotCtrl[] ubh_ShotCtrl;
    public Animator[] animCanh;

    [EnemyAction]
    public void ShotBulletbyId(int IdGun, float timeDelay)
    {
        if (ubh_ShotCtrl.Length > 0) 
        {
            this.Delay(timeDelay, () =>
            {
                // Gun ids are 1-based, so id 1 maps to ubh_ShotCtrl[0], and the start waits
                // timeDelay seconds.
                ubh_ShotCtrl[IdGun - 1].StartShotRoutine();
            });           
        }
    }

    [EnemyAction]
    public void StopBulletbyId(int IdGun)
    {
        if (ubh_ShotCtrl.Length > 0)
        {
            ubh_ShotCtrl[IdGun - 1].StopShotRoutine();
        }
    }

    [EnemyAction]
    public void PlayAnimationCanh(int id, string NameAnimation)
    {
        animCanh[id - 1].Play(NameAnimation);
    }
}
