/*
 * A missile that explodes on the first enemy it touches. If that enemy's id is "Rocket", it also
 * drops the enemy's HP to zero by subtracting its current HP.
 */
using UnityEngine;

public class BulletDeviceMissile : BulletBehavior
{
    #region VARIABLE
    private EnemyBehavior enemyBehavior;
    #endregion

    #region UNITY CALL
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            EnemyHitDame hit = collision.GetComponent<EnemyHitDame>();
            // Explosion runs even when the collider has no EnemyHitDame component.
            Explosion();
            if (hit != null)
            {
                enemyBehavior = hit.enemyBehavior;

                if (enemyBehavior.id.Equals("Rocket"))
                {
                    enemyBehavior.CurrentHP -= enemyBehavior.CurrentHP;
                }
            }
        }
    }
    #endregion
}
