/*
 * Switches a set of laser gun objects on together and turns them off again after timeOffGun
 * seconds; enabling the component always starts them off.
 */
using SkyGameKit;
using UnityEngine;

public class ActiveGunLaser : MonoBehaviour
{
    public GameObject[] GunLaser;
    public float timeOffGun = 1.5f;

    private void OnEnable()
    {
        for (int i = 0; i < GunLaser.Length; i++)
        {
            GunLaser[i].SetActive(false);
        }
    }

    public void ActiveGun() 
    {
        for (int i = 0; i < GunLaser.Length; i++)
        {
            GunLaser[i].SetActive(true);
        }

        // The delayed switch-off is scheduled only while the object is active; otherwise the guns
        // stay on.
        if (gameObject.activeInHierarchy)
        {
            this.Delay(timeOffGun, () =>
            {
                for (int i = 0; i < GunLaser.Length; i++)
                {
                    GunLaser[i].SetActive(false);
                }
            });
        }
    }
}
