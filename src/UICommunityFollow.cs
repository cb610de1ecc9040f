/*
 * Shows a community popup that gives one-time gold for liking the fanpage, joining the group,
 * following Instagram and Twitter, and sharing on Facebook (rewards[0] to rewards[4]), plus gems
 * for Facebook friend-count milestones (rewards[5] to rewards[8]). Start fills the reward labels,
 * wires the four follow buttons once and subscribes to SocialManager's login and share events,
 * which OnDestroy removes. Each enable checks the Facebook login at the end of the frame and
 * rewires the share and claim buttons through either the logged-in or the logged-out path. The
 * logged-in path also queries the profile for the notice text and downloads the avatar once per
 * instance. Claimed flags live in PlayerPrefs, so they outlast the popup.
 */
using System.Collections;
using Facebook.Unity;
using I2.Loc;
using JsonFx.Json;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICommunityFollow : Popup
{
    [Header("Notify Login")]
    public TextMeshProUGUI txtNotify;
    public RawImage avatar;

    [Header("UI Follow")]
    public int[] rewards;
    public TextMeshProUGUI[] txtRewards;
    public Button btnLikeFanpage;
    public Button btnJoinOurGroup;
    public Button btnFollowInstagram;
    public Button btnFollowTwitter;
    public TextMeshProUGUI txtShareFB;
    public Button btnShareFB;
    /// <summary>
    /// Claim handling and label refresh address indexes 0 to 3, so txtClaimFriends needs at least
    /// four entries.
    /// </summary>
    public TextMeshProUGUI[] txtClaimFriends;
    public Button[] btnClaimFriends;

    const string TXT_LOGIN_FAIL = "Login";
    const string TXT_LOGIN_CLAIM = "Claim";
    const string TXT_SHARE = "Share";
    const string TXT_DONE = "Done";
    /// <summary>
    /// Formatted with the claim index, e.g. index 2 gives "2ClaimFriendFB".
    /// </summary>
    const string FormatStringClaimFriendFB = "{0}ClaimFriendFB";
    public const string QUERY_FB = "/me?fields=id,name,picture,friends";

    string url = string.Empty;
    /// <summary>
    /// True when the popup was enabled while logged out; if a login then succeeds, the avatar sync
    /// also passes the user to AccountManager.
    /// </summary>
    bool isNotLoginFacebook = false;
    bool syncAvatarFB = false;

    private void Start() 
    {
        string goldRewardFormat = "{0} <sprite=2>";
        for (int i = 0; i < 5; i++)
        {
            // TextMeshPro substitutes the number into {0}, e.g. a reward of 50 shows as "50
            // <sprite=2>".
            txtRewards[i].SetText(goldRewardFormat, rewards[i]);
        }
        string gemRewardFormat = "{0} <sprite=3>";
        for (int i = 5; i < rewards.Length; i++)
        {
            txtRewards[i].SetText(gemRewardFormat, rewards[i]);
        }

        btnLikeFanpage.onClick.AddListener(() =>
        {
            // Each follow button grants its reward only the first time: the flag is stored before
            // the gold is added, and the social link opens on every click. The three buttons below
            // repeat this with rewards[1], rewards[2] and rewards[3].
            if (!SocialManager.Instance.FBIsAlreadyLike())
            {
                SocialManager.Instance.FBSetAlreadyLike();

                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[0]);
                LogResourceManager.LogResource("source", "community_mission", "like_fanpage", "gold", rewards[0]);

                // Appends to the shared server log and then pushes it.
                PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold +" + rewards[0] + " community";
                PersistentSingleton<GameStatistic>.Instance.UpdateToServer();

                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.FBOnClickBtnLike();
        });
        btnJoinOurGroup.onClick.AddListener(() =>
        {
            if (!SocialManager.Instance.FBIsAlreadyJoinGroup())
            {
                SocialManager.Instance.FBSetAlreadyJoinGroup();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[1]);
                LogResourceManager.LogResource("source", "community_mission", "join_group", "gold", rewards[1]);

                PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold +" + rewards[1] + " community";
                PersistentSingleton<GameStatistic>.Instance.UpdateToServer();

                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.FBOnClickBtnJoinGroup();
        });       
        btnFollowInstagram.onClick.AddListener(() =>
        {
            if (!SocialManager.Instance.InstagramIsAlreadyFollow())
            {
                SocialManager.Instance.InstagramSetAlreadyFollow();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[2]);
                LogResourceManager.LogResource("source", "community_mission", "follow_instagram", "gold", rewards[2]);

                PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold +" + rewards[2] + " community";
                PersistentSingleton<GameStatistic>.Instance.UpdateToServer();

                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.InstagramOnClickBtnFollow();
        });
        btnFollowTwitter.onClick.AddListener(() =>
        {
            if (!SocialManager.Instance.TwitterIsAlreadyFollow())
            {
                SocialManager.Instance.TwitterSetAlreadyFollow();
                Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[3]);
                LogResourceManager.LogResource("source", "community_mission", "follow_twitter", "gold", rewards[3]);

                PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold +" + rewards[3] + " community";
                PersistentSingleton<GameStatistic>.Instance.UpdateToServer();

                Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
            }
            SocialManager.Instance.TwitterOnClickBtnFollow();
        });

        // These subscriptions last from Start to OnDestroy, so a login or share result that
        // arrives while the popup is disabled still runs these handlers.
        SocialManager.Instance.OnFacebookLoginSuccessed += OnFBLoginSucess;
        SocialManager.Instance.OnFacebookLoginFail += OnFBLoginFail;

        SocialManager.Instance.OnFacebookShareSuccessed += OnFBShareSucess;
    }

    private void OnDestroy()
    {
        SocialManager.Instance.OnFacebookLoginSuccessed -= OnFBLoginSucess;
        SocialManager.Instance.OnFacebookLoginFail -= OnFBLoginFail;

        SocialManager.Instance.OnFacebookShareSuccessed -= OnFBShareSucess;
    }

    private void OnEnable()
    {
        // Every enable starts this again, so the buttons and notice are rebuilt each time the
        // popup opens.
        StartCoroutine(TimerUpdateFriend());
    }

    IEnumerator TimerUpdateFriend()
    {
        yield return new WaitForEndOfFrame();
        if (FB.IsLoggedIn)
        {
            // Cleared here so an avatar sync started from this path does not call
            // AccountManager.OnFbLogin.
            isNotLoginFacebook = false;
            OnFBLoginSucess();
        }
        else
        {
            isNotLoginFacebook = true;
            OnFBLoginFail();
        }
    }

    private void OnFBLoginSucess()
    {
        // Both the login paths clear the old listeners first; without this, each enable or login
        // event would add one more handler and a click would share or claim several times.
        RemoveBtnClaim();
        txtShareFB.SetText(LocalizationManager.GetTranslation("key_share"));
        btnShareFB.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBShare();
        });

        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            // Copied into a local so each closure keeps its own index; the loop variable itself
            // would be shared by all the closures.
            int index = i;
            btnClaimFriends[index].onClick.AddListener(() =>
            {
                OnClickClaimFriend(index);
            });
        }
        GetStateTextBtnClaimFriendFB();

        FB.API(QUERY_FB, Facebook.Unity.HttpMethod.GET, result =>
        {
            FBUser fbUser = JsonFx.Json.JsonReader.Deserialize<FBUser>(result.RawResult);
            // The count drives which notice is shown: with 3 friends, "%{number}" becomes "3";
            // with 0, the share invitation text is used instead.
            int fbFriendHaveGameCount = fbUser.friends.data.Count;
            if (fbFriendHaveGameCount > 0)
            {
                string notifyText = LocalizationManager.GetTranslation("community_info_friend_count").Replace("%{user_name}", fbUser.name).Replace("%{number}", fbFriendHaveGameCount.ToString());
                txtNotify.SetText(notifyText);
            }
            else
            {
                string notifyText = LocalizationManager.GetTranslation("community_info_friend_share").Replace("%{user_name}", fbUser.name);
                txtNotify.SetText(notifyText);
            }
            // The avatar downloads only once per popup instance; the image object is shown at
            // once, before any download finishes.
            if (!syncAvatarFB)
            {
                StartCoroutine(SyncAvatarLoginFB(fbUser));
            }
            avatar.gameObject.SetActive(true);
        });

    }

    IEnumerator SyncAvatarLoginFB(FBUser fbUser)
    {
        Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);

        //Start download 
        url = fbUser.picture.data.url;
        using (WWW www = new WWW(url))
        {
            yield return www;

            //assign texture
            www.LoadImageIntoTexture(tex);
            avatar.texture = tex;
        }

        // Set after the texture is assigned, so later logged-in enables skip the download.
        syncAvatarFB = true;

        //Sync Avatar fb user when login on board
        if (isNotLoginFacebook)
        {
            AccountManager.Instance.OnFbLogin(fbUser);
        }
    }

    private void OnFBLoginFail()
    {
        RemoveBtnClaim();
        txtShareFB.SetText(LocalizationManager.GetTranslation("key_login"));
        btnShareFB.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBLogIn();
        });

        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            // While logged out every claim button reads as a login prompt and starts a Facebook
            // login instead of claiming.
            txtClaimFriends[i].SetText(LocalizationManager.GetTranslation("key_login"));
            btnClaimFriends[i].onClick.AddListener(() =>
            {
                SocialManager.Instance.FBLogIn();
            });
        }

        string notifyText = LocalizationManager.GetTranslation("community_info_status_notLoginFB");
        txtNotify.SetText(notifyText);
        avatar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears only the share and claim buttons; the follow buttons keep the listeners added once in
    /// Start.
    /// </summary>
    void RemoveBtnClaim()
    {
        btnShareFB.onClick.RemoveAllListeners();
        for (int i = 0; i < btnClaimFriends.Length; i++)
        {
            btnClaimFriends[i].onClick.RemoveAllListeners();
        }
    }

    void OnClickClaimFriend(int indexBtnClaim)
    {
        string strKeyIndexClaim = string.Format(FormatStringClaimFriendFB, indexBtnClaim);
        // A missing key reads as 0, i.e. not yet claimed.
        int isClaimed = PlayerPrefs.GetInt(strKeyIndexClaim, 0);
        int countFriend = SocialManager.Instance.FBGetNumberOfFriends();
        // Indexes 0 to 3 need 1, 5, 10 and 20 friends and pay rewards[5] to rewards[8] in gems.
        // For example, with 7 friends, index 1 sets its flag and pays rewards[6], while index 2
        // does nothing until the count reaches 10; any other index only refreshes the labels.
        switch (indexBtnClaim)
        {
            case 0:
                //require number friend: 1
                if (isClaimed == 0 && countFriend >= 1)
                {
                    PlayerPrefs.SetInt(strKeyIndexClaim, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[5]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, transform.position);
                    LogResourceManager.LogResource("source", "community_mission", "invite_friends_" + 1, "gem", rewards[5]);

                    PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + rewards[5] + " community";
                    PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
                }
                break;
            case 1:
                //require number friend: 5
                if (isClaimed == 0 && countFriend >= 5)
                {
                    PlayerPrefs.SetInt(strKeyIndexClaim, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[6]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, transform.position);
                    LogResourceManager.LogResource("source", "community_mission", "invite_friends_" + 5, "gem", rewards[6]);

                    PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + rewards[6] + " community";
                    PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
                }
                break;
            case 2:
                //require number friend: 10
                if (isClaimed == 0 && countFriend >= 10)
                {
                    PlayerPrefs.SetInt(strKeyIndexClaim, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[7]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, transform.position);
                    LogResourceManager.LogResource("source", "community_mission", "invite_friends_" + 10, "gem", rewards[7]);

                    PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + rewards[7] + " community";
                    PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
                }
                break;
            case 3:
                //require number friend: 20
                if (isClaimed == 0 && countFriend >= 20)
                {
                    PlayerPrefs.SetInt(strKeyIndexClaim, 1);
                    Singleton<GameUnitWrapper>.Instance.AddGem(rewards[8]);
                    Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGem, transform.position);
                    LogResourceManager.LogResource("source", "community_mission", "invite_friends_" + 20, "gem", rewards[8]);

                    PersistentSingleton<GameStatistic>.Instance.logForServer += "Gem +" + rewards[8] + " community";
                    PersistentSingleton<GameStatistic>.Instance.UpdateToServer();
                }
                break;
        }
        // Refreshes all four labels so a newly claimed milestone shows as done.
        GetStateTextBtnClaimFriendFB();
    }

    void GetStateTextBtnClaimFriendFB()
    {
        int i = 0;
        for (i = 0; i < 4; i++)
        {
            string strKeyIndexClaim = string.Format(FormatStringClaimFriendFB, i);
            int isClaimed = PlayerPrefs.GetInt(strKeyIndexClaim, 0);

            // While logged out a label shows the claim text even if the flag is set; a label shows
            // done only when logged in and claimed.
            if (!FB.IsLoggedIn)
            {
                txtClaimFriends[i].SetText(LocalizationManager.GetTranslation("key_claim"));
                continue;
            }
            if (isClaimed == 0)
            {
                txtClaimFriends[i].SetText(LocalizationManager.GetTranslation("key_claim"));
                continue;
            }
            txtClaimFriends[i].SetText(LocalizationManager.GetTranslation("key_done"));
        }
    }

    void OnFBShareSucess()
    {
        // Paid once: the share flag is stored before the gold, so later shares trigger the event
        // without paying again.
        if (!SocialManager.Instance.FBIsAlreadyShare())
        {
            SocialManager.Instance.FBSetAlreadyShare();
            Singleton<GameUnitWrapper>.Instance.AddMoney(rewards[4]);
            LogResourceManager.LogResource("source", "community_mission", "share_fb", "gold", rewards[4]);

            PersistentSingleton<GameStatistic>.Instance.logForServer += "Gold +" + rewards[4] + " community";
            PersistentSingleton<GameStatistic>.Instance.UpdateToServer();

            Singleton<AnimationSpawnItemUI>.Instance.PoolItem(AnimationSpawnItemUI.TypeItem.ItemGold, transform.position);
        }
    }

    public void ClosePopup()
    {
        // Closes by going back through ZUIManager instead of deactivating the popup directly.
        ZUIManager.Instance.Back();
    }
}
