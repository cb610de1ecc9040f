/*
 * Starts every listed UbhShotCtrl delayShot seconds after the object is enabled, and stops them
 * all when it is disabled.
 */
using UnityEngine;
using SkyGameKit;

public class BulletHellGroup : MonoBehaviour
{
    public float delayShot;
    public UbhShotCtrl[] ubhShotCtrls;

    void OnEnable()
    {
        this.Delay(delayShot, () =>
        {
            for (int i = 0; i < ubhShotCtrls.Length; i++)
            {
                ubhShotCtrls[i].StartShotRoutine();
            }
        });
    }

    void OnDisable()
    {
        for (int i = 0; i < ubhShotCtrls.Length; i++)
        {
            ubhShotCtrls[i].StopShotRoutine();
        }
    }
}
