/*
 * Handles a device bullet that drops its collider for a short time after it is enabled, then fires
 * a follow-up shot and explodes on the first enemy it touches. An enemy whose id matches the
 * rocket type also has its HP set to zero.
 */
using SkyGameKit;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletDeviceBouncingShot : BulletBehavior
{
    public UbhShotCtrl ubhShotCtrl;
    public BoxCollider2D box;
    EnemyBehavior enemyBehavior;

    protected override void OnEnable() {
        base.OnEnable();
        // StartCoroutine cannot run on an inactive object, so the delay is only started when the
        // bullet is active in the hierarchy.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(ActiveBullet());
        }
    }

    IEnumerator ActiveBullet() {
        // For the first 0.35 seconds after enabling, the bullet cannot register hits.
        box.enabled = false;
        yield return new WaitForSeconds(0.35f);
        box.enabled = true;
    }

    protected override void OnTriggerEnter2D(Collider2D collision) {

        if (collision.CompareTag("Enemy")) {
            ubhShotCtrl.StartShotRoutine(0f);

            if (gameObject.activeInHierarchy) {
                StartCoroutine(Wait());
            }

            EnemyHitDame enemyHitDame = collision.GetComponent<EnemyHitDame>();
            if (enemyHitDame != null) {
                enemyBehavior = enemyHitDame.enemyBehavior;
                if (enemyBehavior.id.Equals(EnumTypeEnemy.Rocket.ToString())) {
                    // Subtracting CurrentHP from itself sets it to zero, so a rocket is cleared in
                    // one hit whatever its HP.
                    enemyBehavior.CurrentHP -= enemyBehavior.CurrentHP;
                }

            }
        }
    }

    IEnumerator Wait() {
        // Explosion, from the base class, is called after a very short delay rather than in the
        // same frame as the hit.
        yield return new WaitForSeconds(0.005f);
        Explosion();
    }
}
