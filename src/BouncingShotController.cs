/*
 * Drives a timed, pooled bouncing-shot device: it rises into place, fires every shot controller it
 * holds, stops after a set time, then sinks and returns to the item pool. Awake sets duration and
 * power from the active scene's name, and Start copies power into every shot's bullet damage.
 * Start runs after Awake, so the bullets get the already-adjusted power. On each enable the rise,
 * fire, wait, sink and despawn steps run in that order through tween callbacks and a coroutine.
 */
using System.Collections;
using DG.Tweening;
using MoreMountains.Tools;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BouncingShotController : MonoBehaviour {
    public DeviceKind deviceKind;
    [SerializeField]
    float bonusDameRatio;

    public int power;
    public UbhShotCtrl[] ubhShotCtrls;
    public float duration = 6f;

    /// <summary>
    /// In scenes whose name matches neither branch, duration and power keep their inspector values.
    /// </summary>
    private void Awake() {
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName.Contains("Level")) {
            duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
            power = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).damage;
            bonusDameRatio = PilotRankSheet.Get(UserInfoDataWrapper.GetUserInfo().pilotRank).bonusDamageRatio;
            // The pilot-rank bonus is added and truncated by the int cast, e.g. power 100 and
            // ratio 0.25 give 125, and ratio 0.333 gives 133.
            power += (int)(power * bonusDameRatio);
        } else if (sceneName.Contains("CombatBossEventA")) {
            duration = CombatEventDeviceInfoSheet.Get(0).duration;
            power = CombatEventDeviceInfoSheet.Get(0).damage;
        }

    }

    private void Start() {
        // With power 0 or below, the bullets keep whatever damage their shot objects already
        // carry.
        if (power > 0) {
            foreach (var item in ubhShotCtrls) {
                for (int i = 0, n = item.m_shotList.Count; i < n; i++) {
                    item.m_shotList[i].m_shotObj.m_bullet_damage = power;
                }
            }
        }
    }

    private void OnEnable() {
        // The relative move rises 2 units over 1 second, and only after it finishes do the shot
        // routines start and the duration timer begin.
        transform.DOMoveY(2f, 1f).SetRelative(true).OnComplete(() => {
            for (int i = 0; i < ubhShotCtrls.Length; i++) {
                ubhShotCtrls[i].StartShotRoutine(0f);
            }
            StartCoroutine(Wait());
        });
    }

    IEnumerator Wait() {
        yield return new WaitForSeconds(duration);
        for (int i = 0; i < ubhShotCtrls.Length; i++) {
            ubhShotCtrls[i].StopShotRoutine();
        }

        // The device sinks by the same 2 units it rose before it is despawned.
        transform.DOMoveY(-2f, 1f).SetRelative(true).OnComplete(() => {
            Despawn();
        });
    }

    void Despawn() {
        // The IsSpawned check keeps the despawn from running on an instance the item pool no
        // longer counts as spawned.
        if (PoolManager.Pools["ItemPool"].IsSpawned(transform)) {
            PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }

    /// <summary>
    /// Returns 0 outside "Level" and "TryEquipment" scenes, and Awake only calls it in "Level"
    /// scenes.
    /// </summary>
    public int GetLevel() {
        int level = 0;
        var sceneName = SceneManager.GetActiveScene().name;
        if (sceneName.Contains("Level")) {
            level = Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).GetLevel();
        } else if (sceneName.Contains("TryEquipment")) {
            level = Singleton<DeviceHandler>.Instance.GetDeviceInfo(deviceKind).GetLevelTry();
        }

        return level;
    }
}
