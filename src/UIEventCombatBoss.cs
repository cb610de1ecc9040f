/*
 * Runs a boss combat event popup. It shows the event countdown and energy, and lets the player
 * start the boss fight with energy or, failing that, gems. It reveals three reward tier buttons
 * with staggered Spine animations and opens a detail popup listing each tier's four rewards.
 * SetupUI wires every button and fills the per-tier reward and enemy lists, and OpenPopupReward
 * indexes those lists, so SetupUI has to run first. Open pays out pending combat gold and gems,
 * animates the tiers, then starts a claim flow that steps through claimable reward IDs one item
 * per claim click, keeping its cursors and flags in fields between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TMPro;
using UI;
using SkyGameKit;

/// <summary>
/// Holds inspector references for the main panel and four child panels (reward info, mission,
/// received reward, not enough item), plus the claim-flow state kept between clicks.
/// </summary>
public class UIEventCombatBoss : Popup
{
    /// <summary>
    /// Given the event end date in SetupUI, from which it counts down.
    /// </summary>
    public ClockCountDownToTargetDayUseUTC textTimerEvent;

    /// <summary>
    /// Set on each Open to the current event energy count.
    /// </summary>
    public TMPro.TextMeshProUGUI txtCurrentItem;

    /// <summary>
    /// SetupUI wires indices 0, 1 and 2, so at least three buttons are required. Each one closes
    /// this popup and then moves the main menu.
    /// </summary>
    public Button[] btnGoMissions;

    /// <summary>
    /// Its child 0 holds the label text, rebuilt on each Open as the play term plus the energy
    /// cost.
    /// </summary>
    public Button btnPlay;

    [Header("Group Button Reward")]
    public RectTransform fxShineBtnOpenRewards;
    /// <summary>
    /// One overlay per tier. An overlay is shown only for tiers whose index is below the boss's
    /// current compartment.
    /// </summary>
    public RectTransform[] overlayBtnClaimedRewards;
    /// <summary>
    /// Button j opens OpenPopupReward(j). Only indices 0 to 2 match a reward row list, and Open
    /// reveals exactly three of them.
    /// </summary>
    public Button[] btnOpenRewards;
    /// <summary>
    /// Indices 0 to 2 are animated in Open, one per tier button.
    /// </summary>
    public Spine.Unity.SkeletonGraphic[] skeGraphicOpenRewards;

    [Header("Popup Info Rewards")]
    public Popup popupReward;
    /// <summary>
    /// The fields down to iconModuleRWEpic fill the fourth, epic slot of the reward info popup.
    /// </summary>
    public TextMeshProUGUI txtNameRewardEpic;
    public Image iconRewardEpic;
    public TextMeshProUGUI txtAmountRewardEpic;
    /// <summary>
    /// Shown only when the epic reward is a whole unit, meaning its kindOfDeterminedModule is
    /// negative.
    /// </summary>
    public Slider starRewardEpic;
    /// <summary>
    /// Shown only when the epic reward is a module, meaning its kindOfDeterminedModule is zero or
    /// more.
    /// </summary>
    public RectTransform iconModuleRWEpic;
    /// <summary>
    /// Icons for reward slots 0 to 2. Each icon's parent carries the slot's Button, and that
    /// parent's child 2 is the claimed marker.
    /// </summary>
    public Image[] iconRWs;
    /// <summary>
    /// Amount labels for reward slots 0 to 2, filled with each row's number.
    /// </summary>
    public TextMeshProUGUI[] txtAmountRWs;

    [Header("Popup Mission")]
    public Popup popupMission;

    /// <summary>
    /// Set up in SetupUI and advanced every LateUpdate while popupMission is active.
    /// </summary>
    public ScrollSnapExtension.ScrollSnapMenu  scrollMission;

    [Header("Popup Receive Reward")]
    public RectTransform popupReceivedReward;
    /// <summary>
    /// Badge shown for golden module items.
    /// </summary>
    public RectTransform iconGoldenModule;
    /// <summary>
    /// Badge shown for ordinary module items.
    /// </summary>
    public RectTransform iconLocalModule;
    public Image iconRReward;
    public TextMeshProUGUI txtAmountRReward;
    /// <summary>
    /// Each click calls OnClickReceivedReward, which advances the claim flow by one item.
    /// </summary>
    public Button btnClaimRReward;

    [Header("Popup Not Enough Item")]
    public Popup popupNotEnoughItem;
    /// <summary>
    /// Its listener is replaced on every failed play attempt. It spends gems and loads the boss
    /// scene.
    /// </summary>
    public Button btnBuyEnergy;
    /// <summary>
    /// Hidden each time the not-enough popup opens and shown after a gem purchase fails.
    /// </summary>
    public GameObject notEnoughGemText;
    /// <summary>
    /// Position in listIDReward, not a reward ID itself. It only moves forward during one claim
    /// flow.
    /// </summary>
    private int currentIDReward;
    /// <summary>
    /// Position in itemRewardData of the next item to show for the current reward ID.
    /// </summary>
    private int countItem;

    /// <summary>
    /// Reward IDs that can be claimed, fetched once when the flow starts in CheckReceivedReward.
    /// </summary>
    private List<int> listIDReward;
    /// <summary>
    /// While true, the per-frame subscription keeps the Esc back action off and calls
    /// BlockScrollMenu(false).
    /// </summary>
    private bool runningReceivedReward;
    /// <summary>
    /// True when the item just displayed came from a chest row. It is read on the next click to
    /// open the container popup.
    /// </summary>
    private bool rewardChest;
    /// <summary>
    /// Amount carried by the last chest item shown. It is passed on to the container popup.
    /// </summary>
    private int maxItemChestOpen;
    /// <summary>
    /// Items returned by ClaimReward for the current ID. Null means no claim is loaded, and that
    /// ends the flow.
    /// </summary>
    private List<ItemRewardData> itemRewardData;
    /// <summary>
    /// Ensures ClaimReward is called once per reward ID. NextItemRewardOrNextIDReward clears it
    /// when it moves to the next ID.
    /// </summary>
    private bool getNewRewardData;

    /// <summary>
    /// Filled in SetupUI with boss enemies 0 to 3. The next two lists take enemies 4 to 7 and 8 to
    /// 11. Each enemy's isCollectReward marks the reward slot in the same position as claimed.
    /// </summary>
    private List<CombatEventManager.EnemyInBossInfo> lstEnemyState1 = new List<CombatEventManager.EnemyInBossInfo>();
    private List<CombatEventManager.EnemyInBossInfo> lstEnemyState2 = new List<CombatEventManager.EnemyInBossInfo>();
    private List<CombatEventManager.EnemyInBossInfo> lstEnemyState3 = new List<CombatEventManager.EnemyInBossInfo>();

    /// <summary>
    /// Reward rows for IDs 0 to 3 (tier 0). The next two lists take IDs 4 to 7 and 8 to 11. Element
    /// 3 of each list is the epic slot.
    /// </summary>
    private List<XmasReward> lstRowReward1 = new List<XmasReward>();
    private List<XmasReward> lstRowReward2 = new List<XmasReward>();
    private List<XmasReward> lstRowReward3 = new List<XmasReward>();

    /// <summary>
    /// Holds the per-frame subscription made by CheckReceivedReward. Clear disposes it when the
    /// flow ends, and the container stays usable for the next Open.
    /// </summary>
    private CompositeDisposable iDisReceivedReward = new CompositeDisposable();
    /// <summary>
    /// DOTween id of the zoom tween restarted each time a new reward item is shown.
    /// </summary>
    private const string tagAnimItemReward = "ZoomGroupIconReceivedReward";

    /// <summary>
    /// indexReward must be 0, 1 or 2, and it picks one of the three row lists. Slots 0 to 2 are
    /// filled into iconRWs and txtAmountRWs, and slot 3 into the epic fields. A second pass then
    /// shows the claimed markers from the matching enemy states.
    /// </summary>
    void OpenPopupReward(int indexReward)
    {
        ZUIManager.Instance.OpenPopup(popupReward);

        // Declared outside the loop, so the epic-slot click handlers capture this one variable. It
        // still holds slot 3's row at click time because slot 3 is the last one assigned.
        XmasReward dataRowReward = null;

		for (int i = 0; i < 4; i++)
        {
            // Copy of i for the click handler. The for loop's i is one shared variable and equals
            // 4 by the time any click runs.
            int indexIcon = i;

            switch (indexReward)
            {
                case 0:
                    {
                        dataRowReward = lstRowReward1[i];
                        break;
                    }

                case 1:
                    {
                        dataRowReward = lstRowReward2[i];
                        break;
                    }

                case 2:
                    {
                        dataRowReward = lstRowReward3[i];
                        break;
                    }
            }

            // Slots 0 to 2 are the regular grid. Slot 3 goes to the epic display.
            if (i < 3)
            {
    			// Rows whose kindOfEnum matches neither GameUnit nor Chest keep whatever icon and
    			// listener the slot already had. Only their amount is updated.
    			if (dataRowReward.kindOfEnum.Contains("GameUnit"))
                {
                    MoreMountains.Tools.Singleton<EzDataBindingMenu>.Instance.SetupImageWithGameUnit(iconRWs[i], (GameUnit)dataRowReward.kindOfReward);
                    iconRWs[i].rectTransform.sizeDelta *= 2;

                    // The clickable Button is the icon's parent object.
                    Button btnClick = iconRWs[i].transform.parent.GetComponent<Button>();

                    // Cleared before adding because this method runs on every tier click. Without
                    // the clear, handlers from earlier tiers would pile up.
                    btnClick.onClick.RemoveAllListeners();
                    btnClick.onClick.AddListener(() =>
                    {
                        UIPopupInfoMini.ForceOpen();

                        // Tiers 0 and 1 map a slot to a mini-popup kind; tier 2 takes it from the
                        // slot's own unit, as its icon does.
                        switch (indexReward)
                        {
                            case 0:
                                {
                                    switch (indexIcon)
                                    {
                                        case 0:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenAircraftModule, 0);
                                                break;
                                            }

                                        case 1:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenWingmanModule, 0);
                                                break;
                                            }

                                        case 2:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenDeviceModule, 0);
                                                break;
                                            }
                                    }

                                    break;
                                }

                            case 1:
                                {
                                    switch (indexIcon)
                                    {
                                        case 0:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomAircraftModule, 0);
                                                break;
                                            }

                                        case 1:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomWingmanModule, 0);
                                                break;
                                            }

                                        case 2:
                                            {
                                                Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomDeviceModule, 0);
                                                break;
                                            }
                                    }

                                    break;
                                }

                            case 2:
                                {
                                    // Reads the row through indexIcon rather than dataRowReward.
                                    // By click time dataRowReward has moved on to slot 3.
                                    switch ((GameUnit)lstRowReward3[indexIcon].kindOfReward)
                                    {
                                        case GameUnit.ModuleAircraft:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomAircraftModule, 0);
                                            break;
                                        case GameUnit.ModuleWingman:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomWingmanModule, 0);
                                            break;
                                        case GameUnit.ModuleDevice:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.RandomDeviceModule, 0);
                                            break;
                                        case GameUnit.ModuleGoldenAircraft:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenAircraftModule, 0);
                                            break;
                                        case GameUnit.ModuleGoldenWingman:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenWingmanModule, 0);
                                            break;
                                        case GameUnit.ModuleGoldenDevice:
                                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.GoldenDeviceModule, 0);
                                            break;
                                    }

                                    break;
                                }
                        }
                    });
                }
                else if (dataRowReward.kindOfEnum.Contains("Chest"))
                {
                    // sprIconContainer is indexed by the row's kindOfReward. SetNativeSize resets
                    // the size before it is tripled.
                    iconRWs[i].sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[dataRowReward.kindOfReward];
                    iconRWs[i].SetNativeSize();
                    iconRWs[i].rectTransform.sizeDelta *= 3;

                    Button btnClick = iconRWs[i].transform.parent.GetComponent<Button>();

                    btnClick.onClick.RemoveAllListeners();
                    btnClick.onClick.AddListener(() =>
                    {
                        UIPopupInfoMini.ForceOpen();
                        Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.Container, 0);
                    });
                }

                txtAmountRWs[i].SetText("{0}", dataRowReward.number);
            }
            else
            {
				if (dataRowReward.kindOfEnum.Contains("DeviceKind"))
                {
                    // Negative means the whole unit named by kindOfReward, with the star bar
                    // shown. Zero or more names the unit by kindOfDeterminedModule, appends a
                    // localized module title and shows the module badge. The wingman and aircraft
                    // branches below follow the same split.
                    if (dataRowReward.kindOfDeterminedModule < 0)
                    {
                        starRewardEpic.gameObject.SetActive(true);
                        iconModuleRWEpic.gameObject.SetActive(false);

                        txtNameRewardEpic.SetText(Singleton<DeviceHandler>.Instance.GetDeviceInfo((DeviceKind)dataRowReward.kindOfReward).name);
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[dataRowReward.kindOfReward];
                        iconRewardEpic.SetNativeSize();
                        iconRewardEpic.rectTransform.sizeDelta *= 3;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            // The kind is set on the mini popup before ShowPopupMini so that the
                            // popup shows this device.
                            Singleton<UIPopupInfoMini>.Instance.deviceKind = (DeviceKind)dataRowReward.kindOfReward;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.DevicePlatinumTools, 0);
                        });
                    }
                    else
                    {
                        starRewardEpic.gameObject.SetActive(false);
                        iconModuleRWEpic.gameObject.SetActive(true);

                        // The module variant's name is the unit name, then " - ", then the
                        // localized device module title.
                        txtNameRewardEpic.SetText(Singleton<DeviceHandler>.Instance.GetDeviceInfo((DeviceKind)dataRowReward.kindOfDeterminedModule).name + " - " + I2.Loc.LocalizationManager.GetTermTranslation("shop_module_device_title"));
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[dataRowReward.kindOfDeterminedModule];
                        iconRewardEpic.SetNativeSize();
                        iconRewardEpic.rectTransform.sizeDelta *= 3;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            Singleton<UIPopupInfoMini>.Instance.deviceKind = (DeviceKind)dataRowReward.kindOfDeterminedModule;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XDeviceModule, 0);
                        });
                    }
                }
                else if (dataRowReward.kindOfEnum.Contains("WingmanKind"))
                {
                    if (dataRowReward.kindOfDeterminedModule < 0)
                    {
                        starRewardEpic.gameObject.SetActive(true);
                        iconModuleRWEpic.gameObject.SetActive(false);

                        txtNameRewardEpic.SetText(Singleton<WingmanHandler>.Instance.GetWingmanInfo((WingmanKind)dataRowReward.kindOfReward).name);
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[dataRowReward.kindOfReward];
                        iconRewardEpic.SetNativeSize();
                        // Wingman icons are doubled rather than tripled like the device and
                        // aircraft icons.
                        iconRewardEpic.rectTransform.sizeDelta *= 2;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            Singleton<UIPopupInfoMini>.Instance.wingmanKind = (WingmanKind)dataRowReward.kindOfReward;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.WingmanPlatinumTools, 0);
                        });
                    }
                    else
                    {
                        starRewardEpic.gameObject.SetActive(false);
                        iconModuleRWEpic.gameObject.SetActive(true);

                        txtNameRewardEpic.SetText(Singleton<WingmanHandler>.Instance.GetWingmanInfo((WingmanKind)dataRowReward.kindOfDeterminedModule).name + " - " + I2.Loc.LocalizationManager.GetTermTranslation("shop_module_wingman_title"));
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[dataRowReward.kindOfDeterminedModule];
                        iconRewardEpic.SetNativeSize();
                        iconRewardEpic.rectTransform.sizeDelta *= 2;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            Singleton<UIPopupInfoMini>.Instance.wingmanKind = (WingmanKind)dataRowReward.kindOfDeterminedModule;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XWingmanModule, 0);
                        });
                    }
                }
                else if (dataRowReward.kindOfEnum.Contains("AircraftKind"))
                {
                    if (dataRowReward.kindOfDeterminedModule < 0)
                    {
                        starRewardEpic.gameObject.SetActive(true);
                        iconModuleRWEpic.gameObject.SetActive(false);

                        txtNameRewardEpic.SetText(Singleton<AircraftHandler>.Instance.GetAircraftInfo((AircraftKind)dataRowReward.kindOfReward).name);
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[dataRowReward.kindOfReward];
                        iconRewardEpic.SetNativeSize();
                        iconRewardEpic.rectTransform.sizeDelta *= 3;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            Singleton<UIPopupInfoMini>.Instance.aircraftKind = (AircraftKind)dataRowReward.kindOfReward;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.AircraftPlatinumTools, 0);
                        });
                    }
                    else
                    {
                        starRewardEpic.gameObject.SetActive(false);
                        iconModuleRWEpic.gameObject.SetActive(true);

                        txtNameRewardEpic.SetText(Singleton<AircraftHandler>.Instance.GetAircraftInfo((AircraftKind)dataRowReward.kindOfDeterminedModule).name + " - " + I2.Loc.LocalizationManager.GetTermTranslation("shop_module_aircraft_title"));
                        iconRewardEpic.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[dataRowReward.kindOfDeterminedModule];
                        iconRewardEpic.SetNativeSize();
                        iconRewardEpic.rectTransform.sizeDelta *= 3;

                        Button btnClick = iconRewardEpic.transform.parent.GetComponent<Button>();

                        btnClick.onClick.RemoveAllListeners();
                        btnClick.onClick.AddListener(() =>
                        {
                            UIPopupInfoMini.ForceOpen();
                            Singleton<UIPopupInfoMini>.Instance.aircraftKind = (AircraftKind)dataRowReward.kindOfDeterminedModule;
                            Singleton<UIPopupInfoMini>.Instance.ShowPopupMini(UIPopupInfoMini.PopupMiniKind.XAircraftModule, 0);
                        });
                    }
                }

                // Written whatever the epic row's kind is. A kind outside the three checked above
                // leaves the previous name and icon in place.
                txtAmountRewardEpic.SetText("{0}", dataRowReward.number);
            }
		}

		// Enemy state i sits in the same position as reward slot i. For example, tier 1 slot 3
		// pairs with listEnemies[7].
		CombatEventManager.EnemyInBossInfo dataRowEnemyState = null;

		for (int i = 0; i < 4; i++)
        {
            switch (indexReward)
            {
                case 0:
                    {
                        dataRowEnemyState = lstEnemyState1[i];
                        break;
                    }

                case 1:
                    {
                        dataRowEnemyState = lstEnemyState2[i];
                        break;
                    }

                case 2:
                    {
                        dataRowEnemyState = lstEnemyState3[i];
                        break;
                    }
            }

            if (i < 3)
			{
				for (int j = 0; j < 3; j++)
				{
					// Child 2 of the slot's button is the claimed marker, shown when the paired
					// enemy's isCollectReward is set.
					iconRWs[i].transform.parent.GetChild(2).gameObject.SetActive(dataRowEnemyState.isCollectReward);
				}
			}
			else
			{
				// The epic button's claimed marker is its child 4.
				iconRewardEpic.transform.parent.GetChild(4).gameObject.SetActive(dataRowEnemyState.isCollectReward);
			}
		}
    }

    /// <summary>
    /// Open does not call SetupUI itself. It refreshes the counters, pays out pending combat
    /// currency, reveals the tier buttons over about 3.4 s and then starts the claim flow.
    /// </summary>
    public override void Open()
    {
        base.Open();

        // Defers the first-open mission check by one frame.
        StartCoroutine(CoroutineFirstOpenUIEventCombarBoss());

        txtCurrentItem.SetText("{0}", Singleton<CombatEventManager>.Instance.NumberOfEventEnergy);
        // For example, with a cost of 5 the label reads the localized play term followed by " 5".
        btnPlay.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(I2.Loc.ScriptLocalization.key_play + " " + CombatEventManager.number_of_event_energy_use_to_fight_boss);

        // Number of tiers already passed. The overlays cover tiers below this index, and the shine
        // marks the tier at this index.
        int indexCompartment = Singleton<CombatEventManager>.Instance.CombatEventBoss.currentCompartment;

        // Hidden here so that the shine and overlays appear only after the reveal delay below.
        fxShineBtnOpenRewards.gameObject.SetActive(false);
        for (int j = 0; j < overlayBtnClaimedRewards.Length; j++)
        {
            overlayBtnClaimedRewards[j].gameObject.SetActive(false);
        }

        // Worked example: with compartment 1, after 2.2 s the shine moves onto button 1 and only
        // overlay 0 is shown.
        System.Action<float> AnimationUnlockedReward = delayActiveClaimed =>
        {
            this.Delay(delayActiveClaimed, () =>
                {
                    if (indexCompartment < 3)
                    {
                        fxShineBtnOpenRewards.transform.position = btnOpenRewards[indexCompartment].transform.position;
                        fxShineBtnOpenRewards.gameObject.SetActive(true);
                    }

                    for (int j = 0; j < overlayBtnClaimedRewards.Length; j++)
                    {
                        overlayBtnClaimedRewards[j].gameObject.SetActive(j < indexCompartment);
                    }
                });
        };

        // Delays of 1.1, 2.2 and 3.4 s match the times buttons 0, 1 and 2 appear below. The shine
        // therefore shows up together with the button it sits on. A compartment of 3 or more
        // matches no case, so no shine or overlays are shown.
        switch (indexCompartment)
        {
            case 0:
                {
                    AnimationUnlockedReward(1f + 0.1f);
                    break;
                }

            case 1:
                {
                    AnimationUnlockedReward(2f + 0.2f);
                    break;
                }

            case 2:
                {
                    AnimationUnlockedReward(3f + 0.4f);
                    break;
                }
        }

        // Gold earned in the last combat run is credited here and the counter reset to 0, so a
        // later Open does not pay it again.
        int total = PersistentSingleton<GameStatistic>.Instance.combatMoney;
        if (total > 0)
        {
            MoreMountains.Tools.Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, Vector3.zero);
            Singleton<GameUnitWrapper>.Instance.AddMoney(total);

            PersistentSingleton<GameStatistic>.Instance.combatMoney = 0;
            //Save nothing, because we already save for new total money in AddMoney Func, we use for logging only
            LogResourceManager.LogResource("source", "complete_combat_event", "stage_endless", "gold", total);
        }

        // Same payout for gems, using the separate combatGem counter.
        total = PersistentSingleton<GameStatistic>.Instance.combatGem;
        if (total > 0)
        {
            MoreMountains.Tools.Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, Vector3.zero);
            Singleton<GameUnitWrapper>.Instance.AddGem(total);

            PersistentSingleton<GameStatistic>.Instance.combatGem = 0;
            //Save nothing, because we already save for new total gem in AddGem Func, we use for logging only
            LogResourceManager.LogResource("source", "complete_combat_event", "stage_endless", "gem", total);
        }

		// All tier buttons start hidden and appear one by one in the delay chain below.
		for (int j = 0; j < btnOpenRewards.Length; j++)
        {
            btnOpenRewards[j].gameObject.SetActive(false);
        }

        // All three start at "off". Tier 0 then queues its reveal right away and loops "animation
        // idle" after it. Tiers 1 and 2 start at 1.1 s and 2.2 s, each just as the button before
        // them appears.
        skeGraphicOpenRewards[0].AnimationState.SetAnimation(0, "off", false);
        skeGraphicOpenRewards[1].AnimationState.SetAnimation(0, "off", false);
        skeGraphicOpenRewards[2].AnimationState.SetAnimation(0, "off", false);
        skeGraphicOpenRewards[0].AnimationState.AddAnimation(0, "animation", false, 0);
        skeGraphicOpenRewards[0].AnimationState.AddAnimation(0, "animation idle", true, 0);

		// Buttons appear at 1.1 s, 2.2 s (1.1 + 1.1) and 3.4 s (2.2 + 1.2).
		this.Delay(1f + 0.1f, () =>
		{
			btnOpenRewards[0].gameObject.SetActive(true);

            skeGraphicOpenRewards[1].AnimationState.SetAnimation(0, "animation", false);
			skeGraphicOpenRewards[1].AnimationState.AddAnimation(0, "animation idle", true, 0);
			this.Delay(1f + 0.1f, () =>
			{
				btnOpenRewards[1].gameObject.SetActive(true);

                skeGraphicOpenRewards[2].AnimationState.SetAnimation(0, "animation", false);
                skeGraphicOpenRewards[2].AnimationState.AddAnimation(0, "animation idle", true, 0);
				this.Delay(1f + 0.2f, () =>
				{
					btnOpenRewards[2].gameObject.SetActive(true);
				});
			});
		});

        // Starts the claim flow at once, so the received-reward panel shows while the tiers are
        // still animating.
        CheckReceivedReward();
    }


    /// <summary>
    /// Opens the mission popup only the first time the event screen is opened, tracked by a saved
    /// flag.
    /// </summary>
    private IEnumerator CoroutineFirstOpenUIEventCombarBoss()
    {
        // Waits one frame after Open before checking.
        yield return null;

        // A missing key counts as never opened.
        bool isOpenFirstUIEventCombatBoss = SaveLoadHandler.Exist("OpenFistUIEventCombatBoss")
                                            ? SaveLoadHandler.Load<bool>("OpenFistUIEventCombatBoss") : false;
        if (!isOpenFirstUIEventCombatBoss)
        {
            //Mark Save Open First UICombatBoss
            SaveLoadHandler.Save("OpenFistUIEventCombatBoss", true);

            OpenPopupMission();
        }
    }

    public void OpenPopupMission()
    {
        ZUIManager.Instance.OpenPopup(popupMission);
    }

    /// <summary>
    /// Run it once per instance. Every call appends four more entries to each list and adds another
    /// listener to btnPlay, btnGoMissions and btnClaimRReward.
    /// </summary>
    public void SetupUI()
    {
        textTimerEvent.SetTargetDate(Singleton<CombatEventManager>.Instance.GetEndDate());

        btnPlay.onClick.AddListener(delegate()
        {
            // When FightBoss returns false, the not-enough popup opens instead of the boss scene.
            if (Singleton<CombatEventManager>.Instance.FightBoss())
            {
                Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("CombatBossEventA");
            }
            else
            {
                ZUIManager.Instance.OpenPopup(popupNotEnoughItem);
                // Clears any gem error left over from an earlier attempt.
                notEnoughGemText.SetActive(false);

                btnBuyEnergy.onClick.RemoveAllListeners();
                btnBuyEnergy.onClick.AddListener(() =>
                {
                    // MinusGem returning false means the gems were not taken. The error text then
                    // stays up and no scene loads.
                    if(Singleton<GameUnitWrapper>.Instance.MinusGem(CombatEventManager.number_of_gem_use_to_buy_energy))
                    {
                        // The gem spend is logged as a sink only after it succeeds, and the scene
                        // then loads directly.
                        LogResourceManager.LogResource("sink", "play_combat_event", "play_combat", "gem", CombatEventManager.number_of_gem_use_to_buy_energy);
                        Singleton<LoadingManager>.Instance.LoadingSceneWithAnimation("CombatBossEventA");
                    }
                    else
                    {
                        notEnoughGemText.SetActive(true);
                    }
                });
            }
        });

        for (int i = 0; i < btnOpenRewards.Length; i++)
        {
            // Per-iteration copy so that each button opens its own tier rather than the loop's
            // final index.
            int clickIndexReward = i;

            btnOpenRewards[clickIndexReward].onClick.RemoveAllListeners();
            btnOpenRewards[clickIndexReward].onClick.AddListener(() =>
            {
                OpenPopupReward(clickIndexReward);
            });
        }

        // Each go-mission button first closes this popup with Back, then moves the main menu.
        // Button 0 goes to index 2 and the chapter select menu, button 1 to index 1, and button 2
        // to index 0 with shop tab 1.
        btnGoMissions[0].onClick.AddListener(() =>
        {
            Back();
            Singleton<UIMenuManager>.Instance.scrollSnap.MoveToIndex(2);
            ZUIManager.Instance.OpenMenu("UISelectChapterManager");
        });

        btnGoMissions[1].onClick.AddListener(() =>
        {
            Back();
            Singleton<UIMenuManager>.Instance.scrollSnap.SnapToIndex(1);
        });

        btnGoMissions[2].onClick.AddListener(() =>
        {
            Back();
            Singleton<UIMenuManager>.Instance.scrollSnap.SnapToIndex(0);
            Singleton<UIMenuManager>.Instance.uiShop.GetComponent<PanelShop>().ForceOpenTabShop(1);
        });

        // Must run before LateUpdate calls UpdateLerp on the scroll.
        scrollMission.SetupSnap();

        // Reward IDs 0 to 3 form tier 0, 4 to 7 tier 1 and 8 to 11 tier 2, so listEnemies needs at
        // least 12 entries.
        for (int i = 0; i < 4; i++)
        {
            int iconIndex = i;

            lstRowReward1.Add(CombatEventWrapper.GetReward(iconIndex));
            lstEnemyState1.Add(Singleton<CombatEventManager>.Instance.CombatEventBoss.listEnemies[iconIndex]);
        }

        for (int i = 4; i < 8; i++)
        {
            int iconIndex = i;

            lstRowReward2.Add(CombatEventWrapper.GetReward(iconIndex));
            lstEnemyState2.Add(Singleton<CombatEventManager>.Instance.CombatEventBoss.listEnemies[iconIndex]);
        }

        for (int i = 8; i < 12; i++)
        {
            int iconIndex = i;

            lstRowReward3.Add(CombatEventWrapper.GetReward(iconIndex));
            lstEnemyState3.Add(Singleton<CombatEventManager>.Instance.CombatEventBoss.listEnemies[iconIndex]);
        }

        // Each click moves the claim flow on by one reward item.
        btnClaimRReward.onClick.AddListener(() =>
        {
            OnClickReceivedReward();
        });
    }

    /// <summary>
    /// Moves the mission scroll only while its popup is showing.
    /// </summary>
    void LateUpdate()
    {
        if (popupMission.gameObject.activeSelf)
        {
            scrollMission.UpdateLerp();
        }
    }

    /// <summary>
    /// Child 3 of the mission scroll is shown only while the scroll's actualIndex is 3 and hidden
    /// otherwise.
    /// </summary>
    public void CheckAutoClosePopupMission()
    {
        if (scrollMission.actualIndex == 3)
        {
            scrollMission.transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            scrollMission.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    #region Logic Receive Reward
    /// <summary>
    /// An empty list does nothing, and the panel is left as it was. Otherwise the cursors and flags
    /// are reset, the panel is shown, and the first item is displayed at once.
    /// </summary>
    private void CheckReceivedReward()
    {
        listIDReward = Singleton<CombatEventManager>.Instance.GetListRewardIDCanClaim();

        if (listIDReward.Count > 0)
        {
            currentIDReward = 0;
            countItem = 0;
            rewardChest = false;

            popupReceivedReward.gameObject.SetActive(true);

            runningReceivedReward = true;
            getNewRewardData = false;

            // Re-applies every frame, while the flow runs, the Esc-back disable and the
            // BlockScrollMenu(false) call. The end of the flow calls BlockScrollMenu(true) and
            // turns Esc-back back on.
            Observable.EveryUpdate().Subscribe(_ =>
                {
                    if (runningReceivedReward)
                    {
                        ZUIManager.Instance.EscIsBack = false;
                        Singleton<UIMenuManager>.Instance.BlockScrollMenu(false);
                    }
                })
                .AddTo(iDisReceivedReward);

            // Called directly so the first item shows without a click.
            OnClickReceivedReward();
        }
    }

    private void OnClickReceivedReward()
    {
        // rewardChest describes the item shown on the previous call. The container popup therefore
        // opens for the chest the player just confirmed, before the next item is loaded.
        // maxItemChestOpen is the amount that chest item carried, and the ID just passed gives its kind.
        if (rewardChest)
        {
            ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
            PopupReceiveRewardContainer popup = ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
            // With one item per chest ID, showing that item already advanced currentIDReward, so
            // currentIDReward - 1 is the chest's own index.
            popup.ForceOpenShop(CombatEventWrapper.GetReward(listIDReward[currentIDReward - 1]).kindOfReward, maxItemChestOpen);
        }

        // Claims the current ID only once, then reuses its item list on the following clicks. When
        // the index has run past the list, itemRewardData stays null and the flow ends below.
        if (!getNewRewardData)
        {
            getNewRewardData = true;

            if (currentIDReward < listIDReward.Count)
            {
                itemRewardData = Singleton<CombatEventManager>.Instance.ClaimReward(listIDReward[currentIDReward]);
            }
        }

        // Cleared here so that only a chest shown during this call sets it again.
        rewardChest = false;

        // Trace when the last item is a chest. The click after it opens the container popup, finds
        // no further ID to claim, keeps itemRewardData null and closes the panel, all in the same
        // click.
        if (itemRewardData != null)
        {
            XmasReward row = CombatEventWrapper.GetReward(listIDReward[currentIDReward]);

            // An empty claim still shows the row's own icon and number.
            // NextItemRewardOrNextIDReward then moves straight to the next ID, because countItem 1
            // is at least the count of 0.
            if (itemRewardData.Count == 0)
            {
                if (row.kindOfEnum.Contains("DeviceKind"))
                {
                    txtAmountRReward.SetText("{0}", row.number);
                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[row.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3;

                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }
                else if (row.kindOfEnum.Contains("WingmanKind"))
                {
                    txtAmountRReward.SetText("{0}", row.number);
                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[row.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3;

                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }
                else if (row.kindOfEnum.Contains("AircraftKind"))
                {
                    txtAmountRReward.SetText("{0}", row.number);
                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[row.kindOfReward];
                    iconRReward.SetNativeSize();
                    iconRReward.rectTransform.sizeDelta *= 3;

                    iconGoldenModule.gameObject.SetActive(false);
                    iconLocalModule.gameObject.SetActive(false);
                }

                NextItemRewardOrNextIDReward();
            }
            else
            {
                if (countItem < itemRewardData.Count)
                {
                    ItemRewardData reward = itemRewardData[countItem];

                    // Whether an item counts as a chest comes from the row's kindOfEnum, not from
                    // the item. Chest icons are scaled by 4 rather than 3.
                    if (row.kindOfEnum.Contains("Chest"))
                    {
                        rewardChest = true;

                        txtAmountRReward.SetText("{0}", reward.amount);
                        maxItemChestOpen = reward.amount;

                        iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[reward.kindOfModule];
                        iconRReward.SetNativeSize();
                        iconRReward.rectTransform.sizeDelta *= 4;

                        iconGoldenModule.gameObject.SetActive(false);
                        iconLocalModule.gameObject.SetActive(false);
                    }
                    else
                    {
                        txtAmountRReward.SetText("{0}", reward.amount);

                        // Ordinary modules use a per-kind icon with the local badge. Golden
                        // modules use one fixed icon with the golden badge. Other kinds update
                        // only the amount.
                        switch (reward.kind)
                        {
                            case (GameUnit.ModuleAircraft):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[reward.kindOfModule];
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(false);
                                    iconLocalModule.gameObject.SetActive(true);
                                    break;
                                }

                            case (GameUnit.ModuleWingman):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[reward.kindOfModule];
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(false);
                                    iconLocalModule.gameObject.SetActive(true);
                                    break;
                                }

                            case (GameUnit.ModuleDevice):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[reward.kindOfModule];
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(false);
                                    iconLocalModule.gameObject.SetActive(true);
                                    break;
                                }

                            case (GameUnit.ModuleGoldenAircraft):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenAircraftModule;
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(true);
                                    iconLocalModule.gameObject.SetActive(false);
                                    break;
                                }

                            case (GameUnit.ModuleGoldenWingman):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenWingmanModule;
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(true);
                                    iconLocalModule.gameObject.SetActive(false);
                                    break;
                                }

                            case (GameUnit.ModuleGoldenDevice):
                                {
                                    iconRReward.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconGoldenDeviceModule;
                                    iconRReward.SetNativeSize();
                                    iconRReward.rectTransform.sizeDelta *= 3;

                                    iconGoldenModule.gameObject.SetActive(true);
                                    iconLocalModule.gameObject.SetActive(false);
                                    break;
                                }
                        }
                    }

                    NextItemRewardOrNextIDReward();
                }
            }
        }
        else
        {
            // Ends the flow by disposing the per-frame subscription and hiding the panel.
            iDisReceivedReward.Clear();
            popupReceivedReward.gameObject.SetActive(false);

            runningReceivedReward = false;

            if (!rewardChest)
            {
                // Restores menu scrolling and the Esc back action after the flow.
                Singleton<UIMenuManager>.Instance.BlockScrollMenu(true);
                ZUIManager.Instance.EscIsBack = true;
            }
        }
    }

    /// <summary>
    /// Restarts the item zoom tween, including its delay, and moves to the next item. Example with
    /// two items: clicks show items 0 and 1, and then countItem reaches 2, which switches to the
    /// next ID.
    /// </summary>
    private void NextItemRewardOrNextIDReward()
    {
        DOTween.Restart(tagAnimItemReward, true, -1);

        countItem++;

        if (countItem >= itemRewardData.Count)
        {
            countItem = 0;
            currentIDReward++;
            // Clearing both fields makes the next click claim the new ID, or end the flow if no ID
            // is left.
            getNewRewardData = false;
            itemRewardData = null;
        }
    }
    #endregion

    /// <summary>
    /// Closes the top popup through ZUIManager. The go-mission buttons call it before moving the
    /// menu.
    /// </summary>
    public void Back()
    {
        ZUIManager.Instance.Back();
    }

    /// <summary>
    /// Opens the energy shop popup by name.
    /// </summary>
    public void OpenShopEnergy()
    {
        ZUIManager.Instance.OpenPopup("UI-ShopEnergy");
    }

    /// <summary>
    /// Selects shop tab 3 on whichever popup is current right after opening the panel shop.
    /// </summary>
    public void OpenShop()
    {
        ZUIManager.Instance.OpenPopup("UI-PanelShop");
        ZUIManager.Instance.CurActivePopup.GetComponent<PanelShop>().ForceOpenTabShop(3);
    }
}
