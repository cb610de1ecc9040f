/*
 * When the in-game device button fires, this device spawns the bomber effect from the item pool
 * and then repeatedly damages every normal-state enemy that is on screen, clearing enemy bullets
 * after each pass. Awake runs the base setup, which sets the button cooldown, then reads duration
 * and damage for the current upgrade level and raises the damage by the pilot-rank bonus. The
 * handler is added to useDevice on enable and removed on disable, so it only reacts while this
 * object is active.
 */
using System.Collections;
using System.Collections.Generic;
using SkyGameKit;
using UnityEngine;

public class DeviceB52 : DeviceStats
{
    [SerializeField] float bonusDameRatio;

    public int power;
    public GameObject exploseB52;

    public float duration = 1f;

    public float timeDelayMinusHp = 1f;

    /// <summary>
    /// Spawn point of the bomber effect, which ExploseB52 then tweens up to y 12.5.
    /// </summary>
    Vector2 pos = new Vector2(0, -12.5f);

    protected override void Awake()
    {
        base.Awake();

        duration = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).duration;
        power = DeviceUpgradeInfoWrapper.GetUpgradeInfo(deviceKind, GetLevel()).damage;

        bonusDameRatio = PilotRankSheet.Get(UserInfoDataWrapper.GetUserInfo().pilotRank).bonusDamageRatio;
        // The bonus is truncated by the int cast: damage 100 with ratio 0.15 gives 100 + 15 = 115,
        // and a ratio of 0.004 adds nothing.
        power += (int)(power * bonusDameRatio);
    }

    private void OnEnable()
    {
        UIStatePlayInGame.Instance.useDevice += ActiveHandleDevice;
    }

    private void OnDisable()
    {
        if (UIStatePlayInGame.Instance != null)
        {
            if (UIStatePlayInGame.Instance.useDevice != null)
            {
                UIStatePlayInGame.Instance.useDevice -= ActiveHandleDevice;
            }
        }
    }

    void ActiveHandleDevice()
    {
        if (exploseB52 != null)
        {
            PathologicalGames.PoolManager.Pools["ItemPool"].Spawn(exploseB52, pos, Quaternion.identity);
        }

        HandleDevice();
    }

    void HandleDevice()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        float timeLeft = duration;

        // Because the test is timeLeft >= 0, the first hit lands at once and one more follows:
        // duration 1 with an interval of 1 hits at 0 s and at 1 s.
        while (timeLeft >= 0.0f)
        {
            MinusHP();
            yield return new WaitForSeconds(timeDelayMinusHp);
            timeLeft -= timeDelayMinusHp;
        }
    }

    void MinusHP()
    {
        try
        {
            // Walks the list from the end; an out-of-range index jumps to the catch, which also
            // skips the bullet release below for that pass.
            for (int i = LevelManager.Instance.AliveEnemy.Count - 1; i >= 0; --i)
            {
                EnemyBehavior itemEnemy = LevelManager.Instance.AliveEnemy[i] as EnemyBehavior;

                if (itemEnemy.stateEnemy == EnemyBehavior.StateEnemy.Running)
                {
                    Vector3 viewPos = Camera.main.WorldToViewportPoint(LevelManager.Instance.AliveEnemy[i].transform.position);

                    // A 0.04 viewport margin on each side still catches enemies just past the
                    // screen edge, and z > 0 keeps only points in front of the camera.
                    if (viewPos.x > -0.04f && viewPos.x < 1.04f && viewPos.y > -0.04f && viewPos.y < 1.04f && viewPos.z > 0)
                    {
                        // Enemies with id "Rocket" lose all of their current HP, whatever the
                        // power.
                        if (itemEnemy.id.Equals("Rocket"))
                        {
                            itemEnemy.CurrentHP -= itemEnemy.CurrentHP;
                        }
                        else
                        {
                            itemEnemy.CurrentHP -= power;
                        }
                    }
                }
            }

            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseAllBulletEnemy(false);
        }
        catch (System.ArgumentOutOfRangeException)
        {

        }

    }
}
