/*
 * Applies DeviceNoel's power to each enemy that enters this trigger, or all current HP for Rocket
 * enemies. It also deactivates enemy bullets it touches. Damage is dealt once per entry, so an
 * enemy must leave and come back to be hit again.
 */
using UnityEngine;

public class DeviceNoelTakeDame : MonoBehaviour
{
    public DeviceNoel deviceNoel;

    float dame;
    EnemyBehavior enemyBehavior;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            EnemyHitDame enemy = collision.GetComponent<EnemyHitDame>();

            if (enemy != null)
            {
                enemyBehavior = enemy.enemyBehavior;

                if (enemyBehavior.id.Equals("Rocket"))
                {
                    dame = enemyBehavior.CurrentHP;
                }
                else
                {
                    dame = deviceNoel.power;
                }

                enemy.OnHit(dame);
            }
        }
        else if (collision.CompareTag("EnemyBullet"))
        {
            // The bullet object is deactivated directly, with no pool call.
            collision.gameObject.SetActive(false);
        }
    }
}
