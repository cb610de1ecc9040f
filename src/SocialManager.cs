using System;
using System.Collections.Generic;
using Facebook.Unity;
using JsonFx.Json;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// The game's social side: signing in to Facebook, sharing the game, and the studio's pages the
/// community screen opens (fan page, group, Instagram, Twitter). Each one-time action is remembered
/// in PlayerPrefs, so its reward is paid once.
/// </summary>
public class SocialManager : PersistentSingleton<SocialManager>
{
    private const string KEY_FB_ALREADY_LIKE = "FBAlreadyLike";
    private const string KEY_FB_ALREADY_JOIN_GROUP = "FBAlreadyJoinGroup";
    private const string KEY_INSTAGRAM_ALREADY_FOLLOW = "InstagramAlreadyFollow";
    private const string KEY_TWITTER_ALREADY_FOLLOW = "TwitterAlreadyFollow";
    private const string KEY_FB_ALREADY_SHARE = "FBAlreadyShare";
    private const string QUERY_FRIENDS = "/me?fields=friends";

    /// <summary>
    /// The studio's pages, set in the scene to its own accounts.
    /// </summary>
    public string urlFanpage = "https://www.facebook.com/";
    public string urlGroup = "https://www.facebook.com/groups/";
    public string urlInstagram = "https://www.instagram.com/";
    public string urlTwitter = "https://twitter.com/";

    /// <summary>
    /// The game's store page, the link a share posts.
    /// </summary>
    public string urlShare = "https://play.google.com/store/apps/details?id=" + Application.identifier;

    public event Action OnFacebookLoginSuccessed;
    public event Action OnFacebookLoginFail;
    public event Action OnFacebookShareSuccessed;

    /// <summary>
    /// Friends who play the game, as the last query after signing in counted them.
    /// </summary>
    private int numberOfFriends;

    private void Start()
    {
        if (FB.IsLoggedIn)
        {
            UpdateNumberOfFriends(null);
        }
    }

    public bool FBIsAlreadyLike()
    {
        return PlayerPrefs.GetInt(KEY_FB_ALREADY_LIKE, 0) == 1;
    }

    public void FBSetAlreadyLike()
    {
        PlayerPrefs.SetInt(KEY_FB_ALREADY_LIKE, 1);
    }

    public void FBOnClickBtnLike()
    {
        Application.OpenURL(urlFanpage);
    }

    public bool FBIsAlreadyJoinGroup()
    {
        return PlayerPrefs.GetInt(KEY_FB_ALREADY_JOIN_GROUP, 0) == 1;
    }

    public void FBSetAlreadyJoinGroup()
    {
        PlayerPrefs.SetInt(KEY_FB_ALREADY_JOIN_GROUP, 1);
    }

    public void FBOnClickBtnJoinGroup()
    {
        Application.OpenURL(urlGroup);
    }

    public bool InstagramIsAlreadyFollow()
    {
        return PlayerPrefs.GetInt(KEY_INSTAGRAM_ALREADY_FOLLOW, 0) == 1;
    }

    public void InstagramSetAlreadyFollow()
    {
        PlayerPrefs.SetInt(KEY_INSTAGRAM_ALREADY_FOLLOW, 1);
    }

    public void InstagramOnClickBtnFollow()
    {
        Application.OpenURL(urlInstagram);
    }

    public bool TwitterIsAlreadyFollow()
    {
        return PlayerPrefs.GetInt(KEY_TWITTER_ALREADY_FOLLOW, 0) == 1;
    }

    public void TwitterSetAlreadyFollow()
    {
        PlayerPrefs.SetInt(KEY_TWITTER_ALREADY_FOLLOW, 1);
    }

    public void TwitterOnClickBtnFollow()
    {
        Application.OpenURL(urlTwitter);
    }

    public bool FBIsAlreadyShare()
    {
        return PlayerPrefs.GetInt(KEY_FB_ALREADY_SHARE, 0) == 1;
    }

    public void FBSetAlreadyShare()
    {
        PlayerPrefs.SetInt(KEY_FB_ALREADY_SHARE, 1);
    }

    /// <summary>
    /// Signs in with the profile and friends permissions; once signed in, the friends are counted
    /// before OnFacebookLoginSuccessed is raised. A refused sign-in raises OnFacebookLoginFail.
    /// </summary>
    public void FBLogIn()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
        {
            if (FB.IsLoggedIn)
            {
                UpdateNumberOfFriends(OnFacebookLoginSuccessed);
            }
            else
            {
                OnFacebookLoginFail?.Invoke();
            }
        });
    }

    /// <summary>
    /// Shares the game's store page; a share that went through raises OnFacebookShareSuccessed.
    /// </summary>
    public void FBShare()
    {
        FB.ShareLink(new Uri(urlShare), callback: result =>
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                OnFacebookShareSuccessed?.Invoke();
            }
        });
    }

    public int FBGetNumberOfFriends()
    {
        return numberOfFriends;
    }

    private void UpdateNumberOfFriends(Action done)
    {
        FB.API(QUERY_FRIENDS, HttpMethod.GET, result =>
        {
            FBUser fbUser = JsonReader.Deserialize<FBUser>(result.RawResult);
            numberOfFriends = fbUser.friends.data.Count;
            done?.Invoke();
        });
    }
}
