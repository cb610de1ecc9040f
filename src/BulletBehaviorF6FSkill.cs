/*
 * Lets this skill bullet cancel enemy bullets it touches, removing both itself and the enemy
 * bullet. It also hits an enemy whose id is "Rocket" for that enemy's full current HP. Other
 * enemies it touches get no handling here.
 */
using UnityEngine;

public class BulletBehaviorF6FSkill : BulletBehavior
{
    #region VARIABLE

    private EnemyBehavior enemyBehavior;

    #endregion

    #region UNITY CALL

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("EnemyBullet"))
        {
            gameObject.SetActive(false);
            col.gameObject.SetActive(false);
        }

        if (col.CompareTag("Enemy"))
        {
            EnemyHitDame hit = col.GetComponent<EnemyHitDame>();

            if (hit != null)
            {
                enemyBehavior = hit.enemyBehavior;

                if (enemyBehavior.id.Equals("Rocket"))
                {
                    hit.OnHit(enemyBehavior.CurrentHP);
                }

            }
        }
    }

    #endregion
}
