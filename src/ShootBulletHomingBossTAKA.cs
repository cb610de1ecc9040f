/*
 * Fires the homing pattern, then 1.5 s later asks the TAKA boss to run its free turn named Rocket.
 */
using UnityEngine;
using UbhDemo;
using SkyGameKit;

public class ShootBulletHomingBossTAKA : MonoBehaviour
{
    public UbhShotCtrl ubhShotCtrl;
    public BossTAKA bosTAKA;
    private string TurnRocket = "Rocket";

    public void Shoot()
    {
        ubhShotCtrl.StartShotRoutine(0);
        this.Delay(1.5f, () => {
            bosTAKA.CallFreeTurn(TurnRocket);
        });
    }
}
