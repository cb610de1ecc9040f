using System;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// The game's wrapper over the app store. A purchase is credited only when the store reports it
/// paid: a gem package gives its gems, an offer package what the offer holds, an event package its
/// bells, event energy or equipment. Then the callbacks run; an unpaid purchase gives nothing and
/// calls nothing.
/// </summary>
public class IAPController : Singleton<IAPController>
{
    public void Purchase(string productId, UnityAction<string> onSuccess)
    {
        EasyMobile.InAppPurchasing.InitiatePurchase(productId, (id, paid) =>
        {
            if (!paid)
            {
                Debug.Log("Purchase not paid: " + id);
                return;
            }
            CreditPackage(id);
            if (onSuccess != null)
            {
                onSuccess(id);
            }
        });
    }

    /// <summary>
    /// As Purchase, and on success onPos gets pos (where the shop shows the gems flying from).
    /// </summary>
    public void Purchase(string productId, UnityAction<string> onSuccess, Vector3 pos, UnityAction<Vector3> onPos)
    {
        Purchase(productId, id =>
        {
            if (onSuccess != null)
            {
                onSuccess(id);
            }
            if (onPos != null)
            {
                onPos(pos);
            }
        });
    }

    public string GetLocalizePrice(string productId)
    {
        // The store lists no price for a product it has no data for, so the text stays empty.
        ProductMetadata data = EasyMobile.InAppPurchasing.GetProductLocalizedData(productId);
        return data == null ? string.Empty : data.localizedPrice + " " + data.isoCurrencyCode;
    }

    /// <summary>
    /// Gives what the paid product holds, found by its product id in the sheets. Any paid purchase
    /// also saves KEY_IS_BUY_IAP, which stops the full-screen ads.
    /// </summary>
    private void CreditPackage(string productId)
    {
        SaveLoadHandler.Save(GameDataInfo.KEY_IS_BUY_IAP, true);
        foreach (ShopGemSheet gem in ShopGemSheet.GetDictionary().Values)
        {
            if (gem.packageName == productId || gem.packageNameSaleOff == productId)
            {
                RewardConverter.ClaimReward(GameUnit.Gem, -1, gem.gems, "iap", productId);
                return;
            }
        }
        foreach (OfferKind kind in Enum.GetValues(typeof(OfferKind)))
        {
            if (ShopOfferWrapper.GetProductID(kind) == productId)
            {
                CreditOffer(kind, productId);
                return;
            }
        }
        foreach (XmasIAPKind kind in Enum.GetValues(typeof(XmasIAPKind)))
        {
            if (XmasEventInfoWrapper.GetIAPProductID(kind) == productId)
            {
                CreditXmasEventPackage(kind);
                return;
            }
        }
        foreach (CombatEventIAPKind kind in Enum.GetValues(typeof(CombatEventIAPKind)))
        {
            if (CombatEventWrapper.GetIAPProductID(kind) == productId)
            {
                CreditCombatEventPackage(kind);
                return;
            }
        }
    }

    /// <summary>
    /// An equipment pack (starter, five-star) gives its aircraft, wingman and device, its gems and
    /// its gold; its containers are opened by the player right after. The premium status starts
    /// its subscription. A supply pack gives its gems, gold and advance techs. The event offers are sold by their own packages. The offer is then saved
    /// as bought.
    /// </summary>
    private void CreditOffer(OfferKind kind, string productId)
    {
        switch (kind)
        {
            case OfferKind.StarterPack:
            case OfferKind.FiveStarOffer_1:
            case OfferKind.FiveStarOffer_2:
            case OfferKind.FiveStarOffer_3:
            case OfferKind.FiveStarOffer_4:
                Singleton<AircraftHandler>.Instance.Buy(EquipmentOfferMechanim.GetAircraftKind(kind));
                Singleton<WingmanHandler>.Instance.Buy(EquipmentOfferMechanim.GetListWingmanKind(kind));
                Singleton<DeviceHandler>.Instance.Buy(EquipmentOfferMechanim.GetListDeviceKind(kind));
                RewardConverter.ClaimReward(GameUnit.Gem, -1, EquipmentOfferMechanim.GetGem(kind), "iap", productId);
                RewardConverter.ClaimReward(GameUnit.Money, -1, EquipmentOfferMechanim.GetGold(kind), "iap", productId);
                break;
            case OfferKind.PremiumStatus:
                SubscriptionOfferWrapper.BuySubscriptionOffer(GameDataInfo.KEY_PREMIUM_STATUS_OFFER_SUBSCRIPTION);
                break;
            // A supply pack gives its gems, gold and advance techs; its containers are opened by
            // the player right after.
            case OfferKind.SupplyPack_1:
            case OfferKind.SupplyPack_2:
            case OfferKind.SupplyPack_3:
                SupplyOffer supplyOffer = SupplyOfferMechanim.GetSupplyOffer(kind);
                RewardConverter.ClaimReward(GameUnit.Gem, -1, supplyOffer.gems, "iap", productId);
                RewardConverter.ClaimReward(GameUnit.Money, -1, supplyOffer.gold, "iap", productId);
                foreach (var advanceTech in supplyOffer.listAdvanceTech)
                {
                    RewardConverter.ClaimReward(GameUnit.Boost, (int)advanceTech.Key, advanceTech.Value, "iap", productId);
                }
                break;
        }
        Singleton<ShopHandler>.Instance.GetOfferInfo(kind).Bought();
    }

    private void CreditXmasEventPackage(XmasIAPKind kind)
    {
        switch (kind)
        {
            case XmasIAPKind.Aircraft:
                Singleton<AircraftHandler>.Instance.Buy(Singleton<XmasEventManager>.Instance.GetAircraftSellInOffer());
                break;
            case XmasIAPKind.Wingman:
                Singleton<WingmanHandler>.Instance.Buy(Singleton<XmasEventManager>.Instance.GetWingmanSellInOffer());
                break;
            case XmasIAPKind.Device:
                Singleton<DeviceHandler>.Instance.Buy(Singleton<XmasEventManager>.Instance.GetDeviceSellInOffer());
                break;
            default:
                Singleton<XmasEventManager>.Instance.PlusBell(XmasEventInfoWrapper.GetNumberOfBellToBuy(kind));
                break;
        }
    }

    private void CreditCombatEventPackage(CombatEventIAPKind kind)
    {
        switch (kind)
        {
            case CombatEventIAPKind.Aircraft:
                Singleton<AircraftHandler>.Instance.Buy(Singleton<CombatEventManager>.Instance.GetAircraftSellInOffer());
                break;
            case CombatEventIAPKind.Wingman:
                Singleton<WingmanHandler>.Instance.Buy(Singleton<CombatEventManager>.Instance.GetWingmanSellInOffer());
                break;
            case CombatEventIAPKind.Device:
                Singleton<DeviceHandler>.Instance.Buy(Singleton<CombatEventManager>.Instance.GetDeviceSellInOffer());
                break;
            default:
                Singleton<CombatEventManager>.Instance.PlusEventEnergy(CombatEventWrapper.GetNumberOfBellToBuy(kind));
                break;
        }
    }
}
