using MoreMountains.Tools;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

/// <summary>
/// The common base of the smaller enemy kinds (tanks, bombers, hidden guns, mines, rockets, mini
/// bosses...): an HP bar, a hit box, an animator, one gun, a burn effect, and money and ring drops.
/// By default HP at 0 on a live enemy hides the bar, kills it by the player, counts an aircraft
/// kill and drops its money (unless drops are stopped) and a ring (while the Noel event is open);
/// above 0 the bar shows the share of HP left. Kinds that die otherwise override CurrentHP.
/// </summary>
public class EnemyEx : EnemyBehavior
{
    [Header("HP Bar")]
    public GameObject BarHp;
    public GameObject ProgessHp;

    [Header("Render - Box Object")]
    public Animator anim;
    public GameObject boxEnemy;

    [Header("Gun")]
    public UbhShotCtrl ubhShotCtrl;

    /// <summary>
    /// Burn effect a kind leaves where it dies, taken from "ExplosionPool".
    /// </summary>
    [Header("Burn Object")]
    public GameObject Burn;

    [Header("Drop")]
    public int numberMoney = 2;
    public GameObject[] money;
    public GameObject Ring;

    public override long CurrentHP
    {
        get { return _currentHP; }
        set
        {
            _currentHP = value;
            if (State == EnemyState.Started)
            {
                if (_currentHP <= 0)
                {
                    if (BarHp != null)
                    {
                        BarHp.SetActive(false);
                    }
                    Die(EnemyKilledBy.Player);

                    PersistentSingleton<GameStatistic>.Instance.enemyAircraftKilledNumber++;
                    if (!PersistentSingleton<GameStatistic>.Instance.isStopDropMoney)
                    {
                        DropMoney();
                    }
                    if (PersistentSingleton<GameStatistic>.Instance.isOpenEventNoel)
                    {
                        DropRing();
                    }
                }
                else
                {
                    // The bar's x scale is the share of HP left, e.g. 30 of 120 gives 0.25.
                    if (ProgessHp != null)
                    {
                        ProgessHp.transform.localScale = new Vector3((float)_currentHP / startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
                    }
                    if (BarHp != null)
                    {
                        BarHp.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A new life starts with full HP and the bar hidden until the first hit.
    /// </summary>
    public override void Restart()
    {
        base.Restart();
        if (BarHp != null)
        {
            BarHp.SetActive(false);
        }
    }

    [EnemyAction]
    public void ShotBullet()
    {
        if (ubhShotCtrl != null)
        {
            ubhShotCtrl.StartShotRoutine(0);
        }
    }

    /// <summary>
    /// numberMoney pickups, each a random one of money, from "ItemPool" where the enemy stands.
    /// </summary>
    [EnemyAction]
    public void DropMoney()
    {
        if (money != null && money.Length > 0 && money[0] != null)
        {
            for (int i = 0; i < numberMoney; i++)
            {
                PoolManager.Pools["ItemPool"].Spawn(money[Random.Range(0, money.Length)], transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// One ring from "ItemPool", on the same terms as EnemyParent's: past level 3 or above Easy, in
    /// the run's first 30 seconds and while the run's rings are within their cap.
    /// </summary>
    public void DropRing()
    {
        if (Ring != null)
        {
            bool canDrop = Singleton<CampainLevelManager>.Instance.HighestLevel > 3 || (int)Singleton<CampainLevelManager>.Instance.CurrentDifficult > 0;
            UIStatePlayInGame playInGame = SgkSingleton<UIStatePlayInGame>.Instance;
            if (canDrop && playInGame.timerDefault < 30 && playInGame.numberRing <= playInGame.maxDropRing)
            {
                playInGame.numberRing++;
                PoolManager.Pools["ItemPool"].Spawn(Ring, transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Kills the enemy as the player would (a mine that went off, a warned blast...).
    /// </summary>
    public void DieByPlayer()
    {
        Die(EnemyKilledBy.Player);
    }
}
