/*
 * The HP setter drives this enemy's health bar, its HP events and an optional one-time escape.
 * When rationHPEscape is above zero, the first HP write that drops the ratio to that value or
 * below triggers ForceEscape. The escape plays a spin, turns off all bullet-hell groups and the
 * trigger, and moves the enemy up to y 13, ending in a dead-zone death. After that, HP writes only
 * update the base value. Restart rearms the escape threshold, and Die snaps the object to
 * targetSkeleton and hides the bar.
 */
using UnityEngine;
using DG.Tweening;
using SkyGameKit;
using Sirenix.OdinInspector;

public class ShindenEnemy : EnemyBehavior
{
    [Header("J7W1 Shinden Enemy")]
    [EnemyField]
    public float rationHPEscape;
    public Spine.Unity.SkeletonAnimation animShiden;
    public GameObject trigger;
    public Transform barHP;
    public GameObject[] groupBulletHells;
    public Transform targetSkeleton;

    /// <summary>
    /// A working copy of rationHPEscape, set to -1 once the escape fires; isEnemyEscape also blocks
    /// any later check.
    /// </summary>
    float cacheRatioHPEscape;
    bool isEnemyEscape = false;

    public override long CurrentHP
    {
        get
        {
            return base.CurrentHP;
        }

        set
        {
            base.CurrentHP = value;

            if (!isEnemyEscape)
            {
                // An escape ratio of zero or less turns escaping off, so every write just updates
                // the events and the bar.
                if (rationHPEscape <= 0)
                {
                    StateHPEnemyShinden(value);
                }
                else
                {
                    if (IsEscapeEnemy(value))
                    {
                        ForceEscape();
                    }
                    else
                    {
                        StateHPEnemyShinden(value);
                    }
                }
            }
        }
    }

    private void  StateHPEnemyShinden(long value)
    {
        float hpRatio = (float)CurrentHP / startHP;
        EventCheckHPEnemy(hpRatio);
        // The bar's x scale is the HP fraction, so 300 of 1200 HP gives 0.25.
        barHP.localScale = new Vector3(hpRatio, barHP.transform.localScale.y, barHP.transform.localScale.z);
    }

    private bool IsEscapeEnemy(long hp)
    {
        // With startHP 1000 and a ratio of 0.4, HP 400 escapes and HP 401 does not.
        float currentRatio = (float)hp / startHP;
        if (currentRatio <= cacheRatioHPEscape)
        {
            cacheRatioHPEscape = -1;
            return true;
        }
        else
        {
            return false;
        }
    }

    [EnemyAction]
    public void ForceEscape()
    {
        isEnemyEscape = true;
        animShiden.AnimationState.SetAnimation(0, "xoay", false);
        animShiden.AnimationState.AddAnimation(0, "front", true, 0);
        ActiveBulletHellShinden(-1);
        // Waits 2.2 s for the spin, then moves to world y 13 over 0.9 s, then dies as a dead-zone
        // kill.
        transform.DOMoveY(13, 0.9f).SetDelay(2.2f).OnComplete(() =>
        {
            Die(SkyGameKit.EnemyKilledBy.DeadZone);
        });
        trigger.SetActive(false);
    }

    [EnemyAction]
    public void ChangeTimeScaleAnimation(float time)
    {
        animShiden.timeScale = time;
    }

    [EnemyAction]
    public void StartMoveLoopShinden()
    {
        animShiden.AnimationState.SetAnimation(0, "animation 1", true);
    }

    [EnemyAction]
    public void ActiveBulletHellShinden(int indexGroupBulletHell)
    {
        for (var i = 0; i < groupBulletHells.Length; i++)
        {
            groupBulletHells[i].gameObject.SetActive(i == indexGroupBulletHell);
        }
    }

    public override void Restart()
    {
        isEnemyEscape = false;
        // The threshold is rearmed before base.Restart, so any HP write during it sees the fresh
        // value.
        cacheRatioHPEscape = rationHPEscape;
        base.Restart();
        barHP.parent.gameObject.SetActive(true);
        animShiden.AnimationState.SetAnimation(0, "front", true);
        trigger.SetActive(true);
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        // Snaps to targetSkeleton's position before base.Die handles the death.
        transform.position = targetSkeleton.position;

        barHP.parent.gameObject.SetActive(false);
        base.Die(type);
    }
}
