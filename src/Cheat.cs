/*
 * A hidden developer menu. Update records the time of each qualifying click or touch in a ring
 * buffer. When ClicksCount of those times fall within WaitTime seconds, OnGUI starts drawing
 * buttons that complete campaign levels, raise rank, or add aircraft crafts and gems. Start sizes
 * the buffer from ClicksCount and also schedules an automatic level unlock ten seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;
using MoreMountains.Tools;
using System.Runtime.CompilerServices;
using TMPro;
using UniRx;
using MoreMountains.InventoryEngine;
using SgLib;
using MoreMountains.NiceVibrations;
using Facebook.Unity;
using I2.Loc;
using UnityEngine.SceneManagement;
using DG.Tweening.Core.Easing;

public class Cheat : MonoBehaviour
{
    /// <summary>
    /// Ring buffer of the last ClicksCount click times, in seconds since level load;
    /// _clickTimesIndex is the next slot to overwrite.
    /// </summary>
    private float[]     _clickTimes;
    private int         _clickTimesIndex;

    public float        ActivateAreaSize = 1.0f;

    public int          ClicksCount = 3;
    public float        WaitTime = 1f;

    private bool _active;

    void Start () {
        // The buffer is sized once here, so ClicksCount must be at least 1, and changing it after
        // Start leaves the buffer and the modulo in Update out of step.
        _clickTimes = new float[ClicksCount];
        ResetClicks();
        StartCoroutine(CoroutineUnlockLevel());
    }

    /// <summary>
    /// Each click or touch inside the activation area takes the next slot of _clickTimes; once
    /// ClicksCount of them fall within WaitTime, the OnGUI menu opens.
    /// </summary>
    void Update()
    {
        if (CheckClickOrTouch())
        {
            _clickTimes[_clickTimesIndex] = Time.timeSinceLevelLoad;
            _clickTimesIndex = (_clickTimesIndex + 1) % ClicksCount;
            if (ShouldActivate())
            {
                _active = true;
                // Clearing the buffer means the next activation needs a fresh run of ClicksCount
                // clicks.
                ResetClicks();
            }
        }
    }

    IEnumerator CoroutineUnlockLevel () {
        yield return new WaitForSeconds(10);

        // Only when HighestLevel is under 90, this completes entries 0 to 99 of totalNormalLevel
        // at all three difficulties, so that list must hold at least 100 entries.
        if (CampainLevelManager.Instance.HighestLevel < 90) {
            for (var i = 0; i < 100; i++) {
                CampainLevelManager.Instance.totalNormalLevel[i].CompleteLevel(DifficultKind.Easy);
                CampainLevelManager.Instance.totalNormalLevel[i].CompleteLevel(DifficultKind.Medium);
                CampainLevelManager.Instance.totalNormalLevel[i].CompleteLevel(DifficultKind.Hard);
            }
        }

    }

    IEnumerator CoroutineUpdateNewScore () {
        yield return new WaitForSeconds(10 * 1.0f);


        FakeLeaderboardHandler.Instance.UpdateBombardingUserScore(1000);
        FakeLeaderboardHandler.Instance.UpdateProtectUserScore(1000);
    }

    private void     ResetClicks()
    {
        for (int i = 0; i < ClicksCount; i++)
        {
            // float.MinValue is older than any threshold, so an unfilled slot always makes
            // ShouldActivate fail until ClicksCount real clicks have landed.
            _clickTimes[i] = float.MinValue;
        }
    }

    /// <summary>
    /// Returns true only when every stored click is no older than WaitTime. With ClicksCount 3 and
    /// WaitTime 1, clicks at 5.0, 5.4 and 5.8 give a threshold of 4.8 at time 5.8, so all pass;
    /// clicks at 4.5, 5.4 and 5.8 fail on 4.5.
    /// </summary>
    private bool     ShouldActivate()
    {
        foreach (float clickTime in _clickTimes)
        {
            if (clickTime < Time.timeSinceLevelLoad - WaitTime)
            {
                return false;
            }
        }
        return true;
    }

    private bool    CheckClickOrTouch()
    {
        float areaWidth = ActivateAreaSize * Screen.width;

        Vector2? point = ClickOrTouchPoint();
        if (point != null)
        {
            // Screen.height minus y is the distance from the top edge, since input y grows upward.
            // With ActivateAreaSize 0.1 on a 1000-pixel-wide screen, areaWidth is 100, so a point
            // counts when x is at most 900 and it lies at least 100 pixels below the top.
            if ((point.Value.x <= Screen.width - areaWidth) && (Screen.height - point.Value.y >= areaWidth)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mouse button 0 is checked first. Otherwise only the first touch counts, and only in its
    /// Began phase, so a held finger registers once.
    /// </summary>
    private Vector2? ClickOrTouchPoint()
    {
        // touch or click
        if (Input.GetMouseButtonDown(0))
        {
            return Input.mousePosition;
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began)
            {
                return touch.position;
            }
        }
        return null;
    }

    private void OnGUI()
    {
        // OnGUI runs for several events per frame; the buttons are laid out only while the menu is
        // active.
        if (_active)
        {
            DisplayCheat("Close Cheat Menu", () => _active = false);
            // Completes campaign levels 0 to 39 at each difficulty, then marks the Hellcat
            // aircraft as bought.
            DisplayCheat("Open 40 Level", () => {
                for (var i = 0; i < 40; i++) {
                    CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
                    CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
                    CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
                }

                AircraftHandler.Instance.GetAircraftInfo(AircraftKind.GrummanF6FHellcat).SetState(EquipmentState.Bought);
            });
            DisplayCheat("Promote user rank", () => {
                UserInfoHandler.Instance.UserInfo.AddRank();
            });
            DisplayCheat("Plus 100 craft su 34", () => {
                AircraftHandler.Instance.GetAircraftInfo(AircraftKind.Su34Fullback).AddCraft(100);
            });
            DisplayCheat("Plus 100 Gem", () => {
                GameUnitWrapper.Instance.AddGem(100);
            });
        }
    }

    private void DisplayCheat(string cheatName, Action clickedCallback)
    {
        // GUILayout.Button returns true only on the event in which it was clicked, so the callback
        // runs once per click.
        if (GUILayout.Button("Cheat: " + cheatName,
            GUILayout.Height(50), GUILayout.Width(200)))
        {
            clickedCallback();
        }
    }

    /// <summary>
    /// Opens the SRDebugger panel; nothing in this class calls it.
    /// </summary>
    public void ShowSRDebugger()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }
}
