using UnityEngine;
using MoreMountains.Tools;
using EasyMobile;
using Pathfinding;
using Facebook.Unity;
using EmbeddedAssets;

public class EasyMobileInit : Singleton<EasyMobileInit>
{
    protected override void Awake () {
        base.Awake();
        // The guard keeps a second Awake from initialising Easy Mobile again.
        if (!EasyMobile.RuntimeManager.IsInitialized ()) {
            Debug.Log("Init Easy Mobile");
            RuntimeManager.Init();
        }
        IronSource.Agent.validateIntegration();
        FB.Init();

        // Requested until an ID comes back. The ID is saved inside the callback, so it is missing
        // until that returns.
        if(!SaveLoadHandler.Exist("AdvertisingID"))
        {
            Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
            {
                if (!string.IsNullOrEmpty(advertisingId))
                    SaveLoadHandler.Save("AdvertisingID",advertisingId);
            });
        }
    }
}
