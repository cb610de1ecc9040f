/*
 * Runs a seasonal event popup in which the player collects bells to unlock a ladder of reward
 * tiers. Awake builds the reward grid once, wires the shortcut buttons and subscribes to the
 * manager's bell-changed event, which redraws the counter, the claimed marks and three progress
 * sliders. Each Open asks the manager for claimable rewards and, if there are any, steps through
 * them one tap at a time in an overlay. Each reward index is claimed once, its items are shown one
 * by one, and a chest item opens the container shop on the following tap. While the overlay runs,
 * a per-frame subscription keeps Esc-back and menu scrolling off; closing the overlay clears that
 * subscription and redraws the claimed marks.
 */
using System;
using System.Collections.Generic;
using DG.DeExtensions;
using DG.Tweening;
using MoreMountains.Tools;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake and Open each call the Popup base version before doing their own work.
/// </summary>
public class EventChristmas : Popup
{
    /// <summary>
    /// Given the event end date from XmasEventManager in Awake.
    /// </summary>
    public ClockCountDownToTargetDayUseUTC textTimerEvent;
    public TextMeshProUGUI txtDescriptionEvent;
    /// <summary>
    /// Shows the manager's current bell total and is rewritten on every bell change.
    /// </summary>
    public TextMeshProUGUI txtCurrentNumberBell;

    [Header("Item Reward Prize")]
    public Button[] btnGoMissions;
    /// <summary>
    /// One slot per reward tier: slot i shows reward i and the point target at the same index of
    /// GetPointEachDatum, and its claimed mark turns on once the claimed index reaches i.
    /// </summary>
    public ItemReward[] itemRewards;
    /// <summary>
    /// Wide slot used in place of a regular one for a device reward whose kindOfDeterminedModule is
    /// negative; its claimed mark follows tier index 3.
    /// </summary>
    public ItemReward itemEpicRewardRow1;
    /// <summary>
    /// Same role as row 1, for wingman rewards; its claimed mark follows tier index 7.
    /// </summary>
    public ItemReward itemEpicRewardRow2;
    /// <summary>
    /// Same role as row 1, for aircraft rewards; its claimed mark follows tier index 11.
    /// </summary>
    public ItemReward itemEpicRewardRow3;

    [Header("Progress Bell Prize")]
    public RectTransform[] rectIconBells;
    /// <summary>
    /// Three sliders, one per segment of the ladder; the segments end at tiers 3, 7 and 11.
    /// </summary>
    public Slider[] sliderProgressEvents;

    [Header("Received Reward")]
    public RectTransform popupReceivedReward;
    /// <summary>
    /// Marker shown beside a golden-module item in the overlay; iconLocalModule is its counterpart
    /// for regular modules, and both are hidden for chests and for kind rewards drawn from their
    /// definition.
    /// </summary>
    public RectTransform iconGoldenModule;
    public RectTransform iconLocalModule;
    public Image iconRReward;
    public TextMeshProUGUI txtAmountRReward;
    public Button btnClaimRReward;

    /// <summary>
    /// Bell totals at which the three segments are full, taken from the point targets of tiers 3, 7
    /// and 11. SetupUI fills this before the first OnBellChange, which reads it.
    /// </summary>
    private int[] maxProgress;

    [HideInInspector]
    public UIEventManager uiEventManager;

    /// <summary>
    /// Index into listIDReward of the reward being shown, not a reward ID itself.
    /// </summary>
    private int currentIDReward;
    /// <summary>
    /// Index of the next item within itemRewardData to show.
    /// </summary>
    private int countItem;
    private int[] listIDReward;
    /// <summary>
    /// True while the claim overlay is open; the per-frame subscription reads it.
    /// </summary>
    private bool runningReceivedReward;
    /// <summary>
    /// Set when the item just shown is a chest, so that the next tap opens it in the container
    /// shop.
    /// </summary>
    private bool rewardChest;
    /// <summary>
    /// Amount of the chest item last shown, passed to the container shop.
    /// </summary>
    private int maxItemChestOpen;
    /// <summary>
    /// Items returned by ClaimReward for the current reward. Null means either that the current
    /// index has not been claimed yet or that every reward has been stepped through.
    /// </summary>
    private List<ItemRewardData> itemRewardData;
    /// <summary>
    /// Set once ClaimReward has run for the current index, so later taps on the same reward show
    /// its remaining items without claiming it again.
    /// </summary>
    private bool getNewRewardData;

