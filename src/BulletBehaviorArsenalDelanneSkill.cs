/*
 * Skill missile collision that acts only while DestroyBulletEnemy is true. It hides any
 * EnemyBullet it touches and hits enemies whose id is Rocket for their full current HP. The base
 * trigger handling is never called, so other enemies are not hit here.
 */
using UnityEngine;

public class BulletBehaviorArsenalDelanneSkill : BulletBehavior
{
    private EnemyBehavior enemyBehavior;
    public bool DestroyBulletEnemy;
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if(DestroyBulletEnemy == true)//check hành động tên lửa
        {
            if(col.tag=="EnemyBullet")
            {
                col.gameObject.SetActive(false);
            }
            if (col.CompareTag("Enemy"))
            {
                EnemyHitDame hit = col.GetComponent<EnemyHitDame>();
                if (hit != null)
                {
                    enemyBehavior = hit.enemyBehavior;
                    if (enemyBehavior.id.Equals("Rocket") == true)
                    {
                        // Damage equals the rocket's remaining HP, e.g. a rocket at 40 HP is hit
                        // for 40.
                        hit.OnHit(enemyBehavior.CurrentHP);
                    }
                }
            }
        }     
    }
}
