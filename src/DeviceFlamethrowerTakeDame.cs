/*
 * Damages enemies that enter the flame's trigger. The collider is switched off and on every 0.25
 * s, so an enemy still inside enters again and takes a new hit. Damage is the flamethrower's power
 * plus bonusPower, or all current HP for Rocket enemies, and a fire explosion spawns at each enemy
 * hit.
 */
using System.Collections;
using System.Collections.Generic;
using SkyGameKit;
using UnityEngine;

public class DeviceFlamethrowerTakeDame : MonoBehaviour
{
    public DeviceFlamethrower deviceFlamethrower;

    public GameObject fire;
    public BoxCollider2D box;

    float dame;

    EnemyBehavior enemyBehavior;

    float collisionTriggerInterval = .25f;
    Coroutine hitTrigger;

    private void OnEnable()
    {
        hitTrigger = StartCoroutine(HitTrigger());
    }

    private void OnDisable()
    {
        StopCoroutine(hitTrigger);
    }

    IEnumerator HitTrigger()
    {
        while (true)
        {
            yield return new WaitForSeconds(collisionTriggerInterval);
            // One cycle is 0.25 s off and 0.25 s on, so an enemy standing in the flame is hit at
            // most once every 0.5 s.
            box.enabled = false;
            yield return new WaitForSeconds(collisionTriggerInterval);
            box.enabled = true;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            // Colliders tagged Enemy without an EnemyHitDame component are ignored.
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
                    dame = deviceFlamethrower.power + deviceFlamethrower.bonusPower;
                }

                enemy.OnHit(dame);

                Fu.SpawnExplosion(fire, collision.transform.position, Quaternion.identity);
            }
        }
    }
}