    /// <summary>
    /// Holds the per-frame subscription made while the overlay runs; it is cleared when the overlay
    /// closes.
    /// </summary>
    private CompositeDisposable iDisReceivedReward = new CompositeDisposable();
    /// <summary>
    /// DOTween id of the item zoom animation, which is restarted for each item shown.
    /// </summary>
    private const string tagAnimItemReward = "ZoomGroupIconReceivedReward";

    /// <summary>
    /// Unity runs Awake once per object, so the listeners that SetupUI adds are not stacked across
    /// openings.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        textTimerEvent.SetTargetDate(XmasEventManager.Instance.GetEndDate());
        //Setup UI
        SetupUI();
    }

    private void OnEnable()
    {
    }

    private void SetupUI()
    {
        //Config Go Missions
        btnGoMissions[0].onClick.AddListener(() =>
        {
            Back();
            UIMenuManager.Instance.scrollSnap.MoveToIndex(2);
            ZUIManager.Instance.OpenMenu("UISelectChapterManager");
        });
        // Shortcuts 1 and 2 open the game mode popup preset to Bombarding and to Protect.
        btnGoMissions[1].onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-GameMode");
            // Reads CurActivePopup, so this lookup must come after OpenPopup has made the new
            // popup current.
            var UiModeGame = ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel").GetComponent<UIModeGame>();
            UiModeGame.SetupUIGameMode(UIModeGame.GameModeKind.Bombarding);
            UiModeGame.overlayPopup.gameObject.SetActive(true);
        });
        btnGoMissions[2].onClick.AddListener(() =>
        {
            ZUIManager.Instance.OpenPopup("UI-GameMode");
            var UiModeGame = ZUIManager.Instance.CurActivePopup.transform.FindInChildren("Panel").GetComponent<UIModeGame>();
            UiModeGame.SetupUIGameMode(UIModeGame.GameModeKind.Protect);
            UiModeGame.overlayPopup.gameObject.SetActive(true);
        });
        // Shortcuts 3 and 4 close the popup and snap the menu to pages 1 and 0; shortcut 4 also
        // opens shop tab 1.
        btnGoMissions[3].onClick.AddListener(() =>
        {
            Back();
            UIMenuManager.Instance.scrollSnap.SnapToIndex(1);
        });
        btnGoMissions[4].onClick.AddListener(() =>
        {
            Back();
            UIMenuManager.Instance.scrollSnap.SnapToIndex(0);
            UIMenuManager.Instance.uiShop.GetComponent<PanelShop>().ForceOpenTabShop(1);
        });

        //Render Item Reward
        int countReward = itemRewards.Length;
        // Each slot first gets its target and amount texts. The reward's kind string is then
        // tested with Contains in the order GameUnit, Chest, DeviceKind, WingmanKind,
        // AircraftKind, which picks the icon and the info popup a tap opens. A kind matching none
        // of these keeps the slot's default icon and listeners.
        for (int index = 0; index < countReward; index++)
        {
            // reward is declared inside the loop, so each click lambda captures its own tier's
            // reward rather than the last one.
            int currentIndex = index;
            XmasReward reward = XmasEventInfoWrapper.GetXmasReward(currentIndex);
            ItemReward itemReward = itemRewards[currentIndex];
            //Config TextProgress
            itemReward.txtProgressTarget.SetText("{0}", XmasEventInfoWrapper.GetPointEachDatum()[currentIndex]);
            //Config Text Reward
            itemReward.txtAmountReward.SetText("{0}", reward.number);
            //Config Button Reward
            if (reward.kindOfEnum.Contains(nameof(GameUnit)))
            {
                EzDataBindingMenu.Instance.SetupImageWithGameUnit(itemReward.imgIcon, (GameUnit)reward.kindOfReward);
                Button btnReward = itemReward.imgIcon.GetComponent<Button>();
                // RemoveAllListeners drops earlier runtime listeners before one is added, so a
                // button keeps only this tier's handler.
                btnReward.onClick.RemoveAllListeners();
                btnReward.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    GameUnit typeReward = (GameUnit)reward.kindOfReward;
                    // Only module kinds open an info popup; a tap on any other GameUnit value does
                    // nothing.
                    switch (typeReward)
                    {
                        case GameUnit.ModuleAircraft:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomAircraftModule, 0);
                            break;
                        case GameUnit.ModuleWingman:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomWingmanModule, 0);
                            break;
                        case GameUnit.ModuleDevice:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomDeviceModule, 0);
                            break;
                        case GameUnit.ModuleGoldenAircraft:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenAircraftModule, 0);
                            break;
                        case GameUnit.ModuleGoldenWingman:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenWingmanModule, 0);
                            break;
                        case GameUnit.ModuleGoldenDevice:
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenDeviceModule, 0);
                            break;
                    }
                });
            }
            else if (reward.kindOfEnum.Contains("Chest"))
            {
                itemReward.imgIcon.sprite =
                    ResourceChapter.Instance.sprIconContainer[reward.kindOfReward];
                itemReward.imgIcon.SetNativeSize();
                // SetNativeSize has just reset the size to the sprite's own, so doubling here does
                // not build up across calls.
                itemReward.imgIcon.rectTransform.sizeDelta *= 2f;

                Button btnReward = itemReward.imgIcon.GetComponent<Button>();
                btnReward.onClick.RemoveAllListeners();
                btnReward.onClick.AddListener(() =>
                {
                    UIPopupInfoMini.ForceOpen();
                    UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Container, 0);
                });
            }
            else
            {
                if (reward.kindOfEnum.Contains(nameof(DeviceKind)))
                {
                    // A negative kindOfDeterminedModule marks a reward that is not a fixed module.
                    // It shows in epic row 1 with the PlatinumTools info, and the regular slot is
                    // hidden. Otherwise the regular slot shows the fixed module's icon at native
                    // size and opens the XDeviceModule info.
                    if (reward.kindOfDeterminedModule < 0)
                    {
                        itemEpicRewardRow1.imgIcon.transform.parent.gameObject.SetActive(true);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemEpicRewardRow1.txtProgressTarget.SetText("{0}", XmasEventInfoWrapper.GetPointEachDatum()[currentIndex]);
                        itemEpicRewardRow1.txtAmountReward.SetText("{0}", reward.number);
                        itemEpicRewardRow1.imgIcon.sprite = ResourceChapter.Instance.iconDeviceKinds[reward.kindOfReward];
                        itemEpicRewardRow1.imgIcon.SetNativeSize();
                        itemEpicRewardRow1.imgIcon.rectTransform.sizeDelta *= 2f;
                        Button btnReward = itemEpicRewardRow1.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.deviceKind = (DeviceKind)reward.kindOfReward;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.DevicePlatinumTools, 0);
                        });
                    }
                    else
                    {
                        itemEpicRewardRow1.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(true);

                        itemReward.imgIcon.sprite =
                            ResourceChapter.Instance.iconDeviceKinds[reward.kindOfDeterminedModule];
                        itemReward.imgIcon.SetNativeSize();

                        Button btnReward = itemReward.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.deviceKind = (DeviceKind)reward.kindOfDeterminedModule;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XDeviceModule, 0);
                        });
                    }
                }
                else if (reward.kindOfEnum.Contains(nameof(WingmanKind)))
                {
                    // Same split as the device branch, using epic row 2 and wingman icons.
                    if (reward.kindOfDeterminedModule < 0)
                    {
                        itemEpicRewardRow2.imgIcon.transform.parent.gameObject.SetActive(true);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemEpicRewardRow2.txtProgressTarget.SetText("{0}", XmasEventInfoWrapper.GetPointEachDatum()[currentIndex]);
                        itemEpicRewardRow2.txtAmountReward.SetText("{0}", reward.number);
                        itemEpicRewardRow2.imgIcon.sprite = ResourceChapter.Instance.iconWingManKinds[reward.kindOfReward];
                        itemEpicRewardRow2.imgIcon.SetNativeSize();
                        itemEpicRewardRow2.imgIcon.rectTransform.sizeDelta *= 2f;
                        Button btnReward = itemEpicRewardRow2.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.wingmanKind = (WingmanKind)reward.kindOfReward;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.WingmanPlatinumTools, 0);
                        });
                    }
                    else
                    {
                        itemEpicRewardRow2.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(true);

                        itemReward.imgIcon.sprite =
                            ResourceChapter.Instance.iconWingManKinds[reward.kindOfDeterminedModule];
                        itemReward.imgIcon.SetNativeSize();

                        Button btnReward = itemReward.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.wingmanKind = (WingmanKind)reward.kindOfDeterminedModule;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XWingmanModule, 0);
                        });
                    }
                }
                else if (reward.kindOfEnum.Contains(nameof(AircraftKind)))
                {
                    // Same split again, using epic row 3 and aircraft icons.
                    if (reward.kindOfDeterminedModule < 0)
                    {
                        itemEpicRewardRow3.imgIcon.transform.parent.gameObject.SetActive(true);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemEpicRewardRow3.txtProgressTarget.SetText("{0}", XmasEventInfoWrapper.GetPointEachDatum()[currentIndex]);
                        itemEpicRewardRow3.txtAmountReward.SetText("{0}", reward.number);
                        itemEpicRewardRow3.imgIcon.sprite = ResourceChapter.Instance.iconAircraftKinds[reward.kindOfReward];
                        itemEpicRewardRow3.imgIcon.SetNativeSize();
                        itemEpicRewardRow3.imgIcon.rectTransform.sizeDelta *= 2f;
                        Button btnReward = itemEpicRewardRow3.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.aircraftKind = (AircraftKind)reward.kindOfReward;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.AircraftPlatinumTools, 0);
                        });
                    }
                    else
                    {
                        itemEpicRewardRow3.imgIcon.transform.parent.gameObject.SetActive(false);
                        itemReward.imgIcon.transform.parent.gameObject.SetActive(true);

                        itemReward.imgIcon.sprite =
                            ResourceChapter.Instance.iconAircraftKinds[reward.kindOfDeterminedModule];
                        itemReward.imgIcon.SetNativeSize();

                        Button btnReward = itemReward.imgIcon.GetComponent<Button>();
                        btnReward.onClick.RemoveAllListeners();
                        btnReward.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            UIPopupInfoMini.Instance.aircraftKind = (AircraftKind)reward.kindOfDeterminedModule;
                            UIPopupInfoMini.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XAircraftModule, 0);
                        });
                    }
                }
            }
        }

        // Needs GetPointEachDatum to hold at least 12 entries, since it reads indexes 3, 7 and 11.
        maxProgress = new int[]
        {
            XmasEventInfoWrapper.GetPointEachDatum()[3],
            XmasEventInfoWrapper.GetPointEachDatum()[7],
            XmasEventInfoWrapper.GetPointEachDatum()[11]
        };
        // The handler is removed again in OnDestroy; the direct call draws the current state
        // without waiting for a change.
        XmasEventManager.Instance.OnNumberOfBellChanged += OnBellChange;
        OnBellChange();

        //Config Claimed Received Reward
        btnClaimRReward.onClick.AddListener(() =>
        {
            // Each tap on the claim button advances the overlay by one item.
            OnClickReceivedReward();
        });
    }

    /// <summary>
    /// Every time the popup opens, claimable rewards are checked after the base Popup has opened.
    /// </summary>
    public override void Open()
    {
        base.Open();
        CheckReceivedReward();
    }

    /// <summary>
    /// Starts the overlay only when the manager reports at least one claimable reward. It resets
    /// the cursor state, then calls OnClickReceivedReward once so that the first item appears
    /// without a tap.
    /// </summary>
    private void CheckReceivedReward()
    {
        //Check Received Reward
        listIDReward = XmasEventManager.Instance.GetRewardIdCanGet();
        if (listIDReward.Length > 0)
        {
            currentIDReward = 0;
            countItem = 0;
            rewardChest = false;
            popupReceivedReward.gameObject.SetActive(true);
            runningReceivedReward = true;
            getNewRewardData = false;
            // Every frame while the overlay runs, Esc-back and menu scrolling are switched off
            // again, so they stay off even if something else turns them on between frames.
            Observable.EveryUpdate().Subscribe(_ =>
            {
                if (runningReceivedReward)
                {
                    ZUIManager.Instance.EscIsBack = false;
                    UIMenuManager.Instance.BlockScrollMenu(false);
                }
            }).AddTo(iDisReceivedReward);

            OnClickReceivedReward();
        }
    }

    /// <summary>
    /// Each call shows one item and then moves the cursor. Example: listIDReward is {2, 5}, reward
    /// 2 claims two items and reward 5 claims none. The first call claims 2 and shows item 0. The
    /// next tap shows item 1 and moves to index 1. The next claims 5, draws it from its definition
    /// and moves to index 2. The next finds index 2 past the end, leaves itemRewardData null and
    /// closes the overlay.
    /// </summary>
    private void OnClickReceivedReward()
    {
        // The item shown before this tap was a chest, of the tier just passed; open it now, before
        // the next item replaces it.
        if (rewardChest)
        {
            ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
            var uiReceiveRewardContainer = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
            uiReceiveRewardContainer.ForceOpenShop(XmasEventInfoWrapper.GetXmasReward(listIDReward[currentIDReward - 1]).kindOfReward, maxItemChestOpen);
        }

        // Claims at most once per index. Once the index has run past the list, nothing is claimed
        // and itemRewardData stays null, which leads to the closing branch below.
        if (!getNewRewardData)
        {
            getNewRewardData = true;
            if (currentIDReward < listIDReward.Length)
            {
                itemRewardData = XmasEventManager.Instance.ClaimReward(listIDReward[currentIDReward]);
            }
        }

        // Cleared here so that only a chest drawn by this call sets it again.
        rewardChest = false;
        if (itemRewardData != null)
        {
            //Render
            XmasReward tempReward = XmasEventInfoWrapper.GetXmasReward(listIDReward[currentIDReward]);
            // An empty item list means the reward is drawn from its definition, using its kind's
            // icon and number. Only device, wingman and aircraft kinds are drawn; any other kind
            // leaves the previous icon in place.
            if (itemRewardData.Count == 0)
            {
                if (tempReward.kindOfEnum.Contains(nameof(DeviceKind)))
                {
                    txtAmountRReward.SetText("{0}", tempReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconDeviceKinds[tempReward.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3f;
                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }
                else if (tempReward.kindOfEnum.Contains(nameof(WingmanKind)))
                {
                    txtAmountRReward.SetText("{0}", tempReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconWingManKinds[tempReward.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3f;
                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }
                else if (tempReward.kindOfEnum.Contains(nameof(AircraftKind)))
                {
                    txtAmountRReward.SetText("{0}", tempReward.number);
                    iconRReward.sprite = ResourceChapter.Instance.iconAircraftKinds[tempReward.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3f;
                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }

                // With zero items, countItem becomes 1, which is at least the count of 0, so the
                // cursor moves straight to the next reward.
                NextItemRewardOrNextIDReward();
            }
            else
            {
                // countItem stays below the item count while itemRewardData is set, because
                // NextItemRewardOrNextIDReward resets it when it reaches the count.
                if (countItem < itemRewardData.Count)
                {
                    ItemRewardData data = itemRewardData[countItem];
                    // Whether an item counts as a chest is decided by the reward definition's
                    // kind, not by the item. Chests get a 4x icon and module items a 3x one.
                    if (tempReward.kindOfEnum.Contains("Chest"))
                    {
                        rewardChest = true;
                        txtAmountRReward.SetText("{0}", data.amount);
                        maxItemChestOpen = data.amount;
                        iconRReward.sprite = ResourceChapter.Instance.sprIconContainer[data.kindOfModule];
                        iconRReward.SetNativeSize();
                        iconRReward.rectTransform.sizeDelta *= 4f;
                        iconGoldenModule.gameObject.SetActive(false);
                        iconLocalModule.gameObject.SetActive(false);
                    }
                    else
                    {
                        txtAmountRReward.SetText("{0}", data.amount);
                        // Regular module kinds show their kind icon with the local marker; golden
                        // kinds show a shared golden icon with the golden marker. Any other kind
                        // leaves the icon of the previous item.
                        switch (data.kind)
                        {
                            case GameUnit.ModuleAircraft:
                                iconRReward.sprite = ResourceChapter.Instance.iconAircraftKinds[data.kindOfModule];
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(false);
                                iconLocalModule.gameObject.SetActive(true);
                                break;
                            case GameUnit.ModuleWingman:
                                iconRReward.sprite = ResourceChapter.Instance.iconWingManKinds[data.kindOfModule];
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(false);
                                iconLocalModule.gameObject.SetActive(true);
                                break;
                            case GameUnit.ModuleDevice:
                                iconRReward.sprite = ResourceChapter.Instance.iconDeviceKinds[data.kindOfModule];
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(false);
                                iconLocalModule.gameObject.SetActive(true);
                                break;
                            case GameUnit.ModuleGoldenAircraft:
                                iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenAircraftModule;
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(true);
                                iconLocalModule.gameObject.SetActive(false);
                                break;
                            case GameUnit.ModuleGoldenWingman:
                                iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenWingmanModule;
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(true);
                                iconLocalModule.gameObject.SetActive(false);
                                break;
                            case GameUnit.ModuleGoldenDevice:
                                iconRReward.sprite = ResourceChapter.Instance.sprIconGoldenDeviceModule;
                                iconRReward.SetNativeSize();
                                iconRReward.rectTransform.sizeDelta *= 3f;
                                iconGoldenModule.gameObject.SetActive(true);
                                iconLocalModule.gameObject.SetActive(false);
                                break;
                        }
                    }

                    NextItemRewardOrNextIDReward();
                }
            }
        }
        else
        {
            // Closing branch: the per-frame subscription is disposed first, so the Esc and
            // scrolling settings below are not overwritten on the next frame.
            iDisReceivedReward.Clear();
            popupReceivedReward.gameObject.SetActive(false);
            runningReceivedReward = false;
            if (!rewardChest)
            {
                UIMenuManager.Instance.BlockScrollMenu(true);
                ZUIManager.Instance.EscIsBack = true;
            }
            // Redraws the claimed marks after the claims made in this run.
            ChangeStateItemPrize();
        }
    }

    /// <summary>
    /// Restarts the zoom tween, then steps to the next item. Past the last item it steps to the
    /// next reward index, clearing itemRewardData and the claim flag so that the next tap claims
    /// that reward.
    /// </summary>
    private void NextItemRewardOrNextIDReward()
    {
        DOTween.Restart(tagAnimItemReward);
        countItem++;
        if (countItem >= itemRewardData.Count)
        {
            countItem = 0;
            currentIDReward++;
            getNewRewardData = false;
            itemRewardData = null;
        }
    }

    /// <summary>
    /// Removes the handler added in SetupUI so the manager stops calling into this destroyed popup.
    /// </summary>
    private void OnDestroy()
    {
        XmasEventManager.Instance.OnNumberOfBellChanged -= OnBellChange;
    }

    /// <summary>
    /// Tiers at or below the manager's last claimed index show the claimed mark. For example, index
    /// 5 marks slots 0 to 5 and epic row 1 but not rows 2 or 3; a negative index marks nothing.
    /// </summary>
    private void ChangeStateItemPrize()
    {
        int poolCount = itemRewards.Length;
        int indexLastReceived = XmasEventManager.Instance.GetRewardDatumPointClaimed();
        for (int index = 0; index < poolCount; index++)
        {
            itemRewards[index].iconClaimedReward.SetActive(index <= indexLastReceived);
        }

        itemEpicRewardRow1.iconClaimedReward.SetActive(indexLastReceived >= 3);
        itemEpicRewardRow2.iconClaimedReward.SetActive(indexLastReceived >= 7);
        itemEpicRewardRow3.iconClaimedReward.SetActive(indexLastReceived >= 11);
    }

    /// <summary>
    /// Redraws text, claimed marks and sliders. A segment reads 8 (FIRST_SLIDER_SIZE + 1) when full
    /// and 0 when not reached. In between it reads the fraction of the segment covered times 7 plus
    /// 1.5, so any progress into a segment starts from 1.5.
    /// </summary>
    private void OnBellChange()
    {
        //Text
        txtCurrentNumberBell.SetText("{0}", XmasEventManager.Instance.NumberOfBell);
        //Reward
        ChangeStateItemPrize();
        //Progress
        int numBellPlayerHad = XmasEventManager.Instance.NumberOfBell;
        const int FIRST_SLIDER_SIZE = 7;
        float deltaNextSlider = 1.5f;
        // Example with maxProgress {100, 250, 500} and 175 bells: slider 0 is 8, slider 1 is 75 /
        // 150 * 7 + 1.5 = 5, and slider 2 is 0.
        if (numBellPlayerHad >= maxProgress[0])
        {
            sliderProgressEvents[0].value = FIRST_SLIDER_SIZE + 1;
            if (numBellPlayerHad >= maxProgress[1])
            {
                sliderProgressEvents[1].value = FIRST_SLIDER_SIZE + 1;
                if (numBellPlayerHad >= maxProgress[2])
                {
                    sliderProgressEvents[2].value = FIRST_SLIDER_SIZE + 1;
                }
                else
                {
                    sliderProgressEvents[2].value = ((float)(numBellPlayerHad - maxProgress[1]) / (maxProgress[2] - maxProgress[1])) * FIRST_SLIDER_SIZE + deltaNextSlider;
                }
            }
            else
            {
                sliderProgressEvents[1].value = ((float)(numBellPlayerHad - maxProgress[0]) / (maxProgress[1] - maxProgress[0])) * FIRST_SLIDER_SIZE + deltaNextSlider;
                sliderProgressEvents[2].value = 0;
            }
        }
        else
        {
            // With zero bells the first slider sits at 0 rather than at the 1.5 offset.
            if (numBellPlayerHad != 0)
            {
                sliderProgressEvents[0].value = ((float)numBellPlayerHad / maxProgress[0]) * FIRST_SLIDER_SIZE + deltaNextSlider;
            }
            else
            {
                sliderProgressEvents[0].value = 0;
            }

            sliderProgressEvents[1].value = 0;
            sliderProgressEvents[2].value = 0;
        }

        // The bell icons of segments 1 and 2 are hidden only when their slider reads exactly 1. A
        // Unity slider clamps its value to its own min and max, so the value read also depends on
        // that range.
        if (sliderProgressEvents[1].value != 1)
        {
            rectIconBells[1].gameObject.SetActive(true);
        }
        else
        {
            rectIconBells[1].gameObject.SetActive(false);
        }

        if (sliderProgressEvents[2].value != 1)
        {
            rectIconBells[2].gameObject.SetActive(true);
        }
        else
        {
            rectIconBells[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes through ZUIManager's back handling; shortcut buttons call this before navigating.
    /// </summary>
    public void Back()
    {
        ZUIManager.Instance.Back();
    }

    /// <summary>
    /// Opens the shop popup, then switches the now-current popup to tab 3.
    /// </summary>
    public void OpenShopGem()
    {
        ZUIManager.Instance.OpenPopup("UI-PanelShop");
        ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>().ForceOpenTabShop(3);
    }

    public void OpenShopEnergy()
    {
        ZUIManager.Instance.OpenPopup("UI-ShopEnergy");
    }

    /// <summary>
    /// One reward slot's widgets, filled in the Inspector. Serializable lets Unity show and save it
    /// inside the arrays and fields above.
    /// </summary>
    [Serializable]
    public class ItemReward
    {
        /// <summary>
        /// Shows the tier's point target; epic rows take it from their own tier index.
        /// </summary>
        public TextMeshProUGUI txtProgressTarget;
        public Image imgIcon;
        public TextMeshProUGUI txtAmountReward;
        /// <summary>
        /// ChangeStateItemPrize turns this on once the tier is claimed.
        /// </summary>
        public GameObject iconClaimedReward;
    }
}
