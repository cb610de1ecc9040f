/*
 * Controls the TAKA boss. It switches Spine animations, teleports the boss after RemoveTween, and
 * blinks its laser using two coroutines of the same period, timeOn + timeOff. WaitShoot turns the
 * laser on as each period starts and WaitStopShoot turns it off timeOn s in; with both at 1 s,
 * that is on for 1 s, then off for 1 s. OnDisable clears both loop flags and OnEnable sets them
 * again. ActiveBaseDie(false) makes Die do nothing, while MoveDie flies the boss up and then dies
 * anyway.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using SkyGameKit;
using DG.Tweening;

public class BossTAKA : EnemyParent
{
    public SkeletonAnimation skeletonAnimation;
    public GameObject GunLaser;
    public float timeOn = 1f;
    public float timeOff = 1f;
    private bool shootLooping = true;
    private bool stopShootLooping = true;
    private bool activeBaseDie = true;
    private void OnEnable()
    {
        shootLooping = true;
        stopShootLooping = true;
    }
    private void OnDisable()
    {
        shootLooping = false;
        stopShootLooping = false;

    }
    [EnemyAction]
    public void PlaySkeletonAnimation(string NameAnimation)
    {
        skeletonAnimation.AnimationName = NameAnimation;
    }
    [EnemyAction]
    public void ShootLaser()
    {
        StartCoroutine(WaitShoot());
        StartCoroutine(WaitStopShoot());
    }
    IEnumerator WaitShoot()
    {
        while (shootLooping == true)
        {
            GunLaser.SetActive(true);
            yield return new WaitForSeconds(timeOn + timeOff);
        }
    }
    IEnumerator WaitStopShoot()
    {
        yield return new WaitForSeconds(timeOn);
        while (stopShootLooping == true)
        {
            GunLaser.SetActive(false);
            yield return new WaitForSeconds(timeOff + timeOn);
        }
    }
    [EnemyAction]
    public void FlashPointMove(Vector3 pos)
    {
        RemoveTween();
        transform.position = pos;
    }
    [EnemyAction]
    public void SetActiveAnim(Vector3 pos)
    {
        skeletonAnimation.transform.localPosition = pos;
    }
    [EnemyAction]
    public void MoveDie()
    {
        // SetRelative makes 25 an offset from the current Y, reached over 5 s; calling base.Die
        // directly bypasses the activeBaseDie check in the override.
        transform.DOMoveY(25, 5).SetRelative().OnComplete(() => {base.Die(EnemyKilledBy.Player);});
    }
    [EnemyAction]
    public void ActiveBaseDie(bool isActive)
    {
             activeBaseDie = isActive;           
    }
    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {

        // Whatever type is passed in, the base death is recorded as Player.
        if (activeBaseDie)
        {
            base.Die(EnemyKilledBy.Player);
        }
    }

}
