/*
 * Drives the two event screens of the menu: the combat boss event, and the event where players
 * collect bells for reward tiers. It also covers the in-fight death flow of the boss event and the
 * relay from Spine animation events to UnityEvents, all on objects built by hand. Launch fixes the
 * clock to noon UTC on a chosen day, starts the game and builds the UI objects the screens read,
 * wiring their fields through tuple assignments. Objects made with Hidden start inactive, so their
 * Start waits until a screen is opened or activated. Tests tap buttons by invoking onClick, step
 * frames or run time through Host, and compare tuples of texts, activity flags and wallet values;
 * most end by asserting that Host caught no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScrollSnapExtension;
using SkyGameKit;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EventScreenTests : GameTest
{
    /// <summary>
    /// SetParent with worldPositionStays false keeps the new node's local layout values instead of
    /// keeping its world position.
    /// </summary>
    static RectTransform Node(Transform parent, string name) { var rect = new GameObject(name).AddComponent<RectTransform>(); rect.SetParent(parent, false); return rect; }
    static T Add<T>(Transform parent, string name) where T : Component => Node(parent, name).gameObject.AddComponent<T>();
    /// <summary>
    /// The component is added while the object is active, then the object is switched off, so its
    /// Start and per-frame updates wait until something activates it.
    /// </summary>
    static T Hidden<T>(Transform parent, string name) where T : Component { var c = Add<T>(parent, name); c.gameObject.SetActive(false); return c; }
    static TextMeshProUGUI Text(Transform parent) => Add<TextMeshProUGUI>(parent, "Text");
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();
    /// <summary>
    /// One character per item, "1" if activeSelf and "0" if not, so "101" means the first and third
    /// are active.
    /// </summary>
    static string Flags(IEnumerable<Component> items) => string.Concat(items.Select(c => c.gameObject.activeSelf ? 1 : 0));
    /// <summary>
    /// Invokes onClick directly, which does not consult the button's interactable flag.
    /// </summary>
    static void Tap(Component button) => button.GetComponent<Button>().onClick.Invoke();
    static void TapThenFrame(Component button) { Tap(button); Frames(1); }
    /// <summary>
    /// The extra frame lets the opened screen's Start run before the assertions read it.
    /// </summary>
    static void Open(Popup screen) { ZUIManager.Instance.OpenPopup(screen); Frames(1); }
    /// <summary>
    /// The back steps run one after another, with no frame between them.
    /// </summary>
    static void Back(int times) { for (int i = 0; i < times; i++) ZUIManager.Instance.Back(); }
    static ZUIManager Zui => ZUIManager.Instance;
    static string Scene => SceneManager.GetActiveScene().name;
    static CombatEventManager.CombatEventBossState SavedBoss => SaveLoadHandler.Load<CombatEventManager.CombatEventBossState>("CombatEventBossState");

    /// <summary>A countdown clock writing into a text of its own.</summary>
    static ClockCountDownToTargetDayUseUTC Clock(Transform parent) { var c = Add<ClockCountDownToTargetDayUseUTC>(parent, "Timer"); Host.Set(c, "txtTimer", c.gameObject.AddComponent<TextMeshProUGUI>()); return c; }

    /// <summary>A reward cell: a button holding the icon first, then the amount and the collected marker (child 2, or 4 for the epic one).</summary>
    static Image Cell(Transform parent, int children) { var icon = Add<Image>(Add<Button>(parent, "Cell").transform, "Icon"); Many(children - 1, i => Node(icon.transform.parent, "Child" + i)); return icon; }

    /// <summary>A launch at noon UTC of a 2019 date, then what the menu scene holds for the event screens: ZUI with the chapter-select menu and
    /// the popups opened by name, the mini info popup, the five-page scroll menu on page 4 (its manager not started), the shop panel with four
    /// tabs, and the event page with both screens and the boss screen's countdown.</summary>
    static UIEventManager Launch(int month, int day)
    {
        // Every date the game reads through GameServer.UtcNow becomes this fixed moment.
        GameServer.UtcNow = () => new DateTime(2019, month, day, 12, 0, 0, DateTimeKind.Utc);
        StartGame();
        // Reading the handler instances creates them before the UI that queries them is built.
        var handlers = new MonoBehaviour[] { AircraftHandler.Instance, WingmanHandler.Instance, DeviceHandler.Instance };
        // The manager's menu list holds only the inactive chapter-select menu, which the shortcut
        // test expects a mission shortcut to activate.
        new GameObject("ZUIManager").AddComponent<ZUIManager>().AllMenus = new List<Menu> { Hidden<Menu>(null, "UISelectChapterManager") };
        var shop = Hidden<PanelShop>(null, "UI-PanelShop");
        (shop.tabShops, _) = (Many(4, i => Node(shop.transform, "Tab" + i).gameObject), shop.gameObject.AddComponent<Popup>());
        // Discarded results: these popups are created only so that they exist under their names.
        _ = (Hidden<Popup>(null, "UI-ShopEnergy"), Hidden<PopupReceiveRewardContainer>(null, "Popup_UIPanelOpenShopContainer"));
        var mini = Add<UIPopupInfoMini>(null, "UIPopupInfoMini");
        (mini.popupInfoMini, mini.imgIcon, mini.txtName) = (Hidden<Popup>(mini.transform, "Window"), Add<Image>(mini.transform, "Icon"), Text(mini.transform));
        // Created inactive and with the component disabled, so its fields can be wired before it
        // ever starts.
        var menu = Hidden<UIMenuManager>(null, "UIMenuManager");
        (menu.enabled, menu.scrollSnap, menu.uiShop) = (false, Add<ScrollSnapMenu>(menu.transform, "ScrollMenu"), (RectTransform)shop.transform);
        menu.scrollRectMenu = menu.scrollSnap.GetComponent<ScrollRect>();
        var content = menu.scrollRectMenu.content = Node(menu.scrollSnap.transform, "Content");
        (content.sizeDelta, menu.scrollSnap.startingIndex) = (new Vector2(5400f, 1920f), 4);
        var pages = Many(5, i => Node(content, "Page" + i));
        menu.gameObject.SetActive(true);
        // Called once the content and pages exist, because the snap setup reads them.
        menu.scrollSnap.SetupSnap();
        // The event page sits under page 4, the page the snap starts on.
        var page = Hidden<UIEventManager>(pages[4], "UIEvent");
        var boss = page.uiEventCombatBoss = Hidden<UIEventCombatBoss>(page.transform, "UIEventCombatBoss");
        // The boss screen's countdown is placed under the event page, not the boss screen; the
        // deconstruction only serves to set t to the boss transform.
        var (t, _) = (boss.transform, boss.textTimerEvent = Clock(page.transform));
        (boss.txtCurrentItem, boss.btnPlay, boss.btnGoMissions) = (Text(t), Add<Button>(t, "Play"), Many(3, i => Add<Button>(t, "Go" + i)));
        (boss.fxShineBtnOpenRewards, boss.overlayBtnClaimedRewards, _) = (Node(t, "Shine"), Many(3, i => Node(t, "Overlay" + i)), Text(boss.btnPlay.transform));
        (boss.btnOpenRewards, boss.skeGraphicOpenRewards) = (Many(3, i => Add<Button>(t, "Tier" + i)), Many(3, i => Add<SkeletonGraphic>(t, "Chest" + i)));
        // This popup is the detail view for a tier: one epic row and three regular rows built with
        // Cell.
        var info = (boss.popupReward = Hidden<Popup>(t, "PopupReward")).transform;
        (boss.iconRewardEpic, boss.txtNameRewardEpic, boss.txtAmountRewardEpic) = (Cell(info, 5), Text(info), Text(info));
        (boss.starRewardEpic, boss.iconModuleRWEpic) = (Add<Slider>(info, "Stars"), Node(info, "Module"));
        (boss.iconRWs, boss.txtAmountRWs) = (Many(3, i => Cell(info, 3)), Many(3, i => Text(info)));
        // The mission popup wraps a second scroll snap, whose content is set on the next line.
        boss.scrollMission = Add<ScrollSnapMenu>((boss.popupMission = Hidden<Popup>(t, "PopupMission")).transform, "Missions");
        boss.scrollMission.GetComponent<ScrollRect>().content = Node(boss.scrollMission.transform, "Content");
        (boss.popupReceivedReward, boss.iconGoldenModule, boss.iconLocalModule) = (Hidden<RectTransform>(t, "Received"), Node(t, "Golden"), Node(t, "Local"));
        (boss.iconRReward, boss.txtAmountRReward, boss.btnClaimRReward) = (Add<Image>(t, "Icon"), Text(t), Add<Button>(t, "Claim"));
        (boss.popupNotEnoughItem, boss.btnBuyEnergy, boss.notEnoughGemText) = (Hidden<Popup>(t, "NotEnough"), Add<Button>(t, "BuyEnergy"), Node(t, "NoGem").gameObject);
        // From here t points at the bell screen, so the fields that follow are built under it.
        var xmas = page.eventChristmas = Hidden<EventChristmas>(page.transform, "EventChristmas");
        t = xmas.transform;
        (xmas.textTimerEvent, xmas.txtCurrentNumberBell, xmas.btnGoMissions) = (Clock(t), Text(t), Many(5, i => Add<Button>(t, "Go" + i)));
        // A tier: its icon (a button) in a cell with the target and the amount, and its claimed marker.
        EventChristmas.ItemReward Row(string name) => new EventChristmas.ItemReward { imgIcon = Add<Button>(Node(t, name), "Icon").gameObject.AddComponent<Image>(),
            txtProgressTarget = Text(t.Find(name)), txtAmountReward = Text(t.Find(name)), iconClaimedReward = Node(t, "Claimed").gameObject };
        (xmas.itemRewards, xmas.itemEpicRewardRow1, xmas.itemEpicRewardRow2, xmas.itemEpicRewardRow3) = (Many(12, i => Row("Tier" + i)), Row("Epic1"), Row("Epic2"), Row("Epic3"));
        (xmas.rectIconBells, xmas.sliderProgressEvents) = (Many(3, i => Node(t, "Bell" + i)), Many(3, i => Add<Slider>(t, "Segment" + i)));
        // Each segment slider runs from 1 to 8; the bell test's slider values follow from this
        // range.
        foreach (var slider in xmas.sliderProgressEvents) (slider.minValue, slider.maxValue) = (1f, 8f);
        (xmas.popupReceivedReward, xmas.iconGoldenModule, xmas.iconLocalModule) = (Hidden<RectTransform>(t, "Received"), Node(t, "Golden"), Node(t, "Local"));
        (xmas.iconRReward, xmas.txtAmountRReward, xmas.btnClaimRReward) = (Add<Image>(t, "Icon"), Text(t), Add<Button>(t, "Claim"));
        // The page is activated last, once every field is wired, then one frame lets both screens
        // start.
        page.gameObject.SetActive(true);
        Frames(1);
        return page;
    }

    [Fact]
    public void TheBossScreenShowsEnergyPaysTheFightWinningsOpensTheMissionsOnceAndRevealsTheTiers()
    {
        var (boss, wallet) = (Launch(3, 25).uiEventCombatBoss, GameUnitWrapper.Instance);
        // Sets 1200 event energy, compartment 1, and pending fight winnings of 300 gold and 7
        // gems.
        CombatEventManager.Instance.PlusEventEnergy(1200);
        CombatEventManager.Instance.CombatEventBoss.currentCompartment = 1;
        (GameStatistic.Instance.combatMoney, GameStatistic.Instance.combatGem) = (300, 7);
        var (gold, gems) = (wallet.Money, wallet.Gem);
        Open(boss);
        // The screen shows the energy count, the play price text "key_play 1000", and 12:00:00
        // left on the countdown at noon.
        Assert.Equal(("1200", "key_play 1000", "12:00:00"), (boss.txtCurrentItem.text, boss.btnPlay.GetComponentInChildren<TextMeshProUGUI>().text, boss.textTimerEvent.GetComponent<TextMeshProUGUI>().text));
        // Opening pays the pending winnings into the wallet, zeroes them, and puts the mission
        // popup on top the first time.
        Assert.Equal((gold + 300, gems + 7, 0, 0, boss.popupMission), (wallet.Money, wallet.Gem, GameStatistic.Instance.combatMoney, GameStatistic.Instance.combatGem, Zui.CurActivePopup));
        var chest = boss.skeGraphicOpenRewards[0].AnimationState.GetCurrent(0);
        // Chest 0 queues "off", "animation", "animation idle", and no tier button is visible yet.
        Assert.Equal(("off", "animation", "animation idle", "000"), (chest.Animation.Name, chest.Next.Animation.Name, chest.Next.Next.Animation.Name, Flags(boss.btnOpenRewards)));
        // Compartment 1: the tiers show at 1.1, 2.2 and 3.4 s, tier 0 marked cleared and the shine on tier 1.
        Host.Run(2.3f);
        Assert.Equal(("110", "10", true), (Flags(boss.btnOpenRewards), Flags(boss.overlayBtnClaimedRewards.Take(2)), boss.fxShineBtnOpenRewards.gameObject.activeSelf));
        Host.Run(1.2f);
        // By 3.5 s all three tiers are visible and chest 2 is playing "animation".
        Assert.Equal(("111", "animation"), (Flags(boss.btnOpenRewards), boss.skeGraphicOpenRewards[2].AnimationState.GetCurrent(0).Animation.Name));
        // Two back steps close the mission popup and the boss screen. Reopening leaves the boss
        // screen on top without the mission popup, and the winnings are not paid again.
        Back(2);
        Open(boss);
        Assert.Equal((boss, gold + 300), (Zui.CurActivePopup, wallet.Money));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void PlayPaysAFightInEnergyOrOffersEnergyForGemsThenLoadsTheFight()
    {
        var boss = Launch(3, 25).uiEventCombatBoss;
        CombatEventManager.Instance.PlusEventEnergy(1500);
        // With 1500 energy, Play spends the 1000 price, leaving 500, and loads "CombatBossEventA"
        // by the next frame.
        TapThenFrame(boss.btnPlay);
        Assert.Equal(("CombatBossEventA", 500), (Scene, CombatEventManager.Instance.NumberOfEventEnergy));
        // Host.Reset followed by a new Launch starts the second case from fresh state.
        Host.Reset();
        boss = Launch(3, 25).uiEventCombatBoss;
        var wallet = GameUnitWrapper.Instance;
        // Sets gems to 149, one short of the 150 the test later pays.
        wallet.AddGem(149 - wallet.Gem);
        Tap(boss.btnPlay);
        Assert.Equal((boss.popupNotEnoughItem, false), (Zui.CurActivePopup, boss.notEnoughGemText.activeSelf));
        TapThenFrame(boss.btnBuyEnergy);
        // Buying with 149 gems only shows the warning: no gems are taken and the scene stays
        // "Main".
        Assert.Equal((true, 149, "Main"), (boss.notEnoughGemText.activeSelf, wallet.Gem, Scene));
        wallet.AddGem(1);
        // With exactly 150 gems, all are spent, the fight is paid from the bought energy leaving
        // 500, and the fight scene loads.
        TapThenFrame(boss.btnBuyEnergy);
        Assert.Equal((0, 500, "CombatBossEventA"), (wallet.Gem, CombatEventManager.Instance.NumberOfEventEnergy, Scene));
    }

    [Fact]
    public void TierDetailsShowTheirRowsAndClaimingPaysDefeatedPartsOneByOneOpeningChestsOfTheirKind()
    {
        var boss = Launch(3, 25).uiEventCombatBoss;
        Tap(boss.btnOpenRewards[1]);
        // Tier 1 details show amount 10 on each row; the epic row names the A10Warthog with amount
        // 1, its stars shown and the module icon hidden.
        Assert.Equal((boss.popupReward, "10 10 10", WingmanHandler.Instance.GetWingmanInfo(WingmanKind.A10Warthog).name, "1", "10"),
            (Zui.CurActivePopup, string.Join(" ", boss.txtAmountRWs.Select(x => x.text)), boss.txtNameRewardEpic.text, boss.txtAmountRewardEpic.text, Flags(new Component[] { boss.starRewardEpic, boss.iconModuleRWEpic })));
        // Tapping a row's cell opens the mini info popup with the name "RandomAircraftModule".
        Tap(boss.iconRWs[0].transform.parent);
        Assert.Equal((UIPopupInfoMini.Instance.popupInfoMini, "RandomAircraftModule"), (Zui.CurActivePopup, UIPopupInfoMini.Instance.txtName.text));
        Back(2);
        var events = CombatEventManager.Instance;
        (CombatEventRewardSheet.Get(2).reward, CombatEventRewardSheet.Get(2).kindOfModule, CombatEventRewardSheet.Get(2).number) = ("Chest", "Gold", 2);
        // Zeroing parts 0, 2 and 3 is expected to make rewards 2 and 3 claimable.
        foreach (int part in new[] { 0, 2, 3 }) events.ChangeHpGunStock(part, 0);
        Open(boss);
        // Opening with claimable rewards shows the received panel with the first item (5, local
        // module icon). Esc-as-back and the menu scroll snap stay off while the panel is up.
        Assert.Equal((true, "5", "10", false, false, "2 3"), (boss.popupReceivedReward.gameObject.activeSelf, boss.txtAmountRReward.text, Flags(new[] { boss.iconLocalModule, boss.iconGoldenModule }),
            Zui.EscIsBack, UIMenuManager.Instance.scrollSnap.enabled, string.Join(" ", events.GetListRewardIDCanClaim())));
        Tap(boss.btnClaimRReward);
        // The second item is the gold chest of 2, shown with the gold container sprite and neither
        // module icon.
        Assert.Equal(("2", ResourceChapter.Instance.sprIconContainer[(int)ChestKind.Gold], "00"), (boss.txtAmountRReward.text, boss.iconRReward.sprite, Flags(new[] { boss.iconLocalModule, boss.iconGoldenModule })));
        Tap(boss.btnClaimRReward);
        var chests = Zui.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
        // After the chest tap, a container popup is on top; the next item is the BouncingShot
        // device, bought by claiming it.
        Assert.Equal((EquipmentState.Bought, ResourceChapter.Instance.iconDeviceKinds[(int)DeviceKind.BouncingShot]), (DeviceHandler.Instance.GetDeviceInfo(DeviceKind.BouncingShot).state, boss.iconRReward.sprite));
        TapThenFrame(boss.btnClaimRReward);
        // The last tap closes the panel, restores Esc and the scroll snap, and leaves nothing to
        // claim.
        Assert.Equal((false, true, true, 0), (boss.popupReceivedReward.gameObject.activeSelf, Zui.EscIsBack, UIMenuManager.Instance.scrollSnap.enabled, events.GetListRewardIDCanClaim().Count));
        // The gold chest opens as the shop's gold combo, which always holds gems and never money.
        chests.OpenNextContainer();
        Assert.Equal((true, false), (chests.rewardsOpened.Any(r => r.kind == GameUnit.Gem), chests.rewardsOpened.Any(r => r.kind == GameUnit.Money)));
        Tap(boss.btnOpenRewards[0]);
        // Three row markers (child 2) then the epic marker (child 4): rows 0 and 2 and the epic
        // row of tier 0 are marked claimed, row 1 is not.
        Assert.Equal("1011", Flags(boss.iconRWs.Select(i => i.transform.parent.GetChild(2)).Append(boss.iconRewardEpic.transform.parent.GetChild(4))));
        Tap(boss.btnOpenRewards[2]);
        Tap(boss.iconRWs[1].transform.parent);
        // The mini popup for row 1 of tier 2 names a random wingman module.
        Assert.Equal("RandomWingmanModule", UIPopupInfoMini.Instance.txtName.text);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void DyingInTheFightOffersEnergyThenGemsElseTheBossLeavesAndTheFightIsSavedForTheMenu()
    {
        // Sets up the fight scene directly, without Launch: 1000 energy and no gems.
        GameServer.UtcNow = () => new DateTime(2019, 3, 25, 12, 0, 0, DateTimeKind.Utc);
        StartGame();
        var (events, wallet) = (CombatEventManager.Instance, GameUnitWrapper.Instance);
        events.PlusEventEnergy(1000);
        wallet.MinusGem(wallet.Gem);
        var controller = Hidden<CombatEventController>(null, "CombatEventController");
        var popups = Many(3, i => Hidden<RectTransform>(null, "Popup" + i).gameObject);
        // The three popups are stored in the controller's fields by name through Host.Set.
        foreach (var (field, i) in new[] { ("popupEnergy", 0), ("popupGem", 1), ("notEnoughGem", 2) }) Host.Set(controller, field, popups[i]);
        Add<UIStatePlayInGame>(null, "UIStatePlayInGame");
        var player = Add<PlayerHealth>(null, "Player");
        (player.maxHP, Add<SpawnPlayer>(null, "SpawnPlayer").player) = (100, player);
        var crash = Add<BoxCollider2D>(null, "Bomb");
        // The "EnemyOneHit" tag makes one contact with this collider lethal.
        crash.tag = "EnemyOneHit";
        controller.gameObject.SetActive(true);
        Frames(1);
        // The parts of the fight register their records, as EnemyBossEventA does.
        controller.listCombatGunStock.AddRange(events.CombatEventBoss.listEnemies.Skip(4).Take(4));
        int bossLeaves = 0;
        // Counts raises of playerDieCombatEvent, the path where the player gives up and the boss
        // leaves.
        controller.playerDieCombatEvent += () => bossLeaves++;
        // A crash kills the aircraft (PlayerHealth), and the death opens the energy popup.
        void Die() => player.SendMessage("OnTriggerEnter2D", crash);
        Die();
        // Death opens only the energy popup and freezes time.
        Assert.Equal(("100", 0f), (Flags(popups.Select(p => p.transform)), Time.timeScale));
        controller.UserEnergy();
        controller.DelayTurnOffEnergy();
        // Spending energy revives the player: time runs again, every popup closes, the player is
        // back at 100 HP, and all 1000 energy is used.
        Assert.Equal((1f, "000", true, 100, 0), (Time.timeScale, Flags(popups.Select(p => p.transform)), player.gameObject.activeSelf, player.CurrentHP, events.NumberOfEventEnergy));
        Die();
        controller.UserEnergy();
        controller.ClickBuyEnergy();
        // With no energy and no gems, asking to buy shows the gem popup and its warning, and time
        // stays frozen.
        Assert.Equal(("011", 0f), (Flags(popups.Select(p => p.transform)), Time.timeScale));
        wallet.AddGem(150);
        controller.ClickBuyEnergy();
        controller.DelayTurnOffGem();
        // With 150 gems the revive is bought, using every gem, and the player returns at full HP.
        Assert.Equal((0, false, true, 100), (wallet.Gem, popups[1].activeSelf, player.gameObject.activeSelf, player.CurrentHP));
        // Going to the background saves the fight so far.
        events.CombatEventBoss.listEnemies[5].currentHp = 1234;
        controller.SendMessage("OnApplicationPause", true);
        // Pausing saves the part's HP both to the local save and to the server copy (as a long),
        // and clears isFistTimeFighting.
        Assert.Equal((1234, 1234L, false), (SavedBoss.listEnemies[5].currentHp, events.combatEventBossStateServer.listEnemies[5].currentHp, events.CombatEventBoss.isFistTimeFighting));
        Die();
        controller.UserEnergy();
        controller.ExitPopUpGem();
        controller.DelayTurnOffGem();
        // Leaving the gem popup without paying raises the boss-leaving event once, resumes time
        // and hides the player.
        Assert.Equal((1, 1f, false), (bossLeaves, Time.timeScale, player.gameObject.activeSelf));
        events.CombatEventBoss.listEnemies[4].currentHp = 0;
        Host.Run(3.9f);
        Assert.Equal("Main", Scene);
        Host.Run(0.2f);
        // Part 4 at 0 HP is still in "Main" at 3.9 s, but by 4.1 s the "Menu" scene has loaded
        // with keyMenu 3, and the part is saved as Dead.
        Assert.Equal(("Menu", 3, EnemyStates.Dead), (Scene, AutoNextMenu.keyMenu, SavedBoss.listEnemies[4].state));
        Assert.Equal(("Dead", 0L), (events.combatEventBossStateServer.listEnemies[4].state, events.combatEventBossStateServer.listEnemies[4].currentHp));
        // keyMenu is static, so it is reset here to keep the value from leaking into other tests.
        AutoNextMenu.keyMenu = -1;
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheCollectScreenSetsUpItsTiersFollowsTheBellsOnThreeSegmentsAndClaimsPendingTiersOneByOne()
    {
        var (xmas, bells) = (Launch(5, 1).eventChristmas, XmasEventManager.Instance);
        (XmasEventInfoSheet.Get(1).reward, XmasEventInfoSheet.Get(1).kindOfModule, XmasEventInfoSheet.Get(1).number) = ("Chest", "Gold", 3);
        bells.PlusBell(650);
        Open(xmas);
        // Tier 4 targets 450 bells and pays 10.
        Assert.Equal(("12:00:00", "650", "450", "10"), (xmas.textTimerEvent.GetComponent<TextMeshProUGUI>().text, xmas.txtCurrentNumberBell.text, xmas.itemRewards[4].txtProgressTarget.text, xmas.itemRewards[4].txtAmountReward.text));
        // Tier 3's icon cell is hidden while epic row 1's cell is shown. Epic row 1 targets 300,
        // and tier 1 carries the gold container sprite.
        Assert.Equal(("01", "300", ResourceChapter.Instance.sprIconContainer[(int)ChestKind.Gold]),
            (Flags(new[] { xmas.itemRewards[3].imgIcon.transform.parent, xmas.itemEpicRewardRow1.imgIcon.transform.parent }), xmas.itemEpicRewardRow1.txtProgressTarget.text, xmas.itemRewards[1].imgIcon.sprite));
        // 650 bells fill segment 0 (to 300), put segment 1 (300 to 1000) at half: 0.5 * 7 + 1.5 = 5, and leave segment 2 at its minimum.
        Assert.Equal(("8 5 1", "10"), (string.Join(" ", xmas.sliderProgressEvents.Select(x => x.value)), Flags(xmas.rectIconBells.Skip(1))));
        // Tiers 0 to 5 are pending: one item per tap (two for tiers 4 and 5), the gold chest opened after it is shown.
        Assert.Equal((true, "5", 0), (xmas.popupReceivedReward.gameObject.activeSelf, xmas.txtAmountRReward.text, bells.GetRewardDatumPointClaimed()));
        Tap(xmas.btnClaimRReward);
        // After one tap the next item is the chest of 3, and one point counts as claimed.
        Assert.Equal(("3", 1), (xmas.txtAmountRReward.text, bells.GetRewardDatumPointClaimed()));
        Tap(xmas.btnClaimRReward);
        // The chest tap puts a container popup on top, which is kept to open later.
        var chests = Zui.CurActivePopup.GetComponent<PopupReceiveRewardContainer>();
        for (int tap = 0; tap < 5; tap++) Tap(xmas.btnClaimRReward);
        // After five more taps the panel is still up and 5 points are claimed.
        Assert.Equal((true, 5), (xmas.popupReceivedReward.gameObject.activeSelf, bells.GetRewardDatumPointClaimed()));
        TapThenFrame(xmas.btnClaimRReward);
        // The final tap closes the panel and gives Esc back its back action.
        Assert.Equal((false, true), (xmas.popupReceivedReward.gameObject.activeSelf, Zui.EscIsBack));
        // Claimed markers cover tiers 0 to 5 and epic row 1 only.
        Assert.Equal("111111000000" + "100", Flags(xmas.itemRewards.Concat(new[] { xmas.itemEpicRewardRow1, xmas.itemEpicRewardRow2, xmas.itemEpicRewardRow3 }).Select(r => r.iconClaimedReward.transform)));
        chests.OpenNextContainer();
        Assert.Equal((true, false), (chests.rewardsOpened.Any(r => r.kind == GameUnit.Gem), chests.rewardsOpened.Any(r => r.kind == GameUnit.Money)));
        bells.PlusBell(1450);
        // 1450 more makes 2100, which fills every segment and shows both later bell icons.
        Assert.Equal(("2100", "8 8 8", "11"), (xmas.txtCurrentNumberBell.text, string.Join(" ", xmas.sliderProgressEvents.Select(x => x.value)), Flags(xmas.rectIconBells.Skip(1))));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void TheShortcutsOfBothScreensLeadToTheChaptersTheMissionPagesTheGameModesAndTheShops()
    {
        var page = Launch(5, 1);
        var (boss, xmas, snap, shop) = (page.uiEventCombatBoss, page.eventChristmas, UIMenuManager.Instance.scrollSnap, UIMenuManager.Instance.uiShop.GetComponent<PanelShop>());
        // The game-mode popup has two mode panels and an overlay, all of which the shortcuts
        // toggle.
        var modes = Hidden<Popup>(null, "UI-GameMode");
        var panel = Add<UIModeGame>(modes.transform, "Panel");
        (panel.panelModes, panel.overlayPopup) = (Many(2, i => Node(panel.transform, "Mode" + i).gameObject), Hidden<RectTransform>(modes.transform, "Overlay"));
        string Tabs() => Flags(shop.tabShops.Select(x => x.transform));
        (int, bool, string) Go(Popup screen, Button shortcut) { Zui.OpenPopup(screen); Tap(shortcut); return (snap.actualIndex, screen.gameObject.activeSelf, Tabs()); }
        // Runs an opening action, records the top popup's name followed by the tab flags, then
        // backs out.
        string Opened(Action open) { open(); var name = Zui.CurActivePopup.name + Tabs(); Zui.Back(); return name; }
        // Boss mission shortcut 0 lands on page 2 and activates the chapter menu, with all shop
        // tabs shown; shortcuts 1 and 2 land on pages 1 and 0.
        Assert.Equal(((2, false, "1111"), true), (Go(boss, boss.btnGoMissions[0]), Zui.AllMenus[0].gameObject.activeSelf));
        Assert.Equal((1, false, "1111"), Go(boss, boss.btnGoMissions[1]));
        Assert.Equal((0, false, "0100"), Go(boss, boss.btnGoMissions[2]));
        // Every shop shortcut of both screens leaves only the last tab shown, and the energy
        // shortcuts open UI-ShopEnergy.
        Assert.Equal("UI-PanelShop0001 UI-ShopEnergy0001 UI-PanelShop0001 UI-ShopEnergy0001",
            string.Join(" ", new Action[] { boss.OpenShop, boss.OpenShopEnergy, xmas.OpenShopGem, xmas.OpenShopEnergy }.Select(Opened)));
        Go(xmas, xmas.btnGoMissions[1]);
        // Bell shortcut 1 opens the game-mode popup with the overlay and mode 0 shown.
        Assert.Equal((modes, "110"), (Zui.CurActivePopup, Flags(new Component[] { panel.overlayPopup }.Concat(panel.panelModes.Select(m => m.transform)))));
        Zui.Back();
        Tap(xmas.btnGoMissions[2]);
        // Shortcut 2 shows mode 1 only.
        Assert.Equal("01", Flags(panel.panelModes.Select(m => m.transform)));
        Zui.Back();
        // Bell shortcuts 4, 3 and 0 land on pages 0, 1 and 2.
        Assert.Equal((0, false, "0100"), Go(xmas, xmas.btnGoMissions[4]));
        Assert.Equal((1, false, "0100"), Go(xmas, xmas.btnGoMissions[3]));
        Assert.Equal((2, false, "0100"), Go(xmas, xmas.btnGoMissions[0]));
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void NamedSpineEventsRaiseTheirUnityEventsAndTheStartAnimationLoops()
    {
        // Made on an inactive object, so every field is set before the manager starts.
        var spine = Hidden<RectTransform>(null, "Door").gameObject.AddComponent<EventSpineManager>();
        var (skeleton, open, fired) = (spine.gameObject.AddComponent<SkeletonAnimation>(), new Spine.EventData("open"), "");
        skeleton.Skeleton.Data.Events.AddRange(new[] { open, new Spine.EventData("close") });
        // "shut" is not in the skeleton's data.
        spine.signEvents = Many(3, i => new EventSpineManager.SignEvent { nameEvent = new[] { "shut", "open", "close" }[i], lstEvent = new UnityEvent() });
        // Each listener appends its own sign's name, so fired records which events ran, in order.
        foreach (var sign in spine.signEvents) sign.lstEvent.AddListener(() => fired += sign.nameEvent);
        (spine.skeletonAnimation, spine.autoStartAnimation, spine.loop, spine.delayLoop, spine.startStateAnimation) = (skeleton, true, true, 0.5f, "idle");
        // With autoStartAnimation set, activation starts "idle" on track 0.
        spine.gameObject.SetActive(true);
        Frames(1);
        var first = skeleton.AnimationState.GetCurrent(0);
        // Raising "open" runs only the listener of the sign named "open".
        skeleton.AnimationState.RaiseEvent(new Spine.Event(0.3f, open));
        Assert.Equal(("idle", "open"), (first.Animation.Name, fired));
        // After 0.55 s, past the 0.5 s delayLoop, "idle" has been started again as a new track
        // entry.
        Host.Run(0.55f);
        Assert.Equal((false, "idle"), (ReferenceEquals(first, skeleton.AnimationState.GetCurrent(0)), skeleton.AnimationState.GetCurrent(0).Animation.Name));
        // StartAnimation replaces the current animation on track 0.
        spine.StartAnimation("shoot");
        Assert.Equal("shoot", skeleton.AnimationState.GetCurrent(0).Animation.Name);
    }
}
