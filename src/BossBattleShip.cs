/*
 * Boss enemy that, when its id is "DropBoat", listens to Spine events on its skeleton and plays a
 * drop animation over and over. DropBoat starts a loop that waits and then plays "Drop". That
 * animation's "drop" event raises EventDropBoat, and its "end" event puts the skeleton back to
 * "Idle". DieDropBoat clears the shared isDropBoat flag, which ends the loop.
 */
using SkyGameKit;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;


public class BossBattleShip : EnemyParent
{
    #region Param && UnityEvent

    public SkeletonAnimation skeletonAnimation;
    [EnemyEventCustom(displayName = "Sự kiện dùng để Drop Boat")]
    public EnemyEvent EventDropBoat;
    public bool isDropBoat = false;
    private Coroutine dropBoat;

    private string IDLE = "Idle";
    private string DROP = "Drop";
    [SpineEvent]
    private string EventDrop = "drop";
    [SpineEvent]
    private string EventEnd = "end";

    private void OnEnable()
    {
        // Each enable starts with drops switched off until DropBoat is called again.
        isDropBoat =  false;
    }

    private void Start()
    {
        // Only an enemy with this id subscribes, so for other ids the Spine events never reach
        // HandleEvent.
        if (id == "DropBoat")
        {
            skeletonAnimation.AnimationName = IDLE;
            skeletonAnimation.AnimationState.Event += HandleEvent;
        }
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        

        // Handle other events by name.
        if (e.Data.Name == EventDrop)
        {
            EventDropBoat?.Invoke();
        }else if (e.Data.Name == EventEnd)
        {
            skeletonAnimation.AnimationName = IDLE;
        }
    }

    #endregion

    #region ActionBehavior
    [EnemyAction]
    public void PlaySkeletonAnimation(string NameAnimation)
    {
        skeletonAnimation.AnimationName = NameAnimation;
    }


    [EnemyAction]
    public void DropBoat(float timeDelay)
    {
        isDropBoat = true;
        // A new call replaces the running loop, so only one drop loop runs.
        if (dropBoat != null)
            StopCoroutine(dropBoat);
        dropBoat = StartCoroutine(Wait(timeDelay));
    }

    [EnemyAction]
    public void DieDropBoat()
    {
        isDropBoat = false;
    }

    IEnumerator Wait(float timeDelay)
    {
        // The flag is checked again after each wait, so calling DieDropBoat during a wait ends the
        // loop without one last "Drop"; with a delay of 3, drops play at 3 s, 6 s and so on until
        // the flag is cleared.
        while (isDropBoat)
        {
            yield return new WaitForSeconds(timeDelay);
            if (isDropBoat)
            {
                PlaySkeletonAnimation(DROP);
            }

        }
    }
    #endregion
}
