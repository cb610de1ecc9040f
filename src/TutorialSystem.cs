using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's tutorials: 0 equips a wingman, 1 a device, 2 a second aircraft, 3 shows the shop.
/// A tutorial runs through numbered steps. A step bound to a button (ForceChangeContentTutorial)
/// points at it and moves on when that button is tapped; any other step moves on when the player
/// taps the tutorial's dialog (NextStep). The tutorial ends after its last bound step. PlayerPrefs
/// "1945_TUTORIAL_1" to "_4" read 0 while a tutorial is pending, 1 once it is done (the menu writes
/// 2 when it skips one).
/// </summary>
public class TutorialSystem : Singleton<TutorialSystem>
{
    /// <summary>
    /// Whether the menu may start tutorials at all.
    /// </summary>
    public bool turnOnTutorial = true;

    /// <summary>
    /// The tutorial overlay and dialog, shown while a tutorial runs.
    /// </summary>
    public GameObject panelTutorial;

    /// <summary>
    /// The running tutorial, -1 for none, and its step.
    /// </summary>
    public int currentTutorial = -1;
    public int currentStep;

    private readonly Dictionary<int, SortedDictionary<int, Button>> stepButtons = new Dictionary<int, SortedDictionary<int, Button>>();

    /// <summary>
    /// Drops a tutorial left running when the menu was left, and the buttons its steps were bound
    /// to: the menu binds them again to its new pages, and a pending tutorial starts again from its
    /// first step.
    /// </summary>
    public void CheckQuitTutorial()
    {
        currentTutorial = -1;
        stepButtons.Clear();
        panelTutorial.SetActive(false);
    }

    /// <summary>
    /// Binds step of tutorial to target: the step points at that button, and tapping it moves on.
    /// </summary>
    public void ForceChangeContentTutorial(int tutorial, int step, Button target)
    {
        if (!stepButtons.ContainsKey(tutorial))
        {
            stepButtons[tutorial] = new SortedDictionary<int, Button>();
        }
        stepButtons[tutorial][step] = target;
        target.onClick.AddListener(() =>
        {
            if (currentTutorial == tutorial && currentStep == step)
            {
                NextStep();
            }
        });
    }

    /// <summary>
    /// Starts tutorial at its step 0.
    /// </summary>
    public void CheckTutorial(int tutorial)
    {
        currentTutorial = tutorial;
        currentStep = 0;
        panelTutorial.SetActive(true);
    }

    /// <summary>
    /// Moves the running tutorial on one step. After its last bound step it is saved as done, the
    /// overlay hides and Escape goes back again.
    /// </summary>
    public void NextStep()
    {
        currentStep++;
        int lastStep = 0;
        foreach (var step in stepButtons[currentTutorial].Keys)
        {
            lastStep = step;
        }
        if (currentStep > lastStep)
        {
            PlayerPrefs.SetInt("1945_TUTORIAL_" + (currentTutorial + 1), 1);
            currentTutorial = -1;
            panelTutorial.SetActive(false);
            ZUIManager.Instance.EscIsBack = true;
        }
    }
}
