/*
 * Fires the TAKA mid gun in timed cycles. ShootControl finds a target after 1.5 s and starts a
 * loop that runs ShootTarget every 4 s. Each ShootTarget clears the lock and starts firing; after
 * timeStopToShot seconds it finds a target again and stops firing.
 */
using System.Collections;
using UnityEngine;
using UbhDemo;
using SkyGameKit;

public class ShootBulletMidTAKA : MonoBehaviour
{
    public LockOnTarget lockOnTarget;
    public UbhShotCtrl ubhShotCtrl;
    public float timeStopToShot = 1.5f;
    private void OnDisable()
    {
        StopCoroutine(Wait());
    }
    void ShootTarget()
    {
        lockOnTarget.m_targetTransform = null;
        ubhShotCtrl.StartShotRoutine(0);
        this.Delay(timeStopToShot, () => {
            lockOnTarget.FindTarget();
            ubhShotCtrl.StopShotRoutine();
        });
    }
    public void ShootControl()
    {
        this.Delay(1.5f, () => {
            lockOnTarget.FindTarget();
            StartCoroutine(Wait());
        });

    }
    public IEnumerator Wait()
    {
        while (true)
        {
            yield return new WaitForSeconds(4f);
            ShootTarget();
        }
    }
    public void DelayStopShoot(GameObject gun)
    {
        // Hides whichever gun is passed in 1 s after the call.
        this.Delay(1f, () => {
            gun.SetActive(false);
        } );

    }
}
