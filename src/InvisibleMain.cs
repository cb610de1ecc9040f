/*
 * Controls an enemy that moves between a visible layer and a hidden layer and shoots in two ways.
 * Show and Hide switch the hit box and the sorting orders. Shoot turns on repeated fire in Update,
 * and Hide turns it off. GunGrowUp fires a single volley only when repeated fire is off. Die also
 * spawns MainDie from the EnemyPool.
 */
using UnityEngine;
using SkyGameKit;
using PathologicalGames;

public class InvisibleMain : EnemyEx
{    
    public GameObject MainDie;
    public SpriteRenderer avartar;
    public SpriteRenderer Gun;
    public SpriteRenderer Xoay;
    public Animator animGun;
    public SortingLayer sortingLayer;    
    const string GUNSHOOT = "ShootGunMain";
    const string GUNGROWUP = "NhoLen";
    bool checkshoot;    
    float TimeDelayMain; 
    public float TimeCurrentMain = 4;

    [EnemyAction]
    public void MainGrowUp()
    {
        anim.SetTrigger("Main");        
    }
    
    public void Show()
    {
        boxEnemy.SetActive(true);
        // The offsets keep the stacking fixed: if SortingLayerAbove is 10, the avatar draws at 10,
        // Xoay at 11 and the gun at 12.
        avartar.sortingOrder = sortingLayer.SortingLayerAbove;
        Xoay.sortingOrder = sortingLayer.SortingLayerAbove + 1;
        Gun.sortingOrder = sortingLayer.SortingLayerAbove + 2;
    }

    public void Hide()
    {
        checkshoot = false;
        ubhShotCtrl.StopShotRoutine();      
        boxEnemy.SetActive(false);
        avartar.sortingOrder = sortingLayer.SortingLayerBelow;
        Xoay.sortingOrder = sortingLayer.SortingLayerBelow + 1;
        Gun.sortingOrder = sortingLayer.SortingLayerBelow + 2;
    }

    public void Shoot()
    {
        checkshoot = true;
    }

    public void GunGrowUp()
    {
        animGun.Play(GUNGROWUP);
        this.Delay(1,() => {
            // The check runs after the 1 s grow animation, so a Shoot call made during that second
            // cancels the single volley.
            if (!checkshoot)
            {
                animGun.Play(GUNSHOOT);
                ShotBullet();
            }
        });
    }
    void Update()
    {
        if (checkshoot && Time.time > TimeDelayMain)
        {
            // TimeDelayMain starts at 0, so the first volley fires on the first frame after Shoot.
            // For example, a volley scheduled at 10 s with TimeCurrentMain 4 goes out at 10.1 s,
            // and the next one at about 14.1 s.
            TimeDelayMain = Time.time + TimeCurrentMain;
            this.Delay(0.1f,() => 
            {
                // Rechecked because Hide may have run during the 0.1 s delay.
                if (checkshoot)
                {
                    ShotBullet();
                }
            });
        }
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        base.Die(type);
        if (MainDie != null)
        {
            // The wreck is offset 0.64 units to the right of this enemy's position.
            PoolManager.Pools["EnemyPool"].Spawn(MainDie, transform.position + new Vector3(0.64f, 0f, 0f), Quaternion.identity);
        }
    }
}
