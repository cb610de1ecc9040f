using System;
using SkyGameKit;
using UnityEngine.SceneManagement;

/// <summary>
/// The state of the play screen in a level: the score of the enemies killed, the event items the
/// enemies have dropped, and the change events the HUD counters follow. The counters are the run's
/// GameStatistic money, gem, ring and combat energy; each frame a counter that changed raises its
/// event once.
/// </summary>
public class UIStatePlayInGame : SgkSingleton<UIStatePlayInGame>
{
    public event Action OnChangeMoney;
    public event Action OnChangeGem;
    public event Action OnChangeRing;
    public event Action OnChangeCombatEnergy;

    /// <summary>
    /// Raised when the player's aircraft dies; aiming scripts look for their target again.
    /// </summary>
    public Action playerDie;

    /// <summary>
    /// Raised when the player's death sequence ends, timeDieEnd seconds after playerDie.
    /// </summary>
    public Action playerDieEnd;
    public float timeDieEnd = 1f;

    /// <summary>
    /// Raised by the device button; the device the player carries subscribes its use while enabled.
    /// </summary>
    public Action useDevice;

    /// <summary>
    /// The device button's cooldown in seconds, which the device (DeviceStats) sets from its level:
    /// the button works once this long has passed since the level began or since its last use.
    /// </summary>
    public float timeRemainButtonDevice;
    private float timeUseDevice;

    /// <summary>
    /// Raised by the skill button; the player's guns switch to the skill slot for a while.
    /// </summary>
    public Action useSkill;

    /// <summary>
    /// Seconds on the level's timer, set by the scene; enemies drop event items only while it is
    /// under 30.
    /// </summary>
    public float timerDefault;

    /// <summary>
    /// Rings dropped so far in this level; enemies stop dropping once it passes maxDropRing.
    /// </summary>
    public int numberRing;
    public int maxDropRing;

    /// <summary>
    /// Combat energy dropped so far in this level; enemies stop dropping once it passes
    /// maxDropCombatEnergy.
    /// </summary>
    public int numberCombatEnergy;
    public int maxDropCombatEnergy;

    private int money;
    private int gem;
    private int ring;
    private int combatEnergy;

    private void Awake()
    {
        // The counters as the level starts; only later changes raise the events.
        money = GameStatistic.Instance.money;
        gem = GameStatistic.Instance.gem;
        ring = GameStatistic.Instance.ring;
        combatEnergy = GameStatistic.Instance.combatEnergy;
        timeUseDevice = UnityEngine.Time.time;
    }

    private void Update()
    {
        if (money != GameStatistic.Instance.money)
        {
            money = GameStatistic.Instance.money;
            OnChangeMoney?.Invoke();
        }
        if (gem != GameStatistic.Instance.gem)
        {
            gem = GameStatistic.Instance.gem;
            OnChangeGem?.Invoke();
        }
        if (ring != GameStatistic.Instance.ring)
        {
            ring = GameStatistic.Instance.ring;
            OnChangeRing?.Invoke();
        }
        if (combatEnergy != GameStatistic.Instance.combatEnergy)
        {
            combatEnergy = GameStatistic.Instance.combatEnergy;
            OnChangeCombatEnergy?.Invoke();
        }
    }

    /// <summary>
    /// The device button: uses the device once its cooldown has passed; before that a press does
    /// nothing.
    /// </summary>
    public void OnClickDevice()
    {
        if (UnityEngine.Time.time - timeUseDevice < timeRemainButtonDevice)
        {
            return;
        }
        timeUseDevice = UnityEngine.Time.time;
        useDevice?.Invoke();
    }

    /// <summary>
    /// The skill button.
    /// </summary>
    public void OnClickSkill()
    {
        useSkill?.Invoke();
    }

    /// <summary>
    /// The player's aircraft died (PlayerHealth): playerDie at once, playerDieEnd when the death
    /// sequence ends.
    /// </summary>
    public void OnPlayerDie()
    {
        playerDie?.Invoke();
        this.Delay(timeDieEnd, () => playerDieEnd?.Invoke());
    }

    /// <summary>
    /// Adds a killed enemy's score to the level's score: in a Bombarding or Protect level, the one
    /// its results screen adds to the week's league (EndBombarding.score, EndProtect.score).
    /// </summary>
    public void AddScoreEnemy(int score)
    {
        string activeSceneName = SceneManager.GetActiveScene().name;
        if (activeSceneName.Contains("Bombarding"))
        {
            EndBombarding.score += score;
        }
        else if (activeSceneName.Contains("Protect"))
        {
            EndProtect.score += score;
        }
    }
}
