/*
 * Stores whether the player has chosen to use their Facebook picture as the avatar, as a 0/1 int
 * in PlayerPrefs. On enable, while logged into Facebook, it requests the user's profile and
 * downloads the picture into texture2DAvatarFB. syncAvatarFB is set only after a download
 * succeeds, so each later enable sends the request again until one does.
 */
using System.Collections;
using UnityEngine;

public class AvatarFBManager : MonoBehaviour
{
    public const string key_entity_select_avatar_fb = "Entity_Select_Avatar_FB";
    public Texture2D texture2DAvatarFB;

    bool syncAvatarFB;
    string url;

    public bool IsUsedAvatarFB()
    {
        // A missing key reads as 0, so a player who never chose reads as not using the Facebook
        // avatar; any stored value other than 0 counts as chosen.
        if (PlayerPrefs.GetInt(key_entity_select_avatar_fb, 0).Equals(0))
        {
            return false;
        }
        return true;
    }

    public void ApplyUsedAvatarFB()
    {
        PlayerPrefs.SetInt(key_entity_select_avatar_fb, 1);
    }

    public void UnApplyUsedAvatarFB()
    {
        PlayerPrefs.SetInt(key_entity_select_avatar_fb, 0);
    }

    private void OnEnable()
    {
        if (!syncAvatarFB)
        {
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                string query = "/me?fields=id,name,picture,friends";

                Facebook.Unity.FB.API(query, Facebook.Unity.HttpMethod.GET, result =>
                {
                    FBUser fbUser = JsonFx.Json.JsonReader.Deserialize<FBUser>(result.RawResult);
                    StartCoroutine(SyncAvatarLoginFB(fbUser));
                });
            }
        }
    }

    IEnumerator SyncAvatarLoginFB(FBUser fbUser)
    {
        // A small placeholder texture that LoadImageIntoTexture fills with the downloaded image.
        texture2DAvatarFB = new Texture2D(4, 4, TextureFormat.DXT1, false);

        //Start download 
        url = fbUser.picture.data.url;
        using (WWW www = new WWW(url))
        {
            yield return www;
            // A failed download leaves the sync undone, so the next enable asks again.
            if (!string.IsNullOrEmpty(www.error))
                yield break;

            //assign texture
            www.LoadImageIntoTexture(texture2DAvatarFB);
        }

        syncAvatarFB = true;
    }

}
