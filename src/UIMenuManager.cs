/*
 * Builds the main menu: it sizes a five-page horizontal scroll-snap to the parent canvas, then
 * over several frames instantiates each prefab panel under its parent and copies the prefab's
 * layout onto it. Once the panels exist it starts the menu playlist, binds tutorial steps to
 * buttons on the cloned panels, and decides from PlayerPrefs, the unlocked level count and slot
 * contents whether a tutorial starts. It then opens the menu requested by AutoNextMenu.keyMenu and
 * resets that value to -1. Update handles Escape only while EscIsBack is set, and drives the snap
 * lerp every frame. A subscription on the snap index switches the border light animations.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using MoreMountains.Tools;
using ScrollSnapExtension;
using SkyGameKit;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class UIMenuManager : Singleton<UIMenuManager>
{
    [Header("Scroll Snap Menu")]
    public RectTransform canvasRoot;
    public ScrollRect scrollRectMenu;
    public ScrollSnapMenu scrollSnap;

    [Header("UI Upgrade")]
    public RectTransform rootParentUIUpgrade;
    /// <summary>
    /// Starts as the prefab reference and is overwritten with its clone during setup.
    /// uiAircraftField, uiShop, uiChapterManager and uiNotifyNews follow the same pattern, while
    /// the other panel fields keep pointing at their prefabs.
    /// </summary>
    public RectTransform uiUpgrade;

    [Header("UI Select Chapter")]
    public RectTransform rootParentUISelectChapter;
    public RectTransform uiChapterManager;

    [Header("UI Notify News")]
    public RectTransform rootParentUINotifyNews;
    public RectTransform uiNotifyNews;

    [Header("UI Shop")]
    public RectTransform rootParentUIShop;
    public RectTransform uiShop;

    [Header("UI Quest")]
    public RectTransform rootParentUIQuest;
    public RectTransform uiQuestManager;

    [Header("UI Aircraft Field")]
    public RectTransform rootParentUIAircraftField;
    public RectTransform uiProfiler;
    public RectTransform uiAircraftField;

    [Header("UI Event")]
    public RectTransform rootParentUIEvent;
    public RectTransform uiEventManager;

    [Header("Instance UI Idle Preload")]
    public RectTransform rootParentHUD;
    public RectTransform uiTutorialSystemObject;
    public RectTransform UIOfferManagerObject;
    public RectTransform UIAnimationSpawnItemUIObject;
    public RectTransform UINotificationManagerObject;

    [Header("Quit Game Popup")]
    public Popup popupQuitGame;
    /// <summary>
    /// hideObject1 is shown while the first setup runs, because the static flag starts true.
    /// hideObject2 is shown during later setups, and both are hidden once setup ends.
    /// </summary>
    public GameObject hideObject1;
    public GameObject hideObject2;

    [Header("Animation Border Light Aircraft Field")]
    public Animator borderLightAircraftFieldLeft;
    public Animator borderLightAircraftFieldRight;

    [Header("Master Audio AAA Objects")]
    public GameObject masterAudioMenu;
    public GameObject playlistMenu;

    /// <summary>
    /// Static, so the false value written at the end of setup carries over to later instances of
    /// this component.
    /// </summary>
    private static bool switchHideObject = true;
    /// <summary>
    /// Last index the light animation reacted to. It starts at 2, so an initial emission of index 2
    /// does not replay the Close state that setup already played.
    /// </summary>
    private int tempIndexAnim = 2;

    /// <summary>
    /// Set only when setup starts a tutorial. While it is set, Escape stays disabled and the user
    /// data check and daily news are skipped.
    /// </summary>
    public bool isCanTutorial = false;

    private const string stateAnimLightOpen = "Open";
    private const string stateAnimLightClose = "Close";

    void Start()
    {
        // Restores normal game speed whatever scale was left before entering the menu.
        Time.timeScale = 1;
        StartCoroutine(IESetupUIMenuManager());
    }

    IEnumerator IESetupUIMenuManager()
    {
        // Keeps Update from handling Escape while panels are still being created.
        ZUIManager.Instance.EscIsBack = false;

        //Setup screen
        Rect sizeDeltaCanvasRoot = transform.parent.GetComponent<RectTransform>().rect;
        // Each grid cell is one full screen and the content is five screens wide, giving pages 0
        // to 4. For example, a 1080x1920 parent gives 1080x1920 cells and content 5400 wide.
        scrollRectMenu.content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(sizeDeltaCanvasRoot.width, sizeDeltaCanvasRoot.height);
        scrollRectMenu.content.sizeDelta = new Vector2(sizeDeltaCanvasRoot.width * 5, scrollRectMenu.content.sizeDelta.y);
        // Called only after the cell size and content width are set.
        scrollSnap.SetupSnap();

        if (switchHideObject)
        {
            hideObject1.SetActive(true);
        }
        else
        {
            hideObject2.SetActive(true);
        }

        //Cached UI
        RestoreUI(Instantiate(uiTutorialSystemObject), rootParentHUD, uiTutorialSystemObject.name, uiTutorialSystemObject.anchoredPosition, uiTutorialSystemObject.sizeDelta, uiTutorialSystemObject.localScale);
        RestoreUI(Instantiate(UINotificationManagerObject), rootParentHUD, UINotificationManagerObject.name, UINotificationManagerObject.anchoredPosition, UINotificationManagerObject.sizeDelta, UINotificationManagerObject.localScale);

        RestoreUI(Instantiate(uiProfiler), rootParentUIAircraftField, uiProfiler.name, uiProfiler.anchoredPosition, uiProfiler.sizeDelta, uiProfiler.localScale);
        // The clone is kept because later code reads AircraftField from it, so the field must
        // point at the live instance.
        var cloneUIAircraftField = Instantiate(uiAircraftField);
        RestoreUI(cloneUIAircraftField, rootParentUIAircraftField, uiAircraftField.name, uiAircraftField.anchoredPosition, uiAircraftField.sizeDelta, uiAircraftField.localScale);
        uiAircraftField = cloneUIAircraftField;
        // Each yield spreads the remaining instantiation over the next frame.
        yield return null;

        var cloneShop = Instantiate(uiShop);
        RestoreUI(cloneShop, rootParentUIShop, uiShop.name, uiShop.anchoredPosition, uiShop.sizeDelta,
            uiShop.localScale);
        uiShop = cloneShop;
        yield return null;

        RestoreUI(Instantiate(uiQuestManager), rootParentUIQuest, uiQuestManager.name, uiQuestManager.anchoredPosition, uiQuestManager.sizeDelta,
            uiQuestManager.localScale);
        yield return null;

        RestoreUI(Instantiate(uiEventManager), rootParentUIEvent, uiEventManager.name, uiEventManager.anchoredPosition,
            uiEventManager.sizeDelta, uiEventManager.localScale);
        yield return null;

        var cloneUIUpgrade = Instantiate(uiUpgrade);
        RestoreUI(cloneUIUpgrade, rootParentUIUpgrade, uiUpgrade.name, uiUpgrade.anchoredPosition, uiUpgrade.sizeDelta,
           uiUpgrade.localScale);
        uiUpgrade = cloneUIUpgrade;
        yield return null;

        var cloneUISelectChapter = Instantiate(uiChapterManager);
        RestoreUI(cloneUISelectChapter, rootParentUISelectChapter, uiChapterManager.name, uiChapterManager.anchoredPosition, uiChapterManager.sizeDelta,
            uiChapterManager.localScale);
        uiChapterManager = cloneUISelectChapter;
        yield return null;

        RestoreUI(Instantiate(UIAnimationSpawnItemUIObject), rootParentHUD, UIAnimationSpawnItemUIObject.name, UIAnimationSpawnItemUIObject.anchoredPosition, UIAnimationSpawnItemUIObject.sizeDelta,
            UIAnimationSpawnItemUIObject.localScale);
        yield return null;

        RestoreUI(Instantiate(UIOfferManagerObject), rootParentHUD, UIOfferManagerObject.name, UIOfferManagerObject.anchoredPosition, UIOfferManagerObject.sizeDelta,
            UIOfferManagerObject.localScale);
        yield return null;

        var cloneUINotifyNews = Instantiate(uiNotifyNews);
        RestoreUI(cloneUINotifyNews, rootParentUINotifyNews, uiNotifyNews.name, uiNotifyNews.anchoredPosition, uiNotifyNews.sizeDelta,
            uiNotifyNews.localScale);
        uiNotifyNews = cloneUINotifyNews;
        yield return null;

        // The playlist is looked up by a name ending in "(Clone)", the suffix Unity gives
        // instantiated copies, so the call depends on the playlistMenu prefab's name.
        Instantiate(masterAudioMenu);
        Instantiate(playlistMenu);
        yield return null;

        MasterAudio.StartPlaylist("PlaylistController_Menu(Clone)", "Menu");

        TutorialSystem.Instance.CheckQuitTutorial();

        // These components are read from the clones, which is why those fields were replaced
        // earlier.
        UIChapterManager cacheComUIChapterManager = uiChapterManager.GetComponent<UIChapterManager>();
        UISlotUpgrade cacheComUISlotUpgrade = uiUpgrade.GetComponent<UISlotUpgrade>();
        AircraftField cacheComUIAircraftField = uiAircraftField.GetComponent<AircraftField>();

        // A key of 0 means that tutorial is not finished, and its steps are bound to buttons by
        // tutorial and step index. The third tutorial binds no buttons to steps 2 and 5.
        if (PlayerPrefs.GetInt("1945_TUTORIAL_1", 0) == 0)
        {
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 1, cacheComUIChapterManager.btnCloseSelectChapter);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 2, cacheComUIAircraftField.slotFields[0].btnSelectSlot);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 3, cacheComUISlotUpgrade.btnOpenTabUpgrades[1]);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 4, cacheComUISlotUpgrade.uiSelectWingmanManager.btnUseWingman);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 5, cacheComUISlotUpgrade.btnCloseUpgrade);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 6, cacheComUIAircraftField.btnPlayGame);
            TutorialSystem.Instance.ForceChangeContentTutorial(0, 7, cacheComUIChapterManager.itemChapters[0].uiSelectLevels[2].btnSelectLevel);
        }
        if (PlayerPrefs.GetInt("1945_TUTORIAL_2", 0) == 0)
        {
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 1, cacheComUIChapterManager.btnCloseSelectChapter);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 2, cacheComUIAircraftField.slotFields[0].btnSelectSlot);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 3, cacheComUISlotUpgrade.btnOpenTabUpgrades[2]);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 4, cacheComUISlotUpgrade.uiSelectDeviceManager.btnUseDevice);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 5, cacheComUISlotUpgrade.btnCloseUpgrade);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 6, cacheComUIAircraftField.btnPlayGame);
            TutorialSystem.Instance.ForceChangeContentTutorial(1, 7, cacheComUIChapterManager.itemChapters[0].uiSelectLevels[3].btnSelectLevel);
        }
        if (PlayerPrefs.GetInt("1945_TUTORIAL_3", 0) == 0)
        {
            TutorialSystem.Instance.ForceChangeContentTutorial(2, 0, cacheComUIChapterManager.btnCloseSelectChapter);
            TutorialSystem.Instance.ForceChangeContentTutorial(2, 1, cacheComUIAircraftField.slotFields[1].btnSelectSlot);
            TutorialSystem.Instance.ForceChangeContentTutorial(2, 3, cacheComUISlotUpgrade.uiSelectAircraftManager.btnUseAircraft);
            TutorialSystem.Instance.ForceChangeContentTutorial(2, 4, cacheComUISlotUpgrade.btnCloseUpgrade);
            TutorialSystem.Instance.ForceChangeContentTutorial(2, 6, cacheComUIAircraftField.btnPlayGame);
        }

        // Shop tutorial
        if (PlayerPrefs.GetInt("1945_TUTORIAL_4", 0) == 0)
        {
            TutorialSystem.Instance.ForceChangeContentTutorial(3, 0, cacheComUISlotUpgrade.btnOpenShopMoney);
        }

        // The number of unlocked levels in chapter 0 picks which tutorial may run.
        var countLevelUnlock = Singleton<CampainLevelManager>.Instance.GetCampainChapter(0).NumberOfUnlockedLevel();

        // Runs only when tutorials are on and the previous scene asked for chapter selection.
        if (TutorialSystem.Instance.turnOnTutorial && AutoNextMenu.keyMenu == 1)
        {
            if (countLevelUnlock == 3)
            {
                if (PlayerPrefs.GetInt("1945_TUTORIAL_1", 0) == 0)
                {
                    // A player who already has a wingman in slot 0 gets the key set to 2, marking
                    // it done instead of running it.
                    if (Singleton<SlotHandler>.Instance.GetSlot(0).wingmanHolding == null)
                    {
                        isCanTutorial = true;
                        TutorialSystem.Instance.CheckTutorial(0);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("1945_TUTORIAL_1", 2);
                    }
                }
            }
            else if (countLevelUnlock == 4)
            {
                if (PlayerPrefs.GetInt("1945_TUTORIAL_2", 0) == 0)
                {
                    if (Singleton<SlotHandler>.Instance.GetSlot(0).deviceHolding == null)
                    {
                        isCanTutorial = true;
                        TutorialSystem.Instance.CheckTutorial(1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("1945_TUTORIAL_2", 2);
                    }
                }
            }
            else if (countLevelUnlock > 7)
            {
                if (PlayerPrefs.GetInt("1945_TUTORIAL_3", 0) == 0)
                {
                    // If slot 2 or 3 is unlocked, tutorial 3 is marked done. If only slot 1 is
                    // unlocked and holds no aircraft, the tutorial runs. If slot 1 is locked,
                    // nothing changes and the key stays 0 for a later visit.
                    if (Singleton<SlotHandler>.Instance.GetSlot(2).isUnlocked || Singleton<SlotHandler>.Instance.GetSlot(3).isUnlocked)
                    {
                        PlayerPrefs.SetInt("1945_TUTORIAL_3", 2);
                    }
                    else if (Singleton<SlotHandler>.Instance.GetSlot(1).isUnlocked)
                    {
                        if (Singleton<SlotHandler>.Instance.GetSlot(1).aircraftHolding == null)
                        {
                            isCanTutorial = true;
                            TutorialSystem.Instance.CheckTutorial(2);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("1945_TUTORIAL_3", 2);
                        }
                    }
                }
            }
        }

        // With fewer than 4 levels unlocked, chapter selection is forced. Without a tutorial, its
        // back link and navigation group are also removed, so with 3 levels and tutorial 1 already
        // done the player stays on chapter selection.
        if (countLevelUnlock < 4)
        {
            AutoNextMenu.keyMenu = 1;
            if (!isCanTutorial)
            {
                ZUIManager.Instance.AllMenus[2].PreviousMenu = null;
                uiChapterManager.GetComponent<UIChapterManager>().groupButtonNavUIChapterManager.gameObject.SetActive(false);
            }
        }

        //Set up Active UIMenu
        yield return null;
        // Value 3 snaps to the last page, index 4. Any other value, including -1, opens nothing
        // and leaves the page where SetupSnap put it.
        switch (AutoNextMenu.keyMenu)
        {
            case 1:
                ZUIManager.Instance.OpenMenu("UISelectChapterManager");
                break;
            case 2:
                ZUIManager.Instance.OpenMenu("UISlotUpgrade");
                break;
            case 3:
                scrollSnap.SnapToIndex(4);
                break;
        }
        // Reset so a later menu load does not reopen this menu unless keyMenu is set again.
        AutoNextMenu.keyMenu = -1;
        PlayAnimBorderLightAircraf(stateAnimLightClose);

        switchHideObject = false;
        hideObject1.SetActive(false);
        hideObject2.SetActive(false);

        if (!isCanTutorial)
        {
            ZUIManager.Instance.EscIsBack = true;
            Singleton<UserInfoHandler>.Instance.CheckUserData();
            uiNotifyNews.GetComponent<UINotifyNews>().SetupNotifyNewsToDay();
        }
        else
        {
            ZUIManager.Instance.EscIsBack = false;
        }

        // Subscribed last, so index changes made during setup do not trigger the light animation.
        SubcribeEventPlayAnimLightAircraft();
    }

    /// <summary>
    /// SetParent keeps world position by default, which adjusts local values. Anchored position,
    /// size and scale are therefore written after reparenting to override those adjustments.
    /// </summary>
    public static void RestoreUI(RectTransform inputRect, RectTransform rootParent, string nameObject, Vector2 inputAnchorPos, Vector2 inputSizeDelta, Vector3 inputScale)
    {
        inputRect.transform.SetParent(rootParent);
        inputRect.anchoredPosition = inputAnchorPos;
        inputRect.sizeDelta = inputSizeDelta;
        inputRect.localScale = inputScale;
        inputRect.name = nameObject;
    }

    void Update()
    {
        // Escape first returns to page 2 when another page is shown and popup stack 0 is empty. On
        // the scroll menu it opens the quit popup when no popup is open, otherwise it goes back.
        // When the scroll menu is hidden, it always goes back.
        if (ZUIManager.Instance.EscIsBack && Input.GetKeyUp(KeyCode.Escape))
        {
            if (scrollSnap.actualIndex != 2 && ZUIPopupStack.Instance.mAllStack[0].Count == 0)
            {
                scrollSnap.SnapToIndex(2);
            }
            else
            {
                if (scrollRectMenu.gameObject.activeInHierarchy)
                {
                    if (ZUIPopupStack.Instance.mAllStack[0].Count == 0)
                    {
                        ZUIManager.Instance.OpenPopup(popupQuitGame);
                    }
                    else
                    {
                        ZUIManager.Instance.Back();
                    }
                }
                else
                {
                    ZUIManager.Instance.Back();
                }
            }
        }

        // Runs every frame whether or not Escape handling is enabled.
        scrollSnap.UpdateLerp();
    }

    public void PlayAnimBorderLightAircraf(string nameState)
    {
        borderLightAircraftFieldLeft.Play(nameState);
        borderLightAircraftFieldRight.Play(nameState);
    }

    void SubcribeEventPlayAnimLightAircraft()
    {
        // ObserveEveryValueChanged polls actualIndex each frame and emits when it changes,
        // including an initial emission. AddTo ties the subscription's lifetime to this component.
        scrollSnap
            .ObserveEveryValueChanged(x => x.actualIndex)
            .Subscribe(index =>
            {
                // Skips repeats, including an initial emission that equals the stored index.
                if (tempIndexAnim != index)
                {
                    tempIndexAnim = index;
                    // The Open or Close state is chosen by the result of Fu.TH on the new index.
                    if (Fu.TH(index, 0, 1, 4))
                    {
                        PlayAnimBorderLightAircraf(stateAnimLightOpen);
                    }
                    else
                    {
                        PlayAnimBorderLightAircraf(stateAnimLightClose);
                    }
                }
            })
            .AddTo(this);
    }

    /// <summary>
    /// Disabling both components stops dragging as well as snapping, so the page cannot move.
    /// </summary>
    public void BlockScrollMenu(bool active)
    {
        scrollRectMenu.enabled = active;
        scrollSnap.enabled = active;
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    [Button]
    public void CheatUnlock10Level()
    {
        // Completes level indices 0 to 79 at each of the three difficulties.
        for (var i = 0; i < 80; i++)
        {
            Singleton<CampainLevelManager>.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
            Singleton<CampainLevelManager>.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Hard, i);
            Singleton<CampainLevelManager>.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Medium, i);
        }
    }
}

/// <summary>
/// Static, so a value written before a scene load is read by the next menu setup and then reset to
/// -1. Value 3 snaps to page 4, and -1 means no menu is requested.
/// </summary>
public class AutoNextMenu
{
    // 1 = UISelectChapterManager
    // 2 = UISlotUpgrade

    public static int keyMenu = -1;
}
