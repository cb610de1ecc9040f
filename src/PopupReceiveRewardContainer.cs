using System.Collections.Generic;
using MoreMountains.Tools;

/// <summary>
/// The popup "Popup_UIPanelOpenShopContainer", where the player opens the containers (chests) won
/// or bought, one per tap. The container index is the shop's combo index (the ChestKind value),
/// and opening one rolls and pays its contents as buying that combo in the shop does
/// (ShopHandler.BuyCombo). When every queued container is open, the next tap closes the popup.
/// </summary>
public class PopupReceiveRewardContainer : Popup
{
    private class StoreContainer
    {
        public int indexContainer;
        public int count;
    }

    private readonly List<StoreContainer> storeContainers = new List<StoreContainer>();

    /// <summary>
    /// What the last opened container gave, for the popup to show.
    /// </summary>
    public List<ItemRewardData> rewardsOpened = new List<ItemRewardData>();

    /// <summary>
    /// Starts a new queue with count containers of indexContainer, dropping any left from before.
    /// </summary>
    public void ForceOpenShop(int indexContainer, int count)
    {
        storeContainers.Clear();
        rewardsOpened.Clear();
        AddStoreNextIndexContainer(indexContainer, count);
    }

    /// <summary>
    /// Queues count more containers of indexContainer, opened after those already queued.
    /// </summary>
    public void AddStoreNextIndexContainer(int indexContainer, int count)
    {
        storeContainers.Add(new StoreContainer { indexContainer = indexContainer, count = count });
    }

    /// <summary>
    /// The tap on the popup: opens the next queued container and pays what it holds; with none
    /// left, closes the popup.
    /// </summary>
    public void OpenNextContainer()
    {
        storeContainers.RemoveAll(x => x.count <= 0);
        if (storeContainers.Count == 0)
        {
            ZUIManager.Instance.ClosePopup(this);
            return;
        }
        var current = storeContainers[0];
        current.count--;
        Singleton<ShopHandler>.Instance.GetListComboInShop();
        rewardsOpened = Singleton<ShopHandler>.Instance.BuyCombo(current.indexContainer);
    }
}
