/*
 * Makes the escorted unit sidestep rockets. When a collider tagged Enemy with EnemyHitDame id
 * Rocket enters this trigger, the RandomMove waypoint is set 1.5 units to the side away from the
 * rocket and approached quickly. When the rocket leaves the trigger, slow random wandering
 * resumes.
 */
using UnityEngine;

public class ProtectEvade : MonoBehaviour
{
    public RandomMove move;
    EnemyBehavior enemyBehavior;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            var enemyHitDamage = collision.GetComponent<EnemyHitDame>();
            if (enemyHitDamage != null)
            {
                enemyBehavior = enemyHitDamage.enemyBehavior;
                if (enemyBehavior.id.Equals("Rocket"))
                {
                    move.isRandom = false;
                    // Example: with the unit at x 2 and the rocket at x 1.5, the waypoint becomes
                    // x 3.5. Equal x values push the waypoint to the right. isRandom is cleared
                    // first so that FindNewPoint keeps this waypoint instead of drawing a random
                    // one.
                    move.wayPoint = transform.position;
                    if (transform.position.x >= collision.transform.position.x)
                    {
                        move.wayPoint.x += 1.5f;
                    }
                    else
                    {
                        move.wayPoint.x -= 1.5f;
                    }
                    move.speed = 0.7f;
                    move.FindNewPoint();


                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            var enemyHitDamage = collision.GetComponent<EnemyHitDame>();
            if (enemyHitDamage != null)
            {
                enemyBehavior = enemyHitDamage.enemyBehavior;
                if (enemyBehavior.id.Equals("Rocket"))
                {
                    move.speed = 0.25f;
                    move.isRandom = true;
                }
            }
        }

    }
}
