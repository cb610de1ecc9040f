/*
 * Builds menu and offer scenes in code and plays them through frames, key presses and button
 * clicks. LaunchMenu runs the start scene and then the menu scene with a page asked for through
 * AutoNextMenu.keyMenu. LaunchOffers hangs a hand-made UIOfferManager, its popups and a container
 * popup under a canvas. The offer popups are bare trees of named children, into which the manager
 * writes prices, amounts and icons by those names. Purchases go through
 * EasyMobile.InAppPurchasing.Answer, and a buy credits nothing until a test sets it to return
 * true. Results are read from the wallet, the ZUI popup stack, the purchase-complete slots and the
 * server's log.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using ScrollSnapExtension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuOfferTests : GameTest
{
    /// <summary>A UI object (on a RectTransform) under parent.</summary>
    static RectTransform Node(Transform parent, string name) { var rect = new GameObject(name).AddComponent<RectTransform>(); rect.SetParent(parent, false); return rect; }

    /// <summary>
    /// Each call makes its own child: Node puts a fresh RectTransform object under parent, then T
    /// is added to it.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component => Node(parent, name).gameObject.AddComponent<T>();
    static Button Btn(Transform parent, string name = "Button") => Add<Button>(parent, name);
    /// <summary>
    /// FindInChildren finds the object called name below root, and the text is read from its
    /// TextMeshProUGUI.
    /// </summary>
    static string Text(Component root, string name) => root.transform.FindInChildren(name).GetComponent<TextMeshProUGUI>().text;
    /// <summary>
    /// The last line the test server logged for the player, where the rank pack's gem spend shows
    /// up as "Gem -50 buy rank offer".
    /// </summary>
    static string LastServerLog() => GameServer.Find(AccountManager.Instance.Code).logs.Last();

    /// <summary>
    /// Releases Escape, then gives the menu two frames to react before the next check.
    /// </summary>
    static void Escape() { Host.KeyUp(KeyCode.Escape); Frames(2); }

    /// <summary>A launch with the first levels of chapter 1 complete (one more unlocked), then the start's menu scene
    /// (example/Scenes.cs) asking for keyMenu.</summary>
    static UIMenuManager LaunchMenu(int levels, int keyMenu, bool turnOnTutorial = true)
    {
        // The levels are completed after start-up and keyMenu is set before BuildMenu, so the menu
        // scene reads both when it is built; then 15 frames let it settle.
        StartGame();
        for (int i = 0; i < levels; i++) CampainLevelManager.Instance.CompleteLevel(LevelKind.CampainNormal, DifficultKind.Easy, i);
        AutoNextMenu.keyMenu = keyMenu;
        var menu = Scenes.BuildMenu(turnOnTutorial);
        Frames(15);
        return menu;
    }

    [Fact]
    public void MenuLaysOutItsPagesOpensTheAskedPageAndEscapeGoesBackThenAsksToQuit()
    {
        // Four levels complete, keyMenu 3.
        var menu = LaunchMenu(4, 3);

        var content = menu.scrollRectMenu.content;
        // Five pages of 1080-wide cells give content 5400 wide: 5 × 1080.
        Assert.Equal((5400f, new Vector2(1080f, 1920f)), (content.sizeDelta.x, content.GetComponent<GridLayoutGroup>().cellSize));
        // The HUD root holds exactly these four children, in this order.
        Assert.Equal(new[] { "UITutorialSystem", "UINotificationManager", "UIAnimationSpawnItemUI", "UIOfferManager" }, menu.rootParentHUD.Cast<Transform>().Select(t => t.name));
        Assert.Equal(("UIShop", menu.rootParentUIShop, menu.rootParentUISelectChapter), (menu.uiShop.name, menu.uiShop.parent, menu.uiChapterManager.parent));
        // The menu playlist is started on the cloned playlist controller.
        Assert.Equal("Menu", MasterAudio.startedPlaylists["PlaylistController_Menu(Clone)"]);
        // Page 4 was asked for; the key is used once. Page 4 lights the field's borders.
        Assert.Equal((-1, 4, "Open"), (AutoNextMenu.keyMenu, menu.scrollSnap.actualIndex, menu.borderLightAircraftFieldLeft.playedState));
        var news = menu.uiNotifyNews.GetComponent<UINotifyNews>().popupNewsToDay;
        // Escape acts as back, both hide objects are off, and the day's news is the active popup.
        Assert.Equal((true, false, false, news), (ZUIManager.Instance.EscIsBack, menu.hideObject1.activeSelf, menu.hideObject2.activeSelf, ZUIManager.Instance.CurActivePopup));

        // Escape closes the day's news, then returns to page 2, then asks to quit.
        Escape();
        // The first Escape closes the news and leaves the page at 4.
        Assert.Equal((false, 4), (news.gameObject.activeSelf, menu.scrollSnap.actualIndex));
        Escape();
        // The second Escape goes back to page 2 and plays "Close" on the right border light.
        Assert.Equal((2, "Close"), (menu.scrollSnap.actualIndex, menu.borderLightAircraftFieldRight.playedState));
        Escape();
        Assert.Same(menu.popupQuitGame, ZUIManager.Instance.CurActivePopup);
        // Confirming the quit popup shows up as Application.quitRequested being set.
        menu.QuitGame();
        Assert.True(Application.quitRequested);

        menu.BlockScrollMenu(false);
        // Both the scroll rect and the snap end up disabled.
        Assert.False(menu.scrollRectMenu.enabled || menu.scrollSnap.enabled);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void ThirdLevelStartsTheWingmanTutorialOnItsButtonsAndWithoutTutorialChapterSelectHasNoWayBack()
    {
        // Two levels complete, keyMenu 1, tutorial on.
        var menu = LaunchMenu(2, 1);

        var (tutorial, zui) = (TutorialSystem.Instance, ZUIManager.Instance);
        // The tutorial is running with its panel up and Escape not acting as back.
        Assert.Equal((true, false, 0, true), (menu.isCanTutorial, zui.EscIsBack, tutorial.currentTutorial, tutorial.panelTutorial.activeInHierarchy));
        // Chapter select opens, keeping its way back; the news waits for the tutorial.
        Assert.True(zui.AllMenus[2].gameObject.activeSelf && !zui.AllMenus[0].gameObject.activeSelf);
        Assert.NotNull(zui.AllMenus[2].PreviousMenu);
        Assert.Null(zui.CurActivePopup);

        var (chapters, field, upgrade) = (menu.uiChapterManager.GetComponent<UIChapterManager>(), menu.uiAircraftField.GetComponent<AircraftField>(), menu.uiUpgrade.GetComponent<UISlotUpgrade>());
        // Step 0 is the dialog; a button of a later step does nothing before its turn.
        tutorial.NextStep();
        // After NextStep passes the dialog, clicking Play out of turn leaves currentStep at 1.
        field.btnPlayGame.onClick.Invoke();
        Assert.Equal(1, tutorial.currentStep);
        // The buttons are clicked in the tutorial's order: close chapter select, slot 0, the
        // second upgrade tab, use wingman, close upgrades, play, and the third level of chapter 0.
        foreach (var button in new[] { chapters.btnCloseSelectChapter, field.slotFields[0].btnSelectSlot, upgrade.btnOpenTabUpgrades[1],
            upgrade.uiSelectWingmanManager.btnUseWingman, upgrade.btnCloseUpgrade, field.btnPlayGame, chapters.itemChapters[0].uiSelectLevels[2].btnSelectLevel })
            button.onClick.Invoke();
        // After the last step the saved tutorial flag is 1, currentTutorial is -1, Escape is back
        // and the panel is hidden.
        Assert.Equal((1, -1, true, false), (PlayerPrefs.GetInt("1945_TUTORIAL_1"), tutorial.currentTutorial, zui.EscIsBack, tutorial.panelTutorial.activeInHierarchy));
        Assert.Empty(Host.exceptions);

        // Still under four levels, with no tutorial, no menu asked: chapter select opens with no way back.
        Host.Reset();
        // Host.Reset began a new launch on the same data folder; this one completes no further
        // levels, asks for no page and turns the tutorial off.
        menu = LaunchMenu(0, -1, turnOnTutorial: false);
        zui = ZUIManager.Instance;
        Assert.Null(zui.AllMenus[2].PreviousMenu);
        // Chapter select has no PreviousMenu and its navigation button group is hidden.
        Assert.False(menu.uiChapterManager.GetComponent<UIChapterManager>().groupButtonNavUIChapterManager.gameObject.activeSelf);
        // With the scroll menu hidden, Escape only goes back: the news closes, the chapter select stays.
        Escape();
        Escape();
        // keyMenu stays at -1 after both Escapes.
        Assert.Equal((null, true, -1), (zui.CurActivePopup, zui.AllMenus[2].gameObject.activeSelf, AutoNextMenu.keyMenu));
        Assert.Empty(Host.exceptions);
    }

    /// <summary>An offer popup, closed, with one child per part in this order; "btn" parts are buttons, "Group" parts hold three icon slots.</summary>
    static Popup OfferPopup(Transform canvas, string name, params string[] parts)
    {
        var popup = Add<Popup>(canvas, name);
        // The popup starts inactive, so it is first shown only when the manager opens it.
        popup.gameObject.SetActive(false);
        foreach (var part in parts)
        {
            var node = Node(popup.transform, part);
            // Every part gets a text, an image and a skeleton graphic, so whichever component the
            // manager looks up on a part is present.
            foreach (var type in new[] { typeof(TextMeshProUGUI), typeof(Image), typeof(Spine.Unity.SkeletonGraphic) }) node.gameObject.AddComponent(type);
            if (part.StartsWith("btn")) node.gameObject.AddComponent<Button>();
            // Each Group part gets Slot0 to Slot2, and each slot holds an Icon image and an Amount
            // text.
            for (int i = 0; part.StartsWith("Group") && i < 3; i++)
            {
                var slot = Node(node, "Slot" + i);
                Add<Image>(slot, "Icon");
                Add<TextMeshProUGUI>(slot, "Amount");
            }
        }
        return popup;
    }

    /// <summary>An event offer popup: three packs and their three buy buttons, each with an amount, an icon and a price.</summary>
    static Popup EventPopup(Transform canvas, string name)
    {
        var popup = OfferPopup(canvas, name, "PackBell1", "PackBell2", "PackBell3", "btnBuyBell1", "btnBuyBell2", "btnBuyBell3");
        foreach (Transform part in popup.transform)
            foreach (var child in new[] { "txtAmount", "IconItem", "txtPrice" }) Add<Image>(part, child).gameObject.AddComponent<TextMeshProUGUI>();
        return popup;
    }

    /// <summary>The offer manager in the HUD with its popups, the purchase-complete popup (seven slots) and the container popup.</summary>
    static UIOfferManager Offers()
    {
        // The canvas node has no parent, and ZUIManager is a separate root object.
        var canvas = Node(null, "Canvas");
        new GameObject("ZUIManager").AddComponent<ZUIManager>();
        // The container popup carries the name that CloseAndOpenContainers asserts and starts
        // closed.
        Add<PopupReceiveRewardContainer>(canvas, "Popup_UIPanelOpenShopContainer").gameObject.SetActive(false);
        var go = Node(canvas, "UIOfferManager").gameObject;
        // The manager's object stays inactive while its fields are filled and is switched on only
        // at the end; Awake and OnEnable run on activation, so they find every popup already set.
        go.SetActive(false);
        var offers = go.AddComponent<UIOfferManager>();
        offers.popupOfferStarterPack = OfferPopup(canvas, "PopupStarterPack", "txtPriceOriginal", "txtPriceSale", "btnBuyOffer");
        offers.popupOfferSupplyPack = OfferPopup(canvas, "PopupSupplyPack", "txtPriceOriginal", "txtPriceSale", "GroupIconContainer", "Box",
            "btnBuyOffer", "bgCountDownPack", "GroupIconAdTech", "txtTitlePack", "txtGemGold");
        offers.popupAirmanSupplyPack = OfferPopup(canvas, "PopupAirmanSupplyPack", "txtPriceOriginal", "txtPriceSale", "GroupIconContainer", "Box",
            "btnBuyOffer", "bgCountDownPack", "6", "7", "8", "9", "10", "11", "imgIconRank");
        offers.popupOfferPremium = OfferPopup(canvas, "PopupPremium", "txtPriceOriginal", "txtPriceSale", "btnBuyOffer");
        var five = offers.popupOfferFiveStarPack = OfferPopup(canvas, "PopupFiveStarPack", "txtPriceOriginal", "txtPriceSale", "Layout0", "Layout1", "Layout2", "Layout3", "Layout4", "btnBuyOffer");
        // Children 2 to 6 are Layout0 to Layout4 (after the two price parts); each gets a
        // boxExtraBonus holding Bonus0 to Bonus3 texts.
        for (int i = 2; i < 7; i++) { var box = Node(five.transform.GetChild(i), "boxExtraBonus"); for (int t = 0; t < 4; t++) Add<TextMeshProUGUI>(box, "Bonus" + t); }
        offers.popupOfferChristmas = EventPopup(canvas, "PopupChristmas");
        offers.popupHoliFestival = EventPopup(canvas, "PopupHoliFestival");
        // The purchase-complete popup gets a close button, one background and seven slots, each
        // with an Icon and an Amount.
        var complete = offers.popupShowPurchaseComplete = OfferPopup(canvas, "PopupPurchaseComplete");
        offers.btnClosePopupShowPurchaseComplete = Btn(complete.transform, "btnClose");
        offers.backgroundPurchaseCompletes = new[] { Node(complete.transform, "Background") };
        offers.boxItemPurchaseCompletes = Enumerable.Range(0, 7).Select(i => Node(complete.transform, "Slot" + i))
            .Select(slot => new UIOfferManager.BoxItemPurchaseComplete { imgIcon = Add<Image>(slot, "Icon"), txtAmount = Add<TextMeshProUGUI>(slot, "Amount") }).ToArray();
        go.SetActive(true);
        return offers;
    }

    /// <summary>
    /// The popup's btnBuyOffer button, found by name anywhere under it.
    /// </summary>
    static Button BuyButton(Popup popup) => popup.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();

    /// <summary>The amounts of the purchase-complete slots shown.</summary>
    static string[] Shown(UIOfferManager offers) =>
        offers.boxItemPurchaseCompletes.Where(b => b.imgIcon.transform.parent.gameObject.activeSelf).Select(b => b.txtAmount.text).ToArray();

    /// <summary>Closes the purchase-complete popup and taps the container popup until it closes; the container indices opened.</summary>
    static List<int> CloseAndOpenContainers(UIOfferManager offers)
    {
        var opened = new List<int>();
        // The handler is subscribed before closing, so every container index opened from here on
        // is recorded.
        ShopHandler.Instance.OnBuyComboCompleted += opened.Add;
        offers.btnClosePopupShowPurchaseComplete.onClick.Invoke();
        var container = (PopupReceiveRewardContainer)ZUIManager.Instance.CurActivePopup;
        // Closing purchase complete must bring up the container popup as the active popup, with
        // Escape acting as back.
        Assert.Equal(("Popup_UIPanelOpenShopContainer", true), (container.name, ZUIManager.Instance.EscIsBack));
        Frames(2);
        Assert.False(offers.popupShowPurchaseComplete.gameObject.activeSelf);
        // Taps open one container at a time until the popup closes, with at most 20 taps.
        for (int taps = 0; taps < 20 && container.gameObject.activeSelf; taps++) container.OpenNextContainer();
        Assert.False(container.gameObject.activeSelf);
        return opened;
    }

    /// <summary>
    /// Start-up, the offer manager, then one frame so it can start.
    /// </summary>
    static UIOfferManager LaunchOffers() { StartGame(); var offers = Offers(); Frames(1); return offers; }

    [Fact]
    public void StarterPackIsCreditedOnlyWhenPaidThenListsItsRewardsAndOpensItsContainers()
    {
        var offers = LaunchOffers();
        var wallet = GameUnitWrapper.Instance;
        int refreshed = 0;
        offers.ShowPopupStarterPack("9.99 USD", "4.99 USD", false, () => refreshed++);
        var popup = offers.popupOfferStarterPack;
        Assert.Equal(("9.99 USD", "4.99 USD"), (Text(popup, "txtPriceOriginal"), Text(popup, "txtPriceSale")));
        BuyButton(popup).onClick.Invoke();
        Frames(2);
        // With no purchase answer set, the buy credits nothing, the refresh callback does not run,
        // and the popup stays active.
        Assert.Equal((0, 0, 0, popup), (wallet.Gem, wallet.Money, refreshed, ZUIManager.Instance.CurActivePopup));

        // From here on every product purchase succeeds.
        EasyMobile.InAppPurchasing.Answer = productId => true;
        BuyButton(popup).onClick.Invoke();
        Frames(2);
        // 100 gems, 10000 gold and one refresh.
        Assert.Equal((100, 10000, 1), (wallet.Gem, wallet.Money, refreshed));
        Assert.Equal((false, offers.popupShowPurchaseComplete, false), (popup.gameObject.activeSelf, ZUIManager.Instance.CurActivePopup, ZUIManager.Instance.EscIsBack));
        // Six slots are shown, in this order.
        Assert.Equal(new[] { "1", "1", "1", "100", "10000", "2" }, Shown(offers));
        // Two containers of index 0 are opened.
        Assert.Equal(new[] { 0, 0 }, CloseAndOpenContainers(offers));
        // The first containers always hold 500 to 1000 gold.
        Assert.InRange(wallet.Money, 11000, 12000);
        Assert.Empty(Host.exceptions);
    }

    [Fact]
    public void RankPackIsPaidInGemsAtOnceAndSupplyPackInTheStoreBothOpenEachChestKindTheyHold()
    {
        var offers = LaunchOffers();
        var (shop, wallet) = (ShopHandler.Instance, GameUnitWrapper.Instance);
        // Puts a rank offer on sale; after the failed buy below, its index reads 1.
        shop.UserGetNewRank();
        offers.ShowPopupAirmanSupplyPack("100", "50", false, () => { });
        var popup = offers.popupAirmanSupplyPack;
        var group = popup.transform.FindInChildren("GroupIconContainer");
        // Only the active icon slots are read; each slot's second child holds the amount, here x3
        // and x1.
        Assert.Equal(new[] { "x3", "x1" }, group.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetChild(1).GetComponent<TextMeshProUGUI>().text));
        BuyButton(popup).onClick.Invoke();
        // With 0 gems the buy fails: the offer stays at 1 and the wallet at 0.
        Assert.Equal((1, 0), (shop.ShopRankOffer.currentRankSellInShop, wallet.Gem));
        wallet.AddGem(80);
        BuyButton(popup).onClick.Invoke();
        // 80 gems pay the 50 price and leave 30; the offer moves to -1, rank 1 joins the bought
        // list, and the server logs the spend.
        Assert.Equal((30, -1, "Gem -50 buy rank offer"), (wallet.Gem, shop.ShopRankOffer.currentRankSellInShop, LastServerLog()));
        Assert.Equal(new[] { 1 }, shop.ShopRankOffer.listRankBought);
        // 1.8 s are run before the rank icon and the purchase-complete slots are checked.
        Host.Run(1.8f);
        Assert.True(popup.transform.FindInChildren("imgIconRank").gameObject.activeSelf);
        Assert.Equal(new[] { "3", "1" }, Shown(offers));
        // Three containers of index 0 and one of index 1.
        Assert.Equal(new[] { 0, 0, 0, 1 }, CloseAndOpenContainers(offers));

        // The first two supply packs were bought: the third (silver and gold chests) is on sale.
        SaveLoadHandler.Save("SupplyOfferIndex", 2);
        var gun = BoostHandler.Instance.GetBoost(BoosterKind.RefinedGun);
        // Snapshot taken before the buy, so the amounts it adds can be checked.
        var (gems, gold, guns) = (wallet.Gem, wallet.Money, gun.numberOfBoost);
        offers.ShowPopupOfferSupplyPack("", "", false, () => { });
        popup = offers.popupOfferSupplyPack;
        // The title is the localisation key followed by the index 2 saved above.
        Assert.Equal("shop_container_supply_title 2", Text(popup, "txtTitlePack"));
        Assert.Equal("<color=#009CFF>+500</color> <sprite=3>\t  +50000 <sprite=2>", Text(popup, "txtGemGold"));
        EasyMobile.InAppPurchasing.Answer = productId => true;
        BuyButton(popup).onClick.Invoke();
        // Gems, gold and five refined guns are credited at once when the buy succeeds.
        Assert.Equal((gems + 500, gold + 50000, guns + 5), (wallet.Gem, wallet.Money, gun.numberOfBoost));
        Host.Run(1.8f);
        Assert.Equal(new[] { "500", "50000", "3", "2", "5", "5" }, Shown(offers));
        // Three containers of index 1 and two of index 2.
        Assert.Equal(new[] { 1, 1, 1, 2, 2 }, CloseAndOpenContainers(offers));
        Assert.Empty(Host.exceptions);
    }

    static string[] Amounts(Popup popup) => Enumerable.Range(1, 3).Select(i => Text(popup.transform.FindInChildren("PackBell" + i), "txtAmount")).ToArray();
    static Button Pack(Popup popup, int i) => popup.transform.FindInChildren("btnBuyBell" + i).GetComponent<Button>();
    /// <summary>
    /// Fixes the server clock at noon UTC on the given day of 2019.
    /// </summary>
    static void At(int month, int day) => GameServer.UtcNow = () => new System.DateTime(2019, month, day, 12, 0, 0, System.DateTimeKind.Utc);

    [Fact]
    public void PremiumFiveStarAndBothModesOfEachEventOfferShowTheirPacksAndBuyThroughTheShop()
    {
        At(3, 23); // a Saturday: combat-event energy packs, a five-star day
        var offers = LaunchOffers();
        var (wallet, zui, icons) = (GameUnitWrapper.Instance, ZUIManager.Instance, ResourceChapter.Instance);
        EasyMobile.InAppPurchasing.Answer = productId => true;
        // A news object with a premium panel hangs on a disabled UIMenuManager, giving the premium
        // buy a news panel to open while the menu itself does not run.
        var news = Add<UINotifyNews>(null, "UINotifyNews");
        (news.panelPremiumPack, news.notifyPremiumPack) = (OfferPopup(null, "PanelPremium"), Node(news.transform, "Notify").gameObject);
        var menu = new GameObject("UIMenuManager").AddComponent<UIMenuManager>();
        (menu.enabled, menu.uiNotifyNews) = (false, (RectTransform)news.transform);
        offers.ShowPopupOfferPremium("5 USD", "2 USD", false, () => { });
        Assert.Equal("2 USD", Text(offers.popupOfferPremium, "txtPriceSale"));
        BuyButton(offers.popupOfferPremium).onClick.Invoke();
        // Buying premium turns on the notify marker, brings up the premium panel and saves a
        // subscription status.
        Assert.Equal((true, news.panelPremiumPack, true), (news.notifyPremiumPack.activeSelf, zui.CurActivePopup, SaveLoadHandler.Exist("PremiumStatusSubscription")));

        // With the first three packs' aircraft owned, the fourth five-star pack is sold.
        for (int i = 0; i < 3; i++) AircraftHandler.Instance.Buy(EquipmentOfferMechanim.GetAircraftKind(i));
        offers.ShowPopupFiveStarPack("", "", false, () => { });
        // The one active Layout's first child is its bonus box; its children 1 to 3 carry the
        // amounts shown.
        var bonus = offers.popupOfferFiveStarPack.transform.Cast<Transform>().Single(t => t.name.StartsWith("Layout") && t.gameObject.activeSelf).GetChild(0);
        Assert.Equal(new[] { "+300", "+30000", "+2" }, Enumerable.Range(1, 3).Select(i => bonus.GetChild(i).GetComponent<TextMeshProUGUI>().text));
        var (gems, gold) = (wallet.Gem, wallet.Money);
        BuyButton(offers.popupOfferFiveStarPack).onClick.Invoke();
        Frames(2);
        // Both credits arrive, and afterwards the five-star pack is no longer offered.
        Assert.Equal((gems + 300, gold + 30000, false), (wallet.Gem, wallet.Money, ShopHandler.Instance.IsShowFiveStarPack()));
        Assert.Equal(new[] { "1", "1", "1", "300", "30000", "2" }, Shown(offers));
        // Two containers of index 2 are opened.
        Assert.Equal(new[] { 2, 2 }, CloseAndOpenContainers(offers));

        // Energy and bell packs leave the popup open; after each event, equipment not yet owned is sold.
        var (holi, xmas) = (offers.popupHoliFestival, offers.popupOfferChristmas);
        offers.ShowPopupOfferEventHoliFestival();
        Assert.Equal(new[] { "1000", "3000", "6000" }, Amounts(holi));
        Pack(holi, 3).onClick.Invoke();
        // Buying the third Holi pack adds 6000 event energy and leaves the Holi popup active.
        Assert.Equal((6000, holi), (CombatEventManager.Instance.NumberOfEventEnergy, zui.CurActivePopup));
        At(4, 27);
        offers.ShowPopupOfferEventMerryChristmas();
        Assert.Equal(new[] { "100", "300", "700" }, Amounts(xmas));
        Pack(xmas, 2).onClick.Invoke();
        // Buying the second Christmas pack adds 300 bells and leaves the Christmas popup active.
        Assert.Equal((300, xmas), (XmasEventManager.Instance.NumberOfBell, zui.CurActivePopup));

        // With the A10 wingman owned, each popup is shown again at a new date before the loop
        // checks both.
        WingmanHandler.Instance.Buy(WingmanKind.A10Warthog);
        At(4, 6);
        offers.ShowPopupOfferEventHoliFestival();
        At(5, 18);
        offers.ShowPopupOfferEventMerryChristmas();
        foreach (var (popup, aircraft) in new[] { (holi, AircraftKind.XP55Ascender), (xmas, AircraftKind.GrummanF6FHellcat) })
        {
            Assert.Equal(new[] { "x1", "x1", "x1" }, Amounts(popup));
            Assert.False(Pack(popup, 2).gameObject.activeSelf);
            Pack(popup, 1).onClick.Invoke();
            // Buying pack 1 opens purchase complete, whose first slot shows the listed aircraft's
            // icon and is the only slot shown.
            Assert.Equal((offers.popupShowPurchaseComplete, icons.iconAircraftKinds[(int)aircraft]), (zui.CurActivePopup, offers.boxItemPurchaseCompletes[0].imgIcon.sprite));
            Assert.Equal(new[] { "1" }, Shown(offers));
        }
        Assert.Empty(Host.exceptions);
    }
}
