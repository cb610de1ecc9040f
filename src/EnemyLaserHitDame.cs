/*
 * Gives a laser part its own hit points and HP bar, and tears the laser down when they run out.
 * OnEnable copies the starting values from enemyBehavior. Each player bullet then lowers the local
 * count through OnHit. ActiveProgessBarHp then either kills the part or rescales the bar.
 */
using UnityEngine;
using SkyGameKit;
using MoreMountains.Tools;

public class EnemyLaserHitDame : EnemyHitDame
{
	public long CurrentHP;
    public long startHp;
    public ChildEnemyMultipleLaser childEnemyLaser;
    public EnemyMultipleLaser parentEnemyLaser;
    public GameObject dieExplosion;
    public GameObject BarHp;    
    public GameObject ProgessHp;

    protected override void Awake()
    {
        if (childEnemyLaser == null)
        {
            childEnemyLaser = GetComponentInParent<ChildEnemyMultipleLaser>();
        }
    }

    protected override void OnEnable()
    {
        // Both fields are longs, so these are copies: hits lower this component's count, not
        // enemyBehavior's.
        CurrentHP = enemyBehavior.CurrentHP;
        startHp = enemyBehavior.startHP;
    }

    public void ActiveProgessBarHp()
    {
        // On death the child laser is hidden, the parent's killGunLaser event fires, and the child
        // goes back to its pool.
        if (CurrentHP <= 0)
        {
            childEnemyLaser.gameObject.SetActive(false);
            parentEnemyLaser.killGunLaser.Invoke();
            if (dieExplosion != null)
            {
                Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
            }
            if (BarHp != null)
            {
                BarHp.SetActive(false);
            }

            childEnemyLaser.PoolDeadObject();
        }
        else
        {
            if (ProgessHp != null)
            {
                // The bar is scaled on x to the fraction of HP left; for example, 30 of 120 gives
                // 0.25.
                ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHp, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
            }
            if (BarHp != null)
            {
                BarHp.SetActive(true);
            }
        }
    }

	protected override void OnTriggerEnter2D (Collider2D col)
	{
		if (col.CompareTag("PlayerBullet"))
		{
			BulletCore bulletCore = col.GetComponent<BulletCore>();
			OnHit(bulletCore.power);
			bulletCore.Explosion();
		}
	}

	public override void OnHit (float power)
	{
        // Power is truncated before subtracting, so a power of 2.9 takes away 2 HP.
        CurrentHP -= (int)power;
        ActiveBlinkRenderer();
        ActiveProgessBarHp();
    }
}
