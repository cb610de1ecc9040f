/*
 * Overrides an enemy's HP setter. While the enemy is active and a hit takes its HP to zero or
 * below, it hides the health bar, fires its bullets, then dies 0.01 s later and raises the kill
 * counter. A hit that leaves HP above zero rescales the bar.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class BomberShootBullet : EnemyEx {
    public override long CurrentHP
    {
        get
        {
            return _currentHP;
        }
        set
        {
            // Read before the assignment so the check below can tell the killing hit apart from
            // hits that land when HP is already at or below zero.
            bool wasAlive = _currentHP > 0;
            _currentHP = value;

            if (State != EnemyState.Idle)
            {
                if (CurrentHP <= 0)
                {
                    // Only the hit that takes HP to zero fires and schedules the death, not later
                    // hits within the 0.01 s.
                    if (!wasAlive)
                        return;
                    if (BarHp != null)
                        BarHp.SetActive(false);
                    // shoot bullets before dying
                    ShotBullet();
                    this.Delay(0.01f, () =>
                    {
                        Die(EnemyKilledBy.Player);
                        PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
                    });
                }
                else
                {
                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);

                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }
}
