using System;

/// <summary>
/// Subscription offers, such as the premium status. A subscription is kept under its own key
/// (GameDataInfo.KEY_PREMIUM_STATUS_OFFER_SUBSCRIPTION for the premium status) as the trusted date
/// it was bought; its days are counted from that midnight.
/// </summary>
public class SubscriptionOfferWrapper
{
    /// <summary>
    /// Starts the subscription saved under key today. Buying it again starts it again.
    /// </summary>
    public static void BuySubscriptionOffer(string key)
    {
        SaveLoadHandler.Save(key, DateTime1945.Now.Date);
    }
}
