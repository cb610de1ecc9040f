/*
 * Opens the shop offer popups, fills each one's price text, pack contents and icons from shop or
 * event data, and wires its buy button so that a successful purchase runs a completion step. Popup
 * children are found by name with FindInChildren or by fixed sibling index, so each prefab must
 * keep those names and that hierarchy order. Most completion steps close the offer and turn off
 * ZUIManager's EscIsBack flag. They then open the shared purchase-complete popup, fill its reward
 * slots and replace its close-button listener. For packs that give chests, that listener opens the
 * container popup and queues the chests to be opened.
 */
using System;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using SkyGameKit;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quản lý popup offer. Tạo popup offer ở đây
/// </summary>
public class UIOfferManager : Singleton<UIOfferManager> {
    /// <summary>
    /// Seconds that ClosePopup waits before closing. A handler that closes one popup and then opens
    /// another therefore runs the open first, and the close follows 0.01 s later.
    /// </summary>
    const float delayClosePopup = 0.01f;

    /// <summary>
    /// Offer popups assigned in the inspector. Each Show method opens its popup and then looks up
    /// the popup's children by name, for example txtPriceOriginal, txtPriceSale and btnBuyOffer.
    /// </summary>
    [Header("Popup Offer - UI Shop")] public Popup popupOfferStarterPack;
    public Popup popupOfferChristmas;
    public Popup popupOfferPremium;
    public Popup popupOfferSupplyPack;
    public Popup popupHoliFestival;
    public Popup popupAirmanSupplyPack;
    public Popup popupOfferFiveStarPack;

    [Header("Popup Show Purchase Complete")]
    public Popup popupShowPurchaseComplete;
    /// <summary>
    /// Close button of the purchase-complete popup. Each purchase removes its listeners and adds
    /// its own, so what happens on close depends on the offer bought most recently.
    /// </summary>
    public Button btnClosePopupShowPurchaseComplete;
    /// <summary>
    /// Optional backgrounds for the purchase-complete popup. ActiveBGPopupPurchaseComplete keeps at
    /// most one of them visible.
    /// </summary>
    public RectTransform[] backgroundPurchaseCompletes;
    /// <summary>
    /// Reward slots, filled from index 0 upward by each purchase handler. The supply pack needs 2 +
    /// chest types + advance-tech entries slots, so a pack with more entries than this array has
    /// would index past its end.
    /// </summary>
    public BoxItemPurchaseComplete[] boxItemPurchaseCompletes;

    [Serializable]
    public class BoxItemPurchaseComplete {
        public Image imgIcon;
        public TextMeshProUGUI txtAmount;
    }

    /// <summary>
    /// Closes the given popup through ZUIManager after delayClosePopup seconds, not at once.
    /// </summary>
    public void ClosePopup(Popup inputPopup) {
        this.Delay(delayClosePopup, () => { ZUIManager.Instance.ClosePopup(inputPopup); }, false);
    }

    /// <summary>
    /// Runs whenever this component is enabled. Passing -1 matches no background index, so every
    /// background is hidden, and every reward slot is hidden as well.
    /// </summary>
    void OnEnable() {
        ActiveBGPopupPurchaseComplete(-1);
        DeactiveItemPurchaseComplete();
    }

    /// <summary>
    /// Hides the slots of an earlier purchase and opens the shared purchase-complete popup. The
    /// callers fill the reward slots after this call.
    /// </summary>
    void OpenPopupPurchaseComplete() {
        DeactiveItemPurchaseComplete();
        ZUIManager.Instance.OpenPopup(popupShowPurchaseComplete);
    }

    /// <summary>
    /// Shows only the background whose index equals idBackground. An index outside 0..Length-1,
    /// such as -1, hides them all.
    /// </summary>
    void ActiveBGPopupPurchaseComplete(int idBackground) {
        for (var i = 0; i < backgroundPurchaseCompletes.Length; i++) {
            backgroundPurchaseCompletes[i].gameObject.SetActive(i == idBackground);
        }
    }

    /// <summary>
    /// Hides each slot by deactivating the icon's parent, which also hides the amount text that
    /// shares that parent.
    /// </summary>
    void DeactiveItemPurchaseComplete() {
        var lengthBox = boxItemPurchaseCompletes.Length;
        for (var i = 0; i < lengthBox; i++) {
            boxItemPurchaseCompletes[i].imgIcon.transform.parent.gameObject.SetActive(false);
        }
    }

    #region Offer 1 - Starter Pack

