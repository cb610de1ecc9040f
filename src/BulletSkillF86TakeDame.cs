/*
 * A trigger area that hits each enemy it touches with power, or with the enemy's full current HP
 * when the enemy's id is Rocket. It deactivates any enemy bullet it touches and never removes
 * itself.
 */
using UnityEngine;

public class BulletSkillF86TakeDame : MonoBehaviour
{
    public long power;
    private EnemyBehavior enemyBehavior;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            EnemyHitDame hit = collision.GetComponent<EnemyHitDame>();
            if (hit != null)
            {
                enemyBehavior = hit.enemyBehavior;

                if (enemyBehavior.id.Equals("Rocket"))
                {
                    hit.OnHit(enemyBehavior.CurrentHP);
                }
                else hit.OnHit(power);
            }

        }else if (collision.CompareTag("EnemyBullet"))
        {
            collision.gameObject.SetActive(false);
        }
    }
}
