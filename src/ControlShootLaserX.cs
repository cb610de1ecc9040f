/*
 * On every enable it shows the warning, then after timeDelay seconds hides it, turns on the laser
 * gun and plays the laser sound. Disabling hides both objects again.
 */
using UnityEngine;
using SkyGameKit;
using DarkTonic.MasterAudio;
public class ControlShootLaserX : MonoBehaviour
{
    public GameObject warning;
    public GameObject gunShoot;
    public float timeDelay =1.5f;
    private void OnEnable()
    {
        warning.SetActive(true);
        this.Delay(timeDelay, () => {
            warning.SetActive(false);
            gunShoot.SetActive(true);
            MasterAudio.PlaySound("Sfx_LaserEnemy");
        });
    }
    private void OnDisable()
    {
        warning.SetActive(false);
        gunShoot.SetActive(false);
    }
}
