/*
 * Skill bullet collision that reacts only to enemies whose id is Rocket and hits them for their
 * full current HP, e.g. 40 for a rocket at 40 HP. The base trigger handling is not called.
 */
using UnityEngine;
using SkyGameKit;

public class BulletBehaviorCurtissSkill : BulletBehavior
{
    private EnemyBehavior enemyBehavior;
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            EnemyHitDame hit = col.GetComponent<EnemyHitDame>();
            if (hit != null)
            {
                enemyBehavior = hit.enemyBehavior;
                if (enemyBehavior.id.Equals("Rocket") == true)
                {
                    hit.OnHit(enemyBehavior.CurrentHP);
                }
            }
        }
    }
}
