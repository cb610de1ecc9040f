/*
 * Static helpers that report purchases, level completions and a video view to Facebook and
 * AppsFlyer. Both purchase reports take their price and currency from EasyMobile's localized
 * product data through GetLocalizedPrice and GetCurrencyCode. These fall back to 0 and "USD" when
 * the SKU has no data.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public static class LogAppsFlyerAndFacebook
{
    public static void TrackFacebookPurchase(string package_sku)
    {
        
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["mygame_packagename"] = package_sku;
        FB.LogPurchase(GetLocalizedPrice(package_sku), GetCurrencyCode(package_sku), param);
      
    }

    public static void TrackFacebookCompleteLevel(string level,string mode)
    {

        var parameters = new Dictionary<string, object>();
        parameters["fb_level"] = level;
        parameters["fb_description"] = mode;
        FB.LogAppEvent(AppEventName.AchievedLevel,null,parameters);

    }
	
	public static void LogCompleteViewVideo()
	{
		// Logs the event with a value of 1 and no parameters.
		FB.LogAppEvent("CompleteViewVideo", 1f, null);
		
	}
    public static void TrackAppflyerPurchase(string sku)
    {
       
        Dictionary<string, string> purchaseEvent = new Dictionary<string, string>();
        purchaseEvent.Add("af_revenue", GetLocalizedPrice(sku).ToString());
        purchaseEvent.Add("af_content_id", sku);
        purchaseEvent.Add("af_currency", GetCurrencyCode(sku));
        // Each call reports one unit of the SKU.
        purchaseEvent.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", purchaseEvent);
    }

    public static float GetLocalizedPrice(string sku)
    {
        // The product data is looked up twice, once for the null check and once for the price.
        if(EasyMobile.InAppPurchasing.GetProductLocalizedData(sku) != null)
        {
            decimal revenue = EasyMobile.InAppPurchasing.GetProductLocalizedData(sku).localizedPrice;
            // The price is scaled by 0.7 before reporting: a localized price of 2.00 gives 1.4,
            // and both purchase events receive this value.
            return (float)revenue * 0.7f;
        }

        return 0;
       
    }

    public static string GetCurrencyCode(string sku)
    {
        if (EasyMobile.InAppPurchasing.GetProductLocalizedData(sku) != null)
        {

            return EasyMobile.InAppPurchasing.GetProductLocalizedData(sku).isoCurrencyCode;
        }
        return "USD";
    }
}
