/*
 * Lets level scripts start and stop bullet patterns on numbered guns and cycle a laser. Gun ids
 * are 1-based, so IdGun 1 drives ubh_ShotCtrl[0]. While the ship is active, the laser loops on for
 * 2.5 s and off for 2 s.
 */
using System.Collections;
using UnityEngine;
using UbhDemo;
using SkyGameKit;
public class BossShip : EnemyParent
{
    public UbhShotCtrl[] ubh_ShotCtrl;
    public GameObject gunLaser;
    [EnemyAction]
    public void ShotBulletbyId( int IdGun , float timeDelay)
    {
        if (ubh_ShotCtrl.Length > 0)
        {
            this.Delay(timeDelay, () =>
            {
                // IdGun must lie from 1 to ubh_ShotCtrl.Length, because it is shifted down by one
                // to index the array.
                ubh_ShotCtrl[IdGun - 1].StartShotRoutine(0);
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
    public void ShootLaser()
    {
        StartCoroutine(WaitShootLaser());
    }
    IEnumerator WaitShootLaser()
    {
        while (gameObject.activeInHierarchy)
        {
            gunLaser.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            gunLaser.SetActive(false);
            yield return new WaitForSeconds(2f);
        }
    }
}
