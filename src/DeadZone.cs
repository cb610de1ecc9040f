/*
 * Kills an enemy when its collider leaves this trigger and its position is no longer inside the
 * zone's collider bounds, using DeadZone as the cause of death.
 */
using SkyGameKit;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

public class DeadZone : MonoBehaviour
{
    public Vector2 topleft;
    public Vector2 bottomright;
    private Collider2D mycollider;
    private EnemyBehavior enemyBehavior;

    private void Start() {
        // mycollider is set in Start, so trigger callbacks rely on Start having run first.
        mycollider = GetComponent<Collider2D>();
    }

    bool isContains(Vector2 point) {
        float x = point.x;
        float y = point.y;
        return topleft.x <= x && x <= bottomright.x && topleft.y >= y && y >= bottomright.y;
    }

    bool isInsideCollider(Vector2 point) {
        return mycollider.bounds.Contains(point);
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag == "Enemy") {
            // Every Enemy-tagged collider reaching here is expected to carry an EnemyHitDame
            // component.
            enemyBehavior = collision.GetComponent<EnemyHitDame>().enemyBehavior;
            if (!isInsideCollider(collision.transform.position)) {
                enemyBehavior.Die(EnemyKilledBy.DeadZone);

            }
        }
    }
}
