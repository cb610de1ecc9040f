/*
 * Gives an enemy two health phases. The first time HP reaches zero, it refills to Hp2, swaps the
 * bar sprite, stops the main shot controller and raises CheckHetHp. Only the second depletion
 * kills it and drops money. Restart loads Hp2 from the enemy table and restores the first-phase
 * sprite, and count is cleared on disable so a reused enemy starts in phase one. Other actions
 * toggle the box, start a second gun after 1.5 s and spawn explosions at both wing points.
 */
using UnityEngine;
using SkyGameKit;
using PathologicalGames;
public class EnemyDeadCircle : EnemyEx
{
    [EnemyEventCustom(displayName = "Sự kiện dùng để Check Hết Hp")]
    public EnemyEvent CheckHetHp;
    /// <summary>
    /// Number of phases already used up. At 0, the next depletion refills HP instead of killing the
    /// enemy.
    /// </summary>
    private int count = 0;

    public Sprite[] sprites;

    private void OnDisable()
    {
        count = 0;
        boxEnemy.SetActive(false);
    }
    /// <summary>
    /// HP for the second phase, set in Restart.
    /// </summary>
    private long Hp2;

    public override long CurrentHP
    {
        get
        {
            return _currentHP;
        }
        set
        {
            _currentHP = value;

            if (State != EnemyState.Idle)
            {
                if (_currentHP <= 0)
                {
                    if (BarHp != null)
                        BarHp.SetActive(false);

                    if (count > 0)
                    {
                        Die(EnemyKilledBy.Player);
                        DropMoney();
                        PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
                    }
                    else
                    {
                        count++;
                        // startHP is replaced before the nested assignment so the bar ratio is
                        // computed against Hp2. If Hp2 is positive, the nested set takes the else
                        // branch and redraws the bar at full width.
                        startHP = Hp2;
                        CurrentHP = Hp2;
                        if (CheckHetHp != null)
                            CheckHetHp.Invoke();
                        if (ubhShotCtrl != null)
                            ubhShotCtrl.StopShotRoutine();
                        ProgessHp.GetComponent<SpriteRenderer>().sprite = sprites[1];
                    }
                }
                else
                {
                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / (float)startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);

                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }

    public UbhShotCtrl ubhShotCtrl2;

    [EnemyAction]
    public void ShotBullet2()
    {
        this.Delay(1.5f, () =>
        {
            ubhShotCtrl2.StartShotRoutine();
        });
    }

    [EnemyAction]
    public void ShowBox()
    {
        boxEnemy.SetActive(true);
    }

    [EnemyAction]
    public void HideBox()
    {
        boxEnemy.SetActive(false);
    }

    public GameObject exploseWing;
    public Transform pointWingLeft;
    public Transform pointWingRight;

    [EnemyAction]
    public void ActiveExploseWing()
    {
        if (exploseWing != null)
        {
            Fu.SpawnExplosion(exploseWing, pointWingLeft.position, Quaternion.identity);
            Fu.SpawnExplosion(exploseWing, pointWingRight.position, Quaternion.identity);
        }
    }

    public override void Restart()
    {
        base.Restart();
        ProgessHp.GetComponent<SpriteRenderer>().sprite = sprites[0];
        Hp2 = EnemyInfoWrapper.GetEnemyHP(powerEnemyEditor.IDEnemyChapter, CampainLevelManager.Instance.CurrentChapter + 1, 1, CampainLevelManager.Instance.CurrentDifficult);
    }
}
