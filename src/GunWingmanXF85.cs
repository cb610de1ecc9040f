/*
 * A wingman laser whose per-hit damage is looked up from the wingman's upgrade level at Awake and
 * then used by the inherited on/off laser cycle and hit handling.
 */
using MoreMountains.Tools;
using SkyGameKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GunWingmanXF85 : LaserControlOnOff
{

    #region SERIALIZABLE FIELDS

    [SerializeField] WingmanKind wingmanKind;

    #endregion

    public int damageWingman;
    private WingmanInfoNew wingmanInfo;

    #region UNITY CALL

    private void Awake()
    {
        SetDamageWingman();

        takeDameEnemy = damageWingman;
    }

    /// <summary>
    /// This overrides the base enable: the gun starts hidden, and the repeating cycle begins only
    /// after a 0.5 second delay, while the hit handler is attached immediately.
    /// </summary>
    protected override void OnEnable()
    {
        Gun.SetActive(false);

        this.Delay(0.5f, ()=>
        {
            InvokeRepeating("Active", 0, timeOn + timeOff);
        });
        laser.onHit += Onhit;
    }

    #endregion

    #region METHOD

    /// <summary>
    /// Apply damage wingman
    /// </summary>
    private void SetDamageWingman()
    {
        // Scenes whose name contains "Level" use the owned level, and those containing
        // "TryEquipment" use the trial level. A name containing both takes the first branch. Any
        // other scene leaves damageWingman at its inspector value.
        wingmanInfo = Singleton<WingmanHandler>.Instance.GetWingmanInfo(wingmanKind);

        var sceneName = SceneManager.GetActiveScene().name;
        if (sceneName.Contains("Level"))
        {
            damageWingman = (int)WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfo
            (
                wingmanKind, wingmanInfo.GetLevel()
            );
        }
        else if (sceneName.Contains("TryEquipment"))
        {
            damageWingman = (int)WingmanUpgradeInfoWrapper.GetDamagePerHitUpgradeInfo
            (
                wingmanKind, wingmanInfo.GetLevelTry()
            );
        }
    }

    #endregion
}