    /// <summary>
    /// Shows the starter pack with the prices the caller passes in. When isSelled is true the buy
    /// button is left disabled with no listener. Otherwise buying runs BuyOffer for StarterPack,
    /// and its callback lists six fixed rewards and then leads on to opening the containers. The
    /// callback argument x is not used.
    /// </summary>
    public void ShowPopupStarterPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled,
        Action refeshStateUIStarterPack) {
        ZUIManager.Instance.OpenPopup(popupOfferStarterPack);

        // Sets the original and sale price texts. Both children must exist in the popup, or
        // GetComponent is called on a missing transform.
        var popupTransform = popupOfferStarterPack.transform;
            (popupTransform.FindInChildren("txtPriceOriginal")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceOriginal);
        (popupTransform.FindInChildren("txtPriceSale")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceSale);

        var btnBuy = popupTransform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        // Clears old listeners first, so opening the popup again never stacks purchase handlers on
        // the button.
        btnBuy.onClick.RemoveAllListeners();
        if (isSelled) {
            btnBuy.interactable = false;
        }
        else {
            btnBuy.interactable = true;
            btnBuy.onClick.AddListener(() =>
            {
                // The callback runs after ShopHandler reports the purchase.
                // refeshStateUIStarterPack is called before any popup change, so the caller's shop
                // entry updates even while the reward list is showing.
                ShopHandler.Instance.BuyOffer(OfferKind.StarterPack, x =>
                {
                    refeshStateUIStarterPack();
                    ClosePopup(popupOfferStarterPack);
                    // EscIsBack stays off while the reward list is up, and only the close-button
                    // listener below turns it back on.
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete();
                    // Fills slots 0 to 5 with fixed icon indexes and amounts. Each icon takes its
                    // sprite's native size and is then scaled: ×2 for the equipment icons and ×3
                    // for gems, gold and the container. A 64×64 sprite ends at 128×128 with ×2 and
                    // at 192×192 with ×3.
                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[5];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    boxItemPurchaseCompletes[1].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[1].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[4];
                    boxItemPurchaseCompletes[1].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[1].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[1].txtAmount.SetText("1");

                    boxItemPurchaseCompletes[2].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[2].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[2];
                    boxItemPurchaseCompletes[2].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[2].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[2].txtAmount.SetText("1");

                    boxItemPurchaseCompletes[3].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[3].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewGem;
                    boxItemPurchaseCompletes[3].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[3].imgIcon.rectTransform.sizeDelta *= 3;
                    boxItemPurchaseCompletes[3].txtAmount.SetText("100");

                    boxItemPurchaseCompletes[4].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[4].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewMoney;
                    boxItemPurchaseCompletes[4].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[4].imgIcon.rectTransform.sizeDelta *= 3;
                    boxItemPurchaseCompletes[4].txtAmount.SetText("10000");

                    boxItemPurchaseCompletes[5].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[5].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[0];
                    boxItemPurchaseCompletes[5].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[5].imgIcon.rectTransform.sizeDelta *= 3;
                    boxItemPurchaseCompletes[5].txtAmount.SetText("2");

                    // On close this restores EscIsBack, schedules the reward popup to close and
                    // opens the container popup by name. It then reads CurActivePopup, so it
                    // relies on that being the popup just opened. ForceOpenShop(0, 2) uses the
                    // same container index 0 and count 2 that slot 5 displays.
                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                    {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                        ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
                        ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>().ForceOpenShop(0, 2);
                    });
                });
            });
        }
    }

    #endregion

    #region Offer 5 - Mechanim Xmas Event

    /// <summary>
    /// Odin's Button attribute lets this be run from the inspector. The popup has two modes, chosen
    /// by the kind of the current Xmas offer. In bell mode it sells three bell packs that leave the
    /// popup open. In the other mode it sells one aircraft, wingman and device, each of which shows
    /// the reward list.
    /// </summary>
    [Button]
    public void ShowPopupOfferEventMerryChristmas() {
        ZUIManager.Instance.OpenPopup(popupOfferChristmas);

        // Child names shared by both modes. The three pack roots PackBell1 to PackBell3 and the
        // buttons btnBuyBell1 to btnBuyBell3 are reused for equipment mode too.
        string textPriceGUIName = "txtPrice";
        string textItemIconGUIName = "IconItem";
        string textAmountGUIName = "txtAmount";

        var transformPack1 = popupOfferChristmas.transform.FindInChildren("PackBell1");
        var transformPack2 = popupOfferChristmas.transform.FindInChildren("PackBell2");
        var transformPack3 = popupOfferChristmas.transform.FindInChildren("PackBell3");

        Button btnBuyPack1 = popupOfferChristmas.transform.FindInChildren("btnBuyBell1").GetComponent<Button>();
        Button btnBuyPack2 = popupOfferChristmas.transform.FindInChildren("btnBuyBell2").GetComponent<Button>();
        Button btnBuyPack3 = popupOfferChristmas.transform.FindInChildren("btnBuyBell3").GetComponent<Button>();

        // Bell mode: each pack's amount text shows the bell count for its IAP kind, Bell_1 to
        // Bell_3.
        if (XmasEventManager.Instance.GetOffer().kind == OfferKind.XmasBells) {
            transformPack1.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                XmasEventInfoWrapper.GetNumberOfBellToBuy(
                    XmasIAPKind.Bell_1));
            transformPack2.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_2));
            transformPack3.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                XmasEventInfoWrapper.GetNumberOfBellToBuy(XmasIAPKind.Bell_3));

            // The price comes from IAPController's localized price for the product id that
            // XmasEventInfoWrapper gives for this kind.
            btnBuyPack1.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_1)));
            btnBuyPack1.onClick.RemoveAllListeners();
            btnBuyPack1.onClick.AddListener(() => {
                // A bell purchase only spawns the bell fly-out animation at the button's position.
                // The popup stays open and EscIsBack is not touched, so the player can buy again
                // at once.
                ShopHandler.Instance.BuyXmasEventOffer(XmasIAPKind.Bell_1, x => {
                    AnimationSpawnItemUI.Instance.PoolItem(
                        AnimationSpawnItemUI.TypeItem.ItemBell,
                        btnBuyPack1.transform.position);
                });
            });

            btnBuyPack2.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_2)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() => {
                ShopHandler.Instance.BuyXmasEventOffer(
                    XmasIAPKind.Bell_2,
                    x => {
                        AnimationSpawnItemUI.Instance.PoolItem(
                            AnimationSpawnItemUI.TypeItem.ItemBell,
                            btnBuyPack2.transform.position);
                    });
            });

            btnBuyPack3.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Bell_3)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() => {
                ShopHandler.Instance.BuyXmasEventOffer(
                    XmasIAPKind.Bell_3,
                    x => {
                        AnimationSpawnItemUI.Instance.PoolItem(
                            AnimationSpawnItemUI.TypeItem.ItemBell,
                            btnBuyPack3.transform.position);
                    });
            });

            // In bell mode all three buttons are always visible. Equipment mode below decides
            // visibility per pack.
            btnBuyPack1.gameObject.SetActive(true);
            btnBuyPack2.gameObject.SetActive(true);
            btnBuyPack3.gameObject.SetActive(true);
        }
        else {
            // Equipment mode sells one of each item, so the amounts are fixed to "x1".
            transformPack1.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");
            transformPack2.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");
            transformPack3.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");

            var iconItemPack1 =
                transformPack1.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            // The icon array is indexed by the item kind the event manager returns, cast to int.
            // That kind has to be a valid index into iconAircraftKinds. The wingman and device
            // icons below follow the same rule.
            iconItemPack1.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[
                    (int) XmasEventManager.Instance.GetAircraftSellInOffer()];
            iconItemPack1.SetNativeSize();
            iconItemPack1.rectTransform.sizeDelta *= 2;

            var iconItemPack2 =
                transformPack2.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            iconItemPack2.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[
                    (int) XmasEventManager.Instance.GetWingmanSellInOffer()];
            iconItemPack2.SetNativeSize();
            iconItemPack2.rectTransform.sizeDelta *= 2;

            var iconItemPack3 =
                transformPack3.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            iconItemPack3.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[
                    (int) XmasEventManager.Instance.GetDeviceSellInOffer()];
            iconItemPack3.SetNativeSize();
            iconItemPack3.rectTransform.sizeDelta *= 2;

            // Equipment prices use the Aircraft, Wingman and Device product ids, in place of the
            // bell ids.
            btnBuyPack1.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Aircraft)));
            btnBuyPack1.onClick.RemoveAllListeners();
            // After the aircraft is bought, the offer closes and the reward popup shows a single
            // slot with that aircraft. Its close button only restores EscIsBack and closes, with
            // no container step. The wingman and device handlers below do the same with their own
            // icons.
            btnBuyPack1.onClick.AddListener(() => {
                ShopHandler.Instance.BuyXmasEventOffer(
                    XmasIAPKind.Aircraft,
                    x => {
                        ClosePopup(popupOfferChristmas);
                        ZUIManager.Instance.EscIsBack = false;
                        OpenPopupPurchaseComplete();
                        boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                        boxItemPurchaseCompletes[0].imgIcon.sprite =
                            PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[
                                (int) XmasEventManager.Instance.GetAircraftSellInOffer()];
                        boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                        boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                        boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                        btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                        btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                            ZUIManager.Instance.EscIsBack = true;
                            ClosePopup(popupShowPurchaseComplete);
                        });
                    });
            });

            btnBuyPack2.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Wingman)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() => {
                ShopHandler.Instance.BuyXmasEventOffer(
                    XmasIAPKind.Wingman,
                    x => {
                        ClosePopup(popupOfferChristmas);
                        ZUIManager.Instance.EscIsBack = false;
                        OpenPopupPurchaseComplete();
                        boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                        boxItemPurchaseCompletes[0].imgIcon.sprite =
                            PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[
                                (int) XmasEventManager.Instance.GetWingmanSellInOffer()];
                        boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                        boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                        boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                        btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                        btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                            ZUIManager.Instance.EscIsBack = true;
                            ClosePopup(popupShowPurchaseComplete);
                        });
                    });
            });

            btnBuyPack3.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(XmasEventInfoWrapper.GetIAPProductID(XmasIAPKind.Device)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() => {
                ShopHandler.Instance.BuyXmasEventOffer(
                    XmasIAPKind.Device,
                    x => {
                        ClosePopup(popupOfferChristmas);
                        ZUIManager.Instance.EscIsBack = false;
                        OpenPopupPurchaseComplete();
                        boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                        boxItemPurchaseCompletes[0].imgIcon.sprite =
                            PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[
                                (int) XmasEventManager.Instance.GetDeviceSellInOffer()];
                        boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                        boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                        boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                        btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                        btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                            ZUIManager.Instance.EscIsBack = true;
                            ClosePopup(popupShowPurchaseComplete);
                        });
                    });
            });

            // GetStateOfOfferEquipment is read once per pack, using index 0, 1 and 2 for packs 1
            // to 3. A false entry hides that pack's buy button, and the array needs at least three
            // entries.
            btnBuyPack1.gameObject.SetActive(XmasEventManager.Instance.GetStateOfOfferEquipment()[0]);
            btnBuyPack2.gameObject.SetActive(XmasEventManager.Instance.GetStateOfOfferEquipment()[1]);
            btnBuyPack3.gameObject.SetActive(XmasEventManager.Instance.GetStateOfOfferEquipment()[2]);
        }
    }

    #endregion

    #region Offer 4 - Premium Status

    /// <summary>
    /// Shows the premium offer. A successful purchase does not use the shared reward popup. Instead
    /// it closes the offer, refreshes the caller, plays a gem animation from the button and opens
    /// the premium panel of UINotifyNews. When isSelled is true the button is disabled and has no
    /// listener.
    /// </summary>
    public void ShowPopupOfferPremium(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled,
        Action refeshStateUIPremium) {
        ZUIManager.Instance.OpenPopup(popupOfferPremium);

        var popupTransform = popupOfferPremium.transform;
            (popupTransform.FindInChildren("txtPriceOriginal")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceOriginal);
        (popupTransform.FindInChildren("txtPriceSale")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceSale);

        var btnBuy = popupTransform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        btnBuy.onClick.RemoveAllListeners();
        if (isSelled) {
            btnBuy.interactable = false;
        }
        else {
            btnBuy.interactable = true;
            btnBuy.onClick.AddListener(() => {
                ShopHandler.Instance.BuyOffer(OfferKind.PremiumStatus, x => {
                    // ClosePopup is delayed, so the premium notify panel opened below is requested
                    // before this popup actually closes.
                    ClosePopup(popupOfferPremium);
                    refeshStateUIPremium();
                    AnimationSpawnItemUI.Instance.PoolItem(
                        AnimationSpawnItemUI.TypeItem.ItemGem,
                        btnBuy.transform.position);
                    // Reads UINotifyNews from the menu manager, opens its premium panel and then
                    // forces the premium notice to show. These three steps run in this order.
                    var uiNotifyNews = UIMenuManager.Instance.uiNotifyNews.GetComponent<UINotifyNews>();
                    ZUIManager.Instance.OpenPopup(uiNotifyNews.panelPremiumPack);
                    uiNotifyNews.ForceShowNotifyPremiumPack();

                    // The null-conditional call does nothing when no listener is subscribed to
                    // OnBuyPremiumSubscription.
                    ShopHandler.Instance.OnBuyPremiumSubscription?.Invoke();
                });
            });
        }
    }

    #endregion

    #region Offer 2 - Supply Pack

    /// <summary>
    /// Shows the supply pack built from SupplyOfferMechanim.GetSupplyOffer(): chest kinds with
    /// counts, advance-tech kinds with counts, gems, gold and the offer kind to buy. Buying plays
    /// the box animation and, 1.7 s later, lists all rewards. Closing the list opens the container
    /// popup with every chest type queued.
    /// </summary>
    public void ShowPopupOfferSupplyPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled,
        Action refeshStateUISupplyPack) {
        ZUIManager.Instance.OpenPopup(popupOfferSupplyPack);

        var popupTransform = popupOfferSupplyPack.transform;
            (popupTransform.FindInChildren("txtPriceOriginal")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceOriginal);
        (popupTransform.FindInChildren("txtPriceSale")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceSale);

        var groupIconContainer = popupTransform.FindInChildren("GroupIconContainer");
        var groupIconAdTech = popupTransform.FindInChildren("GroupIconAdTech");

        // The Spine box is taken by sibling index 3. The purchase step moves it to the end of the
        // sibling list, and the close listener puts it back at 3, so the index must stay valid in
        // the prefab.
        var boxSpine = popupOfferSupplyPack.transform.GetChild(3).GetComponent<SkeletonGraphic>();
        var supplyPackInfo = SupplyOfferMechanim.GetSupplyOffer();

        (popupTransform.FindInChildren("txtTitlePack").GetComponent<TextMeshProUGUI>())
            .SetText(LocalizationManager.GetTranslation("shop_container_supply_title") + " " + supplyPackInfo.listChest.Count);

        // Rich text for TextMesh Pro: the gem amount is coloured and each amount is followed by a
        // sprite tag. With 100 gems and 5000 gold it reads "+100 <sprite=3>" and "+5000
        // <sprite=2>", separated by a tab.
        var txtGemGold = string.Format("<color=#009CFF>+{0}</color> <sprite=3>\t  +{1} <sprite=2>",
            supplyPackInfo.gems, supplyPackInfo.gold);
        // Writes the gem and gold line into sibling index 8 of the popup, which must hold a
        // TextMeshProUGUI.
        popupOfferSupplyPack.transform.GetChild(8).GetComponent<TextMeshProUGUI>().SetText(txtGemGold);

        // Shows one icon slot per chest type and hides the rest. If there are more chest types
        // than slots, GetChild in the loop below goes out of range.
        for (var i = 0; i < groupIconContainer.childCount; i++) {
            if (i < supplyPackInfo.listChest.Count) {
                groupIconContainer.GetChild(i).gameObject.SetActive(true);
            }
            else {
                groupIconContainer.GetChild(i).gameObject.SetActive(false);
            }
        }

        var countChestCanOpen = 0;
        // Counts are stored in listChest's iteration order. The close listener relies on that same
        // order when it queues containers.
        var cacheCountChestCanOpen = new int[supplyPackInfo.listChest.Count];
        foreach (var chest in supplyPackInfo.listChest) {
            var child = groupIconContainer.GetChild(countChestCanOpen);
            var iconChest = child.GetChild(0).GetComponent<Image>();
            // The container sprite is chosen by the chest key cast to int, set to native size and
            // then scaled ×4.
            iconChest.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[
                    (int) chest.Key];
            iconChest.SetNativeSize();
            iconChest.rectTransform.sizeDelta *= 4;
            child.GetChild(1).GetComponent<TextMeshProUGUI>().SetText("x{0}", chest.Value);
            cacheCountChestCanOpen[countChestCanOpen] = chest.Value;
            countChestCanOpen++;
        }

        if (supplyPackInfo.listChest.Count > 2) {
            // With three or more chest types, the last icon slot is moved to position 1. Children
            // A, B, C become A, C, B. The move changes the hierarchy itself, so a later show
            // starts from the reordered children.
            groupIconContainer.GetChild(groupIconContainer.childCount - 1).SetSiblingIndex(1);
        }

        var countAdvanceTech = 0;
        // Only the count texts of the advance-tech slots are updated. Their icons and visibility
        // are left as they are in the prefab, and each entry needs a matching child.
        foreach (var advanceTech in supplyPackInfo.listAdvanceTech) {
            groupIconAdTech.GetChild(countAdvanceTech).GetChild(1).GetComponent<TextMeshProUGUI>()
                .SetText("x{0}", advanceTech.Value);
            countAdvanceTech++;
        }

        // Completion step: refresh the caller, record the purchase in SupplyOfferMechanim and play
        // the DOTween animation with id BG-OverlaySupplyPack. The box is then moved to the last
        // sibling so it draws over the popup, and idle3, idle4 and idle are queued in turn on
        // Spine track 0.
        var actionPurchaseCompleteSupplyPack = new Action(() => {
            refeshStateUISupplyPack();
            SupplyOfferMechanim.BoughtSupplyPack();
            DOTween.Play("BG-OverlaySupplyPack");

            boxSpine.transform.SetAsLastSibling();
            boxSpine.AnimationState.SetAnimation(0, "animation idle3", false);
            boxSpine.AnimationState.AddAnimation(0, "animation idle4", true, 0f);
            boxSpine.AnimationState.AddAnimation(0, "animation idle", true, 0f);

            ZUIManager.Instance.EscIsBack = false;

            // The reward list opens 1.7 s after the purchase, so the box animation plays first.
            this.Delay(1.7f, () => {
                OpenPopupPurchaseComplete();
                // Slot layout: 0 holds gems, 1 holds gold, then one slot per chest type from 2,
                // then one per advance tech. Two chest types and three techs fill slots 0 to 6,
                // which needs at least seven slots.
                boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                boxItemPurchaseCompletes[0].imgIcon.sprite =
                    PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewGem;
                boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 3;
                boxItemPurchaseCompletes[0].txtAmount.SetText("{0}", supplyPackInfo.gems);

                boxItemPurchaseCompletes[1].imgIcon.transform.parent.gameObject.SetActive(true);
                boxItemPurchaseCompletes[1].imgIcon.sprite =
                    PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewMoney;
                boxItemPurchaseCompletes[1].imgIcon.SetNativeSize();
                boxItemPurchaseCompletes[1].imgIcon.rectTransform.sizeDelta *= 3;
                boxItemPurchaseCompletes[1].txtAmount.SetText("{0}", supplyPackInfo.gold);

                var indexBox = 2;
                foreach (var chest in supplyPackInfo.listChest) {
                    boxItemPurchaseCompletes[indexBox].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[indexBox].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[
                            (int) chest.Key];
                    boxItemPurchaseCompletes[indexBox].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[indexBox].imgIcon.rectTransform.sizeDelta *= 4;
                    boxItemPurchaseCompletes[indexBox].txtAmount.SetText("{0}", chest.Value);
                    indexBox++;
                }

                foreach (var advanceTech in supplyPackInfo.listAdvanceTech) {
                    boxItemPurchaseCompletes[indexBox].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[indexBox].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconBoostKinds[
                            (int) advanceTech.Key];
                    // Advance-tech icons keep their native size and are not scaled like the other
                    // icons.
                    boxItemPurchaseCompletes[indexBox].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[indexBox].txtAmount.SetText("{0}", advanceTech.Value);
                    indexBox++;
                }

                btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                // On close the box goes back to sibling index 3, both popups are scheduled to
                // close, EscIsBack is restored and the container popup is opened. The first chest
                // kind, cast to int, is passed to ForceOpenShop, and each later one to
                // AddStoreNextIndexContainer.
                btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                {
                    boxSpine.transform.SetSiblingIndex(3);
                    ClosePopup(popupOfferSupplyPack);
                    ZUIManager.Instance.EscIsBack = true;
                    ClosePopup(popupShowPurchaseComplete);
                    ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
                    var popupReceiveRewardContainer = ZUIManager.Instance.CurActivePopup
                        .GetComponent<PopupReceiveRewardContainer>();
                    // Reads cacheCountChestCanOpen[0], so this path needs at least one chest type
                    // in the pack.
                    popupReceiveRewardContainer.ForceOpenShop((int) supplyPackInfo.listChest.Keys.ElementAt(0), cacheCountChestCanOpen[0]);
                    for (var i = 1; i < supplyPackInfo.listChest.Count; i++) {
                        popupReceiveRewardContainer.AddStoreNextIndexContainer((int) supplyPackInfo.listChest.Keys.ElementAt(i), cacheCountChestCanOpen[i]);
                    }
                });
            }, false);
        });

        var btnBuyOffer = popupTransform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        btnBuyOffer.onClick.RemoveAllListeners();
        if (isSelled) {
            btnBuyOffer.interactable = false;
            // A sold pack also hides its countdown background.
            popupTransform.FindInChildren("bgCountDownPack").gameObject.SetActive(false);
        }
        else {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() => {
                // The offer kind sent to BuyOffer is currentIndexOfGem cast to OfferKind. The
                // completion step runs only inside the purchase callback.
                ShopHandler.Instance.BuyOffer((OfferKind) supplyPackInfo.currentIndexOfGem, x => {
                    actionPurchaseCompleteSupplyPack();
                });
            });
        }
    }

    #endregion

    #region Offer 6 - Mechanim Holi Festival

    /// <summary>
    /// Mirrors the Xmas popup for the combat event, using CombatEventManager and
    /// CombatEventWrapper. In energy mode three energy packs leave the popup open and play an
    /// energy fly-out. Otherwise one aircraft, wingman and device are sold, and each shows a
    /// one-slot reward list. The same PackBell and btnBuyBell child names are looked up.
    /// </summary>
    public void ShowPopupOfferEventHoliFestival() {
        ZUIManager.Instance.OpenPopup(popupHoliFestival);

        string textPriceGUIName = "txtPrice";
        string textItemIconGUIName = "IconItem";
        string textAmountGUIName = "txtAmount";

        var transformPack1 = popupHoliFestival.transform.FindInChildren("PackBell1");
        var transformPack2 = popupHoliFestival.transform.FindInChildren("PackBell2");
        var transformPack3 = popupHoliFestival.transform.FindInChildren("PackBell3");

        Button btnBuyPack1 = popupHoliFestival.transform.FindInChildren("btnBuyBell1").GetComponent<Button>();
        Button btnBuyPack2 = popupHoliFestival.transform.FindInChildren("btnBuyBell2").GetComponent<Button>();
        Button btnBuyPack3 = popupHoliFestival.transform.FindInChildren("btnBuyBell3").GetComponent<Button>();

        // Energy mode is chosen only when the current combat offer's kind is CombatEnergy. Each
        // amount text then shows the count for Energy_1 to Energy_3.
        if (CombatEventManager.Instance.GetOffer().kind == OfferKind.CombatEnergy) {
            transformPack1.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                CombatEventWrapper.GetNumberOfBellToBuy(
                    CombatEventIAPKind.Energy_1));
            transformPack2.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                CombatEventWrapper.GetNumberOfBellToBuy(CombatEventIAPKind.Energy_2));
            transformPack3.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText(
                "{0}",
                CombatEventWrapper.GetNumberOfBellToBuy(CombatEventIAPKind.Energy_3));

            btnBuyPack1.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Energy_1)));
            btnBuyPack1.onClick.RemoveAllListeners();
            btnBuyPack1.onClick.AddListener(() => {
                // An energy purchase only plays the energy animation at the button. The popup
                // stays open and EscIsBack is unchanged.
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Energy_1, x => {
                    AnimationSpawnItemUI.Instance.PoolItem(
                        AnimationSpawnItemUI.TypeItem.ItemEnergy,
                        btnBuyPack1.transform.position);
                });
            });

            btnBuyPack2.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Energy_2)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() => {
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Energy_2, x => {
                    AnimationSpawnItemUI.Instance.PoolItem(
                        AnimationSpawnItemUI.TypeItem.ItemEnergy,
                        btnBuyPack2.transform.position);
                });
            });

            btnBuyPack3.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Energy_3)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() => {
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Energy_3, x => {
                    AnimationSpawnItemUI.Instance.PoolItem(
                        AnimationSpawnItemUI.TypeItem.ItemEnergy,
                        btnBuyPack3.transform.position);
                });
            });

            btnBuyPack1.gameObject.SetActive(true);
            btnBuyPack2.gameObject.SetActive(true);
            btnBuyPack3.gameObject.SetActive(true);
        }
        else {
            // Equipment mode: fixed "x1" amounts, with icons indexed by the kinds the combat
            // manager returns.
            transformPack1.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");
            transformPack2.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");
            transformPack3.FindInChildren(textAmountGUIName).GetComponent<TextMeshProUGUI>().SetText("x1");

            var iconItemPack1 =
                transformPack1.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            iconItemPack1.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[
                    (int) CombatEventManager.Instance.GetAircraftSellInOffer()];
            iconItemPack1.SetNativeSize();
            iconItemPack1.rectTransform.sizeDelta *= 2;

            var iconItemPack2 =
                transformPack2.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            iconItemPack2.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[
                    (int) CombatEventManager.Instance.GetWingmanSellInOffer()];
            iconItemPack2.SetNativeSize();
            iconItemPack2.rectTransform.sizeDelta *= 2;

            var iconItemPack3 =
                transformPack3.FindInChildren(textItemIconGUIName).GetComponent<Image>();
            iconItemPack3.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[
                    (int) CombatEventManager.Instance.GetDeviceSellInOffer()];
            iconItemPack3.SetNativeSize();
            iconItemPack3.rectTransform.sizeDelta *= 2;

            btnBuyPack1.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Aircraft)));
            btnBuyPack1.onClick.RemoveAllListeners();
            btnBuyPack1.onClick.AddListener(() => {
                // Closes the offer, shows the bought aircraft in slot 0 and rewires close to just
                // restore EscIsBack and close. The wingman and device handlers below follow the
                // same steps.
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Aircraft, x => {
                    ClosePopup(popupHoliFestival);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete();
                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[
                            (int) CombatEventManager.Instance.GetAircraftSellInOffer()];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });

            btnBuyPack2.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Wingman)));
            btnBuyPack2.onClick.RemoveAllListeners();
            btnBuyPack2.onClick.AddListener(() => {
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Wingman, x => {
                    ClosePopup(popupHoliFestival);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete();
                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[
                            (int) CombatEventManager.Instance.GetWingmanSellInOffer()];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });

            btnBuyPack3.transform.FindInChildren(textPriceGUIName).GetComponent<TextMeshProUGUI>()
                .SetText(IAPController.Instance.GetLocalizePrice(
                    CombatEventWrapper.GetIAPProductID(CombatEventIAPKind.Device)));
            btnBuyPack3.onClick.RemoveAllListeners();
            btnBuyPack3.onClick.AddListener(() => {
                ShopHandler.Instance.BuyCombatEventOffer(CombatEventIAPKind.Device, x => {
                    ClosePopup(popupHoliFestival);
                    ZUIManager.Instance.EscIsBack = false;
                    OpenPopupPurchaseComplete();
                    boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[0].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[
                            (int) CombatEventManager.Instance.GetDeviceSellInOffer()];
                    boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
                    boxItemPurchaseCompletes[0].txtAmount.SetText("1");

                    btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                    btnClosePopupShowPurchaseComplete.onClick.AddListener(() => {
                        ZUIManager.Instance.EscIsBack = true;
                        ClosePopup(popupShowPurchaseComplete);
                    });
                });
            });

            // Each button's visibility comes from entries 0 to 2 of the combat manager's equipment
            // state array.
            btnBuyPack1.gameObject.SetActive(CombatEventManager.Instance.GetStateOfOfferEquipment()[0]);
            btnBuyPack2.gameObject.SetActive(CombatEventManager.Instance.GetStateOfOfferEquipment()[1]);
            btnBuyPack3.gameObject.SetActive(CombatEventManager.Instance.GetStateOfOfferEquipment()[2]);
        }
    }

    #endregion

    #region Offer 3 - Supply Pack For Airman

    /// <summary>
    /// Shows the rank supply pack for the rank that ShopRankOffer currently sells. That rank keys
    /// every UserRankOfferWrapper lookup and indexes the rank icon. The pack is paid in gems inside
    /// the game, not through an in-app purchase. Success runs the same box animation, then the
    /// reward list, then the container step as the supply pack.
    /// </summary>
    public void ShowPopupAirmanSupplyPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled,
        Action refeshStateUIAirmanSupplyPack) {
        ZUIManager.Instance.OpenPopup(popupAirmanSupplyPack);

        var pilotDynamicRank = ShopHandler.Instance.ShopRankOffer.currentRankSellInShop;

        (popupAirmanSupplyPack.transform.FindInChildren("txtPriceOriginal")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceOriginal);
        (popupAirmanSupplyPack.transform.FindInChildren("txtPriceSale")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceSale);

        var groupIconContainer = popupAirmanSupplyPack.transform.FindInChildren("GroupIconContainer");
        var boxSpine = popupAirmanSupplyPack.transform.GetChild(3).GetComponent<SkeletonGraphic>();

        // GetKindOfChest gives the container kinds, and GetNumberOfChest gives their counts in a
        // parallel array with the same index i.
        var chestKinds = UserRankOfferWrapper.GetKindOfChest(pilotDynamicRank);

        for (var i = 0; i < groupIconContainer.childCount; i++) {
            groupIconContainer.GetChild(i).gameObject.SetActive((i < chestKinds.Length));
        }

        var countChestCanOpen = 0;
        // countChestCanOpen advances with i, so each slot and cache entry lines up with chest i.
        var cacheCountChestCanOpen = new int[chestKinds.Length];
        for (var i = 0; i < chestKinds.Length; i++) {
            var child = groupIconContainer.GetChild(countChestCanOpen);
            var iconChest = child.GetChild(0).GetComponent<Image>();
            iconChest.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[(int) chestKinds[i]];
            iconChest.SetNativeSize();
            iconChest.rectTransform.sizeDelta *= 4;
            child.GetChild(1).GetComponent<TextMeshProUGUI>()
                .SetText("x{0}", UserRankOfferWrapper.GetNumberOfChest(pilotDynamicRank)[i]);
            cacheCountChestCanOpen[countChestCanOpen] = UserRankOfferWrapper.GetNumberOfChest(pilotDynamicRank)[i];
            countChestCanOpen++;
        }

        if (chestKinds.Length > 2) {
            // Same reorder as the supply pack: with three or more kinds, the last icon slot moves
            // to position 1.
            groupIconContainer.GetChild(groupIconContainer.childCount - 1).SetSiblingIndex(1);
        }

        // The rank icon sits at sibling index 12 and is scaled ×2. It is switched on 0.85 s after
        // the popup opens and is never switched off here.
        var imgIconRank = popupAirmanSupplyPack.transform.GetChild(12).GetComponent<Image>();
        imgIconRank.sprite = PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconRankUnlockAircraft[pilotDynamicRank];
        imgIconRank.SetNativeSize();
        imgIconRank.rectTransform.sizeDelta *= 2;

        this.Delay(0.85f, () => { imgIconRank.gameObject.SetActive(true); }, false);

        var actionPurchaseCompleteSupplyPack = new Action(() =>
        {
            refeshStateUIAirmanSupplyPack();
            // BuyOffer is called with no arguments and no callback. The gems were already taken
            // before this step runs.
            ShopHandler.Instance.BuyOffer();
            DOTween.Play("BG-OverlayAirmanSupplyPack");

            boxSpine.transform.SetAsLastSibling();
            boxSpine.AnimationState.SetAnimation(0, "animation idle3", false);
            boxSpine.AnimationState.AddAnimation(0, "animation idle4", true, 0f);
            boxSpine.AnimationState.AddAnimation(0, "animation idle", true, 0f);

            ZUIManager.Instance.EscIsBack = false;
            this.Delay(1.7f, () =>
            {
                OpenPopupPurchaseComplete();

                // Reward slots start at 0, one per chest kind, each scaled ×4. There are no gem or
                // gold slots, unlike the supply pack.
                for (var i = 0; i < chestKinds.Length; i++) {
                    boxItemPurchaseCompletes[i].imgIcon.transform.parent.gameObject.SetActive(true);
                    boxItemPurchaseCompletes[i].imgIcon.sprite =
                        PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[
                            (int) chestKinds[i]];
                    boxItemPurchaseCompletes[i].imgIcon.SetNativeSize();
                    boxItemPurchaseCompletes[i].imgIcon.rectTransform.sizeDelta *= 4;
                    boxItemPurchaseCompletes[i].txtAmount.SetText("{0}",
                        UserRankOfferWrapper.GetNumberOfChest(pilotDynamicRank)[i]);
                }

                btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
                btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
                {
                    boxSpine.transform.SetSiblingIndex(3);
                    ClosePopup(popupAirmanSupplyPack);
                    ZUIManager.Instance.EscIsBack = true;
                    ClosePopup(popupShowPurchaseComplete);
                    ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
                    var popupReceiveRewardContainer = ZUIManager.Instance.CurActivePopup
                        .GetComponent<PopupReceiveRewardContainer>();
                    // Here, as in the supply pack, the container kind, cast to int, is passed with
                    // each count. The first kind goes to ForceOpenShop and the rest to
                    // AddStoreNextIndexContainer.
                    popupReceiveRewardContainer.ForceOpenShop((int) chestKinds[0], cacheCountChestCanOpen[0]);
                    for (var i = 1; i < chestKinds.Length; i++) {
                        popupReceiveRewardContainer.AddStoreNextIndexContainer(
                            (int) chestKinds[i], cacheCountChestCanOpen[i]);
                    }
                });
            }, false);
        });

        var btnBuyOffer = popupAirmanSupplyPack.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        btnBuyOffer.onClick.RemoveAllListeners();
        if (isSelled) {
            btnBuyOffer.interactable = false;
            popupAirmanSupplyPack.transform.FindInChildren("bgCountDownPack").gameObject.SetActive(false);
        }
        else {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() => {
                // MinusGem's result decides the path. When it returns true, the completion step
                // runs and the spend is logged. Otherwise the shake tween is restarted and nothing
                // is bought.
                if (GameUnitWrapper.Instance.MinusGem(UserRankOfferWrapper.GetGemSaleOff(pilotDynamicRank))) {
                    actionPurchaseCompleteSupplyPack();
                    // Logs a gem sink with the id offer_rank_ followed by the rank. The server log
                    // string is then appended, for example "Gem -50 buy rank offer" for a price of
                    // 50, and UpdateToServer is called after it.
                    LogResourceManager.LogResource("sink", "buy_offer_rank", "offer_rank_" + pilotDynamicRank,
                        "gem",
                        UserRankOfferWrapper.GetGemSaleOff(pilotDynamicRank));
                    PersistentSingleton<GameStatistic>.Instance.logForServer +=
                        "Gem -" + UserRankOfferWrapper.GetGemSaleOff(pilotDynamicRank) + " buy rank offer";
                    PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
                }
                else {
                    DOTween.Restart("ShakeBtnBuyOfferAirmanSupplyPack", true);
                }
            });
        }
    }

    #endregion

    #region Offer 7- Five Star Pack

    /// <summary>
    /// Shows the five-star equipment pack for the current FiveStarOffer kind. One of five layout
    /// children is activated, its bonus texts are filled, and buying lists six rewards before
    /// leading to container opening.
    /// </summary>
    public void ShowPopupFiveStarPack(string inputTextPriceOriginal, string inputTextPriceSale, bool isSelled,
        Action refeshStateUIFiveStarPack) {
        ZUIManager.Instance.OpenPopup(popupOfferFiveStarPack);

        (popupOfferFiveStarPack.transform.FindInChildren("txtPriceOriginal")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceOriginal);
        (popupOfferFiveStarPack.transform.FindInChildren("txtPriceSale")
            .GetComponent<TextMeshProUGUI>()).SetText(inputTextPriceSale);

        var offerKind = ShopHandler.Instance.FiveStarOffer.kind;
        var indexOffer = 0;
        // Maps the offer kind to a layout: FiveStarOffer_1 gives 0, and FiveStarOffer_2 to _4 give
        // 1. Any other kind keeps the default 0.
        switch (offerKind) {
            case OfferKind.FiveStarOffer_1:
                indexOffer = 0;
                break;
            case OfferKind.FiveStarOffer_2:
            case OfferKind.FiveStarOffer_3:
            case OfferKind.FiveStarOffer_4:
                indexOffer = 1;
                break;
        }

        GameObject currentGOActive = null;
        // Children 2 to 6 are the layouts. Only child indexOffer + 2 stays active and becomes
        // currentGOActive. FiveStarOffer_3 gives index 1, so child 3 is shown and children 2, 4, 5
        // and 6 are hidden.
        for (var i = 0; i < 5; i++) {
            var childOffer = popupOfferFiveStarPack.transform.GetChild(i + 2).gameObject;
            childOffer.SetActive(i == indexOffer);
            if (childOffer.activeSelf) {
                currentGOActive = childOffer;
            }
        }

        // boxExtraBonus children 1, 2 and 3 hold the gem, gold and container-count texts, in that
        // order.
        var transformBoxExtraBonus = currentGOActive.transform.FindInChildren("boxExtraBonus");
        transformBoxExtraBonus.GetChild(1).GetComponent<TextMeshProUGUI>().SetText("+{0}",
            EquipmentOfferMechanim.GetGem(offerKind));
        transformBoxExtraBonus.GetChild(2).GetComponent<TextMeshProUGUI>().SetText("+{0}",
            EquipmentOfferMechanim.GetGold(offerKind));

        // First() throws on an empty reward list, so this offer kind needs at least one chest
        // entry. Only the first entry's count is shown and given.
        var numberGoldenContainer = EquipmentOfferMechanim.GetListChestReward(offerKind).First().Value;
        transformBoxExtraBonus.GetChild(3).GetComponent<TextMeshProUGUI>().SetText("+{0}", numberGoldenContainer);

        var btnBuyOffer = popupOfferFiveStarPack.transform.FindInChildren("btnBuyOffer").GetComponent<Button>();
        // Listeners are cleared before the branch, so a sold offer keeps no old handler.
        btnBuyOffer.onClick.RemoveAllListeners();

        // Completion step. Slots 0 to 2 take equipment icons from the FiveStarOffer kind as it is
        // when the purchase completes. Gem, gold and container count come from offerKind, which
        // was captured when the popup opened.
        var actionPurchaseCompleteFiveStarPack = new Action(() =>
        {
            refeshStateUIFiveStarPack();
            ShopHandler.Instance.BoughtFiveStarOffer();

            ClosePopup(popupOfferFiveStarPack);
            ZUIManager.Instance.EscIsBack = false;
            OpenPopupPurchaseComplete();

            boxItemPurchaseCompletes[0].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[0].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconAircraftKinds[
                    (int) EquipmentOfferMechanim.GetAircraftKind(ShopHandler.Instance.FiveStarOffer.kind)];
            boxItemPurchaseCompletes[0].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[0].imgIcon.rectTransform.sizeDelta *= 2;
            boxItemPurchaseCompletes[0].txtAmount.SetText("1");

            boxItemPurchaseCompletes[1].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[1].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconWingManKinds[
                    (int) EquipmentOfferMechanim.GetListWingmanKind(ShopHandler.Instance.FiveStarOffer.kind)];
            boxItemPurchaseCompletes[1].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[1].imgIcon.rectTransform.sizeDelta *= 2;
            boxItemPurchaseCompletes[1].txtAmount.SetText("1");

            boxItemPurchaseCompletes[2].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[2].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.iconDeviceKinds[
                    (int) EquipmentOfferMechanim.GetListDeviceKind(ShopHandler.Instance.FiveStarOffer.kind)];
            boxItemPurchaseCompletes[2].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[2].imgIcon.rectTransform.sizeDelta *= 2;
            boxItemPurchaseCompletes[2].txtAmount.SetText("1");

            boxItemPurchaseCompletes[3].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[3].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewGem;
            boxItemPurchaseCompletes[3].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[3].imgIcon.rectTransform.sizeDelta *= 3;
            boxItemPurchaseCompletes[3].txtAmount.SetText("{0}", EquipmentOfferMechanim.GetGem(offerKind));

            boxItemPurchaseCompletes[4].imgIcon.transform.parent.gameObject.SetActive(true);
            boxItemPurchaseCompletes[4].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconNewMoney;
            boxItemPurchaseCompletes[4].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[4].imgIcon.rectTransform.sizeDelta *= 3;
            boxItemPurchaseCompletes[4].txtAmount.SetText("{0}", EquipmentOfferMechanim.GetGold(offerKind));

            boxItemPurchaseCompletes[5].imgIcon.transform.parent.gameObject.SetActive(true);
            // Slot 5 shows container sprite index 2. The close listener passes that same index 2,
            // with the count shown here, to ForceOpenShop.
            boxItemPurchaseCompletes[5].imgIcon.sprite =
                PersistentHumbleSingleton<ResourceChapter>.Instance.sprIconContainer[2];
            boxItemPurchaseCompletes[5].imgIcon.SetNativeSize();
            boxItemPurchaseCompletes[5].imgIcon.rectTransform.sizeDelta *= 3;
            boxItemPurchaseCompletes[5].txtAmount.SetText("{0}", numberGoldenContainer);

            btnClosePopupShowPurchaseComplete.onClick.RemoveAllListeners();
            btnClosePopupShowPurchaseComplete.onClick.AddListener(() =>
            {
                ZUIManager.Instance.EscIsBack = true;
                ClosePopup(popupShowPurchaseComplete);
                ZUIManager.Instance.OpenPopup("Popup_UIPanelOpenShopContainer");
                ZUIManager.Instance.CurActivePopup.GetComponent<PopupReceiveRewardContainer>()
                    .ForceOpenShop(2, numberGoldenContainer);
            });
        });

        if (isSelled) {
            btnBuyOffer.interactable = false;
        }
        else {
            btnBuyOffer.interactable = true;
            btnBuyOffer.onClick.AddListener(() => {
                // BuyOffer receives the offerKind captured at show time, and the completion step
                // runs only in its callback.
                ShopHandler.Instance.BuyOffer(offerKind, x => { actionPurchaseCompleteFiveStarPack(); });
            });
        }
    }

    #endregion
}
