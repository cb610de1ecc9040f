/*
 * Connects Spine animation events to UnityEvents set in the inspector, where each SignEvent pairs
 * a Spine event name with a UnityEvent. Awake resolves every name to the skeleton's EventData once
 * and subscribes to the animation state's Event callback, and OnDestroy removes that subscription.
 * When autoStartAnimation is set, enabling the object plays startStateAnimation on track 0 once.
 * With loop on, it replays the animation every delayLoop seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class EventSpineManager : MonoBehaviour
{
    #region Variable

    [Header("Root")]
    public SkeletonAnimation skeletonAnimation;

    [Header("Auto Start Manager")]
    public bool autoStartAnimation;

    public bool loop;

    /// <summary>
    /// The wait is built once in Awake from this value, so changing it later at runtime does not
    /// alter the loop delay.
    /// </summary>
    [MinValue(0.05f)] public float delayLoop;

    public string startStateAnimation;


    [Header("Sign Up Event")]
    public SignEvent[] signEvents;

    private int lenghtEvent;
    private Spine.EventData[] eventDatas;
    private WaitForSeconds waitDelayLoop;

    #endregion

    #region Mono

    private void Awake()
    {
        // Cache WaitForSeconds
        waitDelayLoop = new WaitForSeconds(delayLoop);

        // Init
        lenghtEvent = signEvents.Length;
        // eventDatas runs parallel to signEvents, holding one lookup per entry at the same index.
        eventDatas = new Spine.EventData[lenghtEvent];
        for (int i = 0; i < lenghtEvent; i++)
        {
            eventDatas[i] = skeletonAnimation.Skeleton.Data.FindEvent(signEvents[i].nameEvent);
        }

        // Event Register
        skeletonAnimation.AnimationState.Event += HandleAnimationStateEvent;
    }

    private void OnEnable()
    {
        if (autoStartAnimation)
        {
            ForceStart();
        }
    }

    /// <summary>
    /// Each call, including every enable with autoStartAnimation, starts a new coroutine, so with
    /// loop on several replay loops can run side by side.
    /// </summary>
    [Button]
    private void ForceStart()
    {
        StartCoroutine(TimerAutoStartAnimation(startStateAnimation));
    }

    public void StartAnimation(string nameState)
    {
        skeletonAnimation.AnimationState.SetAnimation(0, nameState, false);
    }


    private IEnumerator TimerAutoStartAnimation(string nameState)
    {
        yield return new WaitForEndOfFrame();

        // With loop on this never exits by itself; each pass restarts the animation from its
        // start, whatever its length, until the coroutine is stopped.
        while (true)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, nameState, false);

            if (loop)
            {
                yield return waitDelayLoop;
            }
            else
            {
                break;
            }
        }
    }

    private void OnDestroy()
    {
        // Remove Event
        skeletonAnimation.AnimationState.Event -= HandleAnimationStateEvent;
    }

    #endregion


    #region Core

    private void HandleAnimationStateEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        for (int i = 0; i < lenghtEvent; i++)
        {
            // Matching is by event data, so several entries with the same name all fire for one
            // Spine event. An entry whose name the skeleton lacks has no data and never fires.
            bool isFire = e.Data.Equals(eventDatas[i]);
            if (isFire)
            {
                signEvents[i].lstEvent.Invoke();
            }
        }
    }

    #endregion

    #region Class

    [Serializable]
    public class SignEvent
    {
        public string nameEvent;
        public UnityEvent lstEvent;
    }

    #endregion
}
