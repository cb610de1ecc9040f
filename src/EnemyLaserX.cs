/*
 * Runs a laser enemy that alternates two gun sets in a fixed cycle. OnEnable hides the hit box and
 * tags it Default, and LaserXGrowUp tags it Enemy after the 1 s grow animation. ShootLaserX starts
 * one cycle at once, and the Wait coroutine repeats it every 9.5 s while shootLooping stays true.
 */
using UnityEngine;
using System.Collections;
using SkyGameKit;

public class EnemyLaserX : EnemyEx  
{
    public GameObject[] GunX;
    public GameObject[] GunCong;
    int numberGunCong;
    int numberGunX;
    bool shootLooping = true;

    void OnEnable()
    {
        // Both arrays are indexed up to GunCong's length, so GunX needs at least that many
        // entries.
        numberGunCong = GunCong.Length;
        numberGunX = GunX.Length;
        shootLooping = true;
        boxEnemy.tag = "Default";
        boxEnemy.SetActive(false);
    }

    void OnDisable()
    {
        shootLooping = false;
    }
	[EnemyAction]
    public void ShootLaserX()
    {   
      ControlShoot();   
      StartCoroutine(Wait());
    }
	[EnemyAction]
	public void LaserXGrowUp()
	{
		anim.Play("GrowUp");
		this.Delay(1f,() => 
		{
			boxEnemy.SetActive(true);
            boxEnemy.tag = "Enemy";
		});
	}
    IEnumerator Wait()
    {
        while(shootLooping)
        {
        yield return new WaitForSeconds(9.5f);
        ControlShoot();
        }
    }

    /// <summary>
    /// One cycle: GunCong fires for 3.5 s, all guns stop for 1 s, and GunX fires for 3.5 s. That is
    /// 8 s in total, which fits inside the 9.5 s loop.
    /// </summary>
    void ControlShoot()
    {
        ShootGunCong();
        this.Delay(3.5f,() => 
        {
            StopGun();
            this.Delay(1f,() => 
            {
                ShootGunX();
                this.Delay(3.5f,() => 
                {
                    StopGun();
                });
            });
        });
    }

    void ShootGunX()
    {
        for (int i = 0; i < numberGunCong; i++)
        {
            GunX[i].SetActive(true);
            GunCong[i].SetActive(false);
        }
    }

    void ShootGunCong()
    {
        for (int i = 0; i < numberGunCong; i++)
        {
            GunX[i].SetActive(false);
            GunCong[i].SetActive(true);
        }
    }

    void StopGun()
    {
        for (int i = 0; i < numberGunCong; i++)
        {
            GunX[i].SetActive(false);
            GunCong[i].SetActive(false);
        }
    }
}
