using System;
using System.Collections;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// The player's hit points. Each write of CurrentHP raises onCurrentHPChange with the signed
    /// change (new value minus old): negative for damage, positive for healing. The value is not
    /// clamped, so a death bullet that takes 10000000 passes -10000000 on.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public int maxHP;

        private int currentHP;

        public Action<int> onCurrentHPChange;

        public int CurrentHP
        {
            get { return currentHP; }
            set
            {
                int change = value - currentHP;
                currentHP = value;
                onCurrentHPChange?.Invoke(change);
            }
        }

        /// <summary>
        /// The player starts with full health. The fill is silent: it is not a change in play.
        /// </summary>
        private void Start()
        {
            currentHP = maxHP;
        }

        /// <summary>
        /// The emergency restoration device heals the player while it is enabled.
        /// </summary>
        private void OnEnable()
        {
            DeviceEmergencyRestoration.useDeviceEmergencyRestoration += Restore;
        }

        private void OnDisable()
        {
            DeviceEmergencyRestoration.useDeviceEmergencyRestoration -= Restore;
        }

        private void Restore()
        {
            StartCoroutine(Restoring());
        }

        /// <summary>
        /// Each second of the device's duration heals ratioHealth of maxHP, never past maxHP:
        /// duration 6 with ratio 0.05 heals 5% six times.
        /// </summary>
        private IEnumerator Restoring()
        {
            for (float time = 1f; time <= DeviceEmergencyRestoration.duration; time += 1f)
            {
                yield return new WaitForSeconds(1f);
                CurrentHP = Mathf.Min(maxHP, CurrentHP + (int)(maxHP * DeviceEmergencyRestoration.ratioHealth));
            }
        }

        /// <summary>
        /// The hurt box, as the escorted plane's (ProtectHitDame): an enemy bullet bursts and takes
        /// its power, fire takes its power, a crash into an enemy takes the enemy's crash damage,
        /// or all the HP when the enemy kills on contact (crashing type other than 0, or tagged
        /// EnemyOneHit).
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("EnemyBullet"))
            {
                BulletCore bullet = collision.GetComponent<BulletCore>();
                bullet.Explosion();
                TakeDamage(bullet.power);
            }
            else if (collision.CompareTag("BulletFire"))
            {
                TakeDamage(collision.GetComponent<BulletCore>().power);
            }
            else if (collision.CompareTag("Enemy"))
            {
                EnemyHitDame enemyHitDame = collision.GetComponent<EnemyHitDame>();
                if (enemyHitDame != null)
                {
                    var power = enemyHitDame.enemyBehavior.powerEnemyEditor;
                    TakeDamage((int)power.crashingType == 0 ? power.damageCrashHit : CurrentHP);
                }
            }
            else if (collision.CompareTag("EnemyOneHit"))
            {
                TakeDamage(CurrentHP);
            }
        }

        /// <summary>
        /// At 0 HP the aircraft is gone and the play state runs the player's death.
        /// </summary>
        private void TakeDamage(int damage)
        {
            CurrentHP -= damage;
            if (CurrentHP <= 0)
            {
                gameObject.SetActive(false);
                UIStatePlayInGame.Instance.OnPlayerDie();
            }
        }
    }
}
