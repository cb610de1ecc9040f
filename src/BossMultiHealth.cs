/*
 * Gives the sea-port boss two health phases. The first time HP reaches zero it fires CheckHetHp
 * instead of dying. A level script can then call ActiveGun2, which refills CurrentHP and startHP
 * with Hp2, hides gun1 and spawns a wing explosion at point. Only the next drop to zero kills the
 * boss, drops money and counts an aircraft kill. Restart computes Hp2 for the current chapter and
 * difficulty, and OnEnable shows gun1 again and resets the phase count.
 */
using UnityEngine;
using SkyGameKit;

public class BossMultiHealth : BossSeaPort
{
    [EnemyEventCustom(displayName = "Sự kiện dùng để Check Hết Hp")]
    public SkyGameKit.EnemyEvent CheckHetHp;
    private long Hp2;
    /// <summary>
    /// 0 means the next zero HP only raises CheckHetHp; above 0 means the next zero HP kills.
    /// </summary>
    private int count;
    public GameObject gun1;
    public Animator animGun2;
    public GameObject exploseWing;
    public Transform point;
    //-----------------!Properties-----------
    public override long CurrentHP
    {
        get { return _currentHP; }
        set
        {
            _currentHP = value;
            // In state None every reaction is skipped, so HP can be assigned without triggering
            // death or bar updates.
            if (State != EnemyState.None)
            {
                if (_currentHP <= 0)
                {
                    if (BarHp != null)
                        BarHp.SetActive(false);
                    if (count > 0)
                    {
                        Die();
                        DropMoney();
                        PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber += 1;
                    }
                    else
                    {
                        count++;
                        if (CheckHetHp != null)
                            CheckHetHp.Invoke();
                    }
                }
                else
                {
                    // Bar width is the HP fraction, e.g. 300 of 1200 gives an x scale of 0.25; the
                    // float cast stops integer division from giving 0.
                    if (ProgessHp != null)
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHP, ProgessHp.transform.localScale.y,
                            ProgessHp.transform.localScale.z);
                    if (BarHp != null)
                        BarHp.SetActive(true);
                }
            }
        }
    }

    [EnemyAction]
    public void ActiveGun2()
    {
        // Both values take Hp2, so the second bar starts full and later hits scale against the new
        // maximum.
        startHP = Hp2;
        CurrentHP = Hp2;
        gun1.SetActive(false);
        if (exploseWing != null)
        {
            Fu.SpawnExplosion(exploseWing, point.position, Quaternion.identity);
        }
    }
    [EnemyAction]
    public void PlayAnimGun2(string nameAnimation)
    {
        animGun2.Play(nameAnimation);
    }
    private void OnEnable()
    {
        gun1.SetActive(true);
        count = 0;
    }
    public override void Restart()
    {
        base.Restart();
        // Recomputed on every Restart with chapter CurrentChapter + 1 and the current difficulty,
        // so the second phase follows level progress.
        Hp2 = EnemyInfoWrapper.GetEnemyHP(powerEnemyEditor.IDEnemyChapter, CampainLevelManager.Instance.CurrentChapter + 1, 1, CampainLevelManager.Instance.CurrentDifficult);
    }
}
