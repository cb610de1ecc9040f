/*
 * Holds the escorted unit's health and ends the level when that health runs out. Bullet, fire,
 * crash and one-hit triggers all go through HitDamage. HitDamage lowers currentHp, flashes a
 * percentage label and shrinks the bar. At zero or below, it saves zero remaining HP, hides the
 * RandomMove object and ends the level as a loss. On victory, the LevelManager state event stops
 * wandering, saves the remaining HP and later flies the unit toward a point derived from airPort.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SkyGameKit;
using TMPro;
using UniRx;
using UnityEngine;

public class ProtectHitDame : MonoBehaviour
{
    public RandomMove move;
    //Stat
    public int maxHP;
    public int currentHp;

    public GameObject explosionPrefab;
    public GameObject ProgessHp;
    public GameObject airPort;
    public TextMeshPro txtProgessHp;
    //temp val for hitting
    BulletCore bullet;
    EnemyBehavior enemyBehavior;

    Coroutine CoroutineCanTakeDamage;

    public bool protectCanTakeDamage;

    // time for player no hit
    float timeForPlayerNoHitDamageAgains;

    //time cho player can hit damge
    float timeForPlayerHitDamageAgains = 0.4f;

    void Awake()
    {
        // maxHP is fetched once per instance. OnEnable refills currentHp from it on every enable.
        maxHP = ProtectionLevelManager.Instance.GetStartHp();
        protectCanTakeDamage = true;
    }

    void OnEnable()
    {
        currentHp = maxHP;
        // OnDisable may stop the damage-window coroutine while it blocks hits.
        protectCanTakeDamage = true;
        txtProgessHp.gameObject.SetActive(false);
        // Both singletons must exist when this component is enabled, because these subscriptions
        // are made without a null check. OnDisable removes them.
        SgkSingleton<LevelManager>.Instance.OnStateChange += StateLevel;
        SgkSingleton<UIStatePlayInGame>.Instance.playerDieEnd += Die;
    }

    void OnDisable()
    {
        if (SgkSingleton<LevelManager>.Instance != null)
        {
            SgkSingleton<LevelManager>.Instance.OnStateChange -= StateLevel;
        }

        if (SgkSingleton<UIStatePlayInGame>.Instance != null)
        {
            SgkSingleton<UIStatePlayInGame>.Instance.playerDieEnd -= Die;
        }
        

        if (CoroutineCanTakeDamage != null)
        {
            StopCoroutine(CoroutineCanTakeDamage);
        }

    }

    void StateLevel()
    {
        // Only the Victory state acts here. The remaining HP is saved at once, while the flight
        // away waits 7 seconds.
        if (SgkSingleton<LevelManager>.Instance.State == LevelState.Victory)
        {
            // The returned transform is kept as the destination for the delayed flight.
            var destination = Fu.SpawnExplosion(airPort, new Vector2(0f, 12f), Quaternion.identity);
            move.isMove = false;

            // After 7 seconds, the RandomMove object shrinks to 0.65 scale over 1.5 seconds. Each
            // frame it is also placed 0.07 units from this object's position toward the
            // destination. The stream stops once HP is zero or less or this object is inactive,
            // and AddTo ties it to this component.
            this.Delay(7f, () =>
            {
                move.transform.DOScale(0.65f, 1.5f);
                Observable.EveryUpdate()
                    .TakeWhile(x => {
                        return currentHp > 0 && gameObject.activeInHierarchy;
                    })
                    .Subscribe(x =>
                    {
                        move.transform.position = Vector3.MoveTowards(transform.position, destination.position, 0.07f);
                    }).AddTo(this);
            });

            // for saving remain hp
            ProtectionLevelManager.Instance.SetRemainHp(currentHp);
        }

    }

    /// <summary>
    /// Called from the UI's playerDieEnd event and from HitDamage when HP runs out. Both callers
    /// record zero remaining HP.
    /// </summary>
    void Die()
    {
        // for saving remain hp
        ProtectionLevelManager.Instance.SetRemainHp(0);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // EnemyBullet hits have Explosion called and deal their power. BulletFire hits deal their
        // power without calling Explosion.
        if (collision.CompareTag("EnemyBullet"))
        {
            bullet = collision.GetComponent<BulletCore>();
            bullet.Explosion();
            HitDamage(bullet.power);         

        }
        else if (collision.CompareTag("BulletFire"))
        {
            bullet = collision.GetComponent<BulletCore>();
            HitDamage(bullet.power);            
        }
        else if (collision.CompareTag("Enemy"))
        {
            var enemyHitDamage = collision.GetComponent<EnemyHitDame>();
            if (enemyHitDamage != null)
            {
                enemyBehavior = enemyHitDamage.enemyBehavior;
                // Crashing type 0 deals the enemy's damageCrashHit. Any other type, like
                // EnemyOneHit, deals currentHp, which leaves exactly zero HP whenever the damage
                // is accepted.
                if ((int)enemyBehavior.powerEnemyEditor.crashingType ==0)
                {
                    HitDamage(enemyBehavior.powerEnemyEditor.damageCrashHit);
                }
                else
                {
                    HitDamage(currentHp);
                }
            }
        }
        else if (collision.CompareTag("EnemyOneHit"))
        {
            HitDamage(currentHp);
        }
    }

    void HitDamage(int dame)
    {
        // Hits that arrive while protectCanTakeDamage is false are dropped completely.
        if (protectCanTakeDamage)
        {
            currentHp -= dame;

            //active hp bar
            txtProgessHp.gameObject.SetActive(true);
            // The label shows whole percent of maxHP. For example, 37 of 50 HP gives (int)74.0,
            // which displays as 74%.
            txtProgessHp.SetText("{0}%", (int)(currentHp * 100f / maxHP));
            // The hide timer and the damage-window coroutine start only while the object is
            // active, because Unity cannot start a coroutine on an inactive object.
            if (gameObject.activeInHierarchy)
            {
                // deactive hp bar after 1.5 seconds
                this.Delay(1.5f, () => {
                    txtProgessHp.gameObject.SetActive(false);
                });
                // Each accepted hit starts a new coroutine, and only the latest handle is kept for
                // OnDisable to stop.
                CoroutineCanTakeDamage = StartCoroutine(CoroutineTurnOffCanTakeDamage());
            }


            // On death, the level ends as a loss. If LevelManager is missing, an error is logged
            // instead. Fu.SpawnExplosion is called with explosionPrefab at this position in both
            // cases.
            if (currentHp <= 0)
            {
                Die();
                move.gameObject.SetActive(false);
                if (LevelManager.Instance != null)
                {
                    LevelManager.Instance.EndLevel(false);
                }
                else
                {
                    SgkLog.LogError("Không có LevelManager");
                }
                Fu.SpawnExplosion(explosionPrefab, transform.position, Quaternion.identity);
            }
            else
            {
                // The bar's x scale is set to the HP fraction. For example, 30 of 120 HP gives
                // 0.25.
                ChangeValueHearthBar((float)currentHp / maxHP);
            }

        }



    }

    public void ChangeValueHearthBar(float valueAmount)
    {
        ProgessHp.transform.localScale = new Vector3(valueAmount, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
    }

    /// <summary>
    /// Waits timeForPlayerNoHitDamageAgains seconds, then blocks damage for
    /// timeForPlayerHitDamageAgains (0.4 seconds), then accepts hits again.
    /// </summary>
    IEnumerator CoroutineTurnOffCanTakeDamage()
    {
        yield return new WaitForSeconds(timeForPlayerNoHitDamageAgains);
        protectCanTakeDamage = false;
        yield return new WaitForSeconds(timeForPlayerHitDamageAgains);
        protectCanTakeDamage = true;
    }
}
