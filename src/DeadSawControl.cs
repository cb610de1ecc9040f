/*
 * Runs a pooled saw that drops into view, then flies toward an enemy picked by tag, damaging
 * enemies and disabling enemy bullets it touches. OnEnable starts a timer that disables the
 * collider and sets isTimeOut once timer runs out. From then on the saw keeps its last direction
 * at fixed speed until Update despawns it past the wider screen margin. Before the timeout,
 * leaving the screen halts it, and after more than one second outside it picks a new target.
 */
using DG.Tweening;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class DeadSawControl : MonoBehaviour {
    public long power;
    Tween dropTween;
    public CircleCollider2D box;
    public Transform m_targetTransform;
    public string m_targetTagName = "Enemy";
    EnemyBehavior enemyBehavior;

    public float speed = 1f;
    float timeOutside;

    public float timer = 6f;
    Vector3 direction;
    bool isTimeOut;

    private void OnEnable() {
        box.enabled = true;
        isTimeOut = false;
        dropTween.ForceInit();
        timeOutside = 0;
        // When timer seconds have passed, the saw can no longer hit anything and stops
        // retargeting.
        this.Delay(timer, () => {
            box.enabled = false;
            isTimeOut = true;
        });

        transform.DOScale(1f, 0.5f);
        // The saw drops 1.5 units over half a second, and only then gets speed 10 and its first
        // direction.
        dropTween = transform.DOMoveY(-1.5f, 0.5f).SetRelative(true).OnComplete(() => {
            if (dropTween != null) {
                dropTween.Kill();
            }
            speed = 10;
            FindDirectionTarget();
        });
    }

    void Despawn() {
        if (PoolManager.Pools["ItemPool"].IsSpawned(transform)) {
            PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Enemy")) {
            EnemyHitDame enemyHitDame = collision.GetComponent<EnemyHitDame>();
            if (enemyHitDame != null) {
                enemyBehavior = enemyHitDame.enemyBehavior;
                if (enemyBehavior.id.Equals(EnumTypeEnemy.Rocket.ToString())) {
                    // Against a rocket, the hit uses the rocket's current HP instead of power.
                    enemyHitDame.OnHit(enemyBehavior.CurrentHP);
                }
                else enemyHitDame.OnHit(power);
            }
        } else if (collision.CompareTag("EnemyBullet")) {
            // Enemy bullets are removed by deactivating them, not by despawning them from a pool.
            collision.gameObject.SetActive(false);
        }
    }

    Vector2 bottomLeft => SgkCamera.bottomLeft;
    Vector2 topRight => SgkCamera.topRight;

    private void Update() {
        if (isTimeOut == false) {
            // The lower bound sits 2 units below the camera's bottom edge, so the saw can dip
            // slightly below the screen before this counts as outside.
            if (transform.position.x > topRight.x || transform.position.x < bottomLeft.x || transform.position.y < (bottomLeft.y - 2f) || transform.position.y > topRight.y) {
                timeOutside += Time.deltaTime;
                speed = 0;
                // The saw must stay outside for more than one second before it picks a new
                // direction. Until then speed stays 0 and the target is dropped.
                if (timeOutside > 1f) {
                    timeOutside = 0f;
                    speed = 10;
                    FindDirectionTarget();
                } else {
                    m_targetTransform = null;
                }
            }
            transform.position += direction * speed * Time.deltaTime;
        } else {
            transform.position += direction * 10 * Time.deltaTime;
        }

        // The despawn bounds are 3 units outside the camera on three sides and 5 below, so they
        // lie beyond the retarget bounds.
        if (transform.position.x > topRight.x + 3f || transform.position.x < bottomLeft.x - 3f || transform.position.y < (bottomLeft.y - 5f) || transform.position.y > topRight.y + 3f) {
            Despawn();
        }
    }

    void FindDirectionTarget() {
        m_targetTransform = UbhUtil.GetTransformFromTagName(m_targetTagName, false);
        if (m_targetTransform == null) {
            // With no tagged target, the direction is the normalized world position of a random
            // viewport point, measured from the world origin and not from the saw.
            direction = Camera.main.ViewportToWorldPoint(new Vector2(Random.value, Random.value)).normalized;
        } else {
            direction = (m_targetTransform.position - transform.position).normalized;
        }
    }
}
