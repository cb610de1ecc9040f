/*
 * Moves a pooled effect upward and damages enemies it touches. Enabling starts a six-second rise
 * to y 11, and when the rise ends the effect returns itself to the item pool. Objects tagged Enemy
 * take power damage, and enemy bullets it touches are switched off.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class TakeDameDeviceCoilOverload : MonoBehaviour
{
    public long power;

    private EnemyBehavior enemyBehavior;

    private void OnEnable()
    {        
        transform.DOMoveY(11f, 6f).OnComplete(() => 
        {
            Despawn();
        });
    }

    private void Despawn()
    {
        if (PoolManager.Pools["ItemPool"].IsSpawned(transform)) 
        {
            PoolManager.Pools["ItemPool"].Despawn(transform);
            transform.position = new Vector3(0, -11, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy")) 
        {
            EnemyHitDame enemy = collision.GetComponent<EnemyHitDame>();
            if (enemy != null) {
                enemyBehavior = enemy.enemyBehavior;
                if (enemyBehavior.id.Equals("Rocket")) 
                {
                    // Rockets get their whole current HP as the hit value instead of the set
                    // power.
                    enemy.OnHit(enemyBehavior.CurrentHP);
                }
                else enemy.OnHit(power);
            }      
        }
        else if (collision.CompareTag("EnemyBullet")) 
        {
            collision.gameObject.SetActive(false);
        }
    }
}
