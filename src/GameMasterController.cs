/*
 * Sets encrypted save defaults and, if the user data predates the migration flag, encrypts the
 * existing save files once. It then instantiates the handler prefabs over several frames and
 * signals OnCreateHandlerSuccess once all of them exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using DG.Tweening;
using SgLib;
using MoreMountains.NiceVibrations;
using BayatGames.SaveGamePro;
using BayatGames.SaveGamePro.Security;
using BayatGames.SaveGamePro.Encryption;
using BayatGames.SaveGamePro.Security.Cryptography;
using Facebook.Unity;
using EasyMobile.Internal.AudienceNetwork;
using System.Security.Policy;
using MBS;
using BayatGames.SaveGamePro.Utilities.Hashing;
using BayatGames.SaveGamePro.Utilities;
using BayatGames.SaveGamePro.Serializers;
using EmbeddedAssets;
using ArabicSupport;

public class GameMasterController : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate, so the final call succeeds even with no subscribers.
    /// </summary>
    public System.Action OnCreateHandlerSuccess = () => { };
    private const string key_migrated = "MigratedAllFiles";
    private const string encryption_password = "<ENCRYPTION_PASSWORD>";

    [SerializeField]
    GameObject[] prefabHandlers;

    void Start()
    {

        var settings = SaveGame.DefaultSettings;
        settings.Encrypt = true;
        settings.EncryptionPassword = encryption_password;

        SaveGame.DefaultSettings = settings;

        if (SaveLoadHandler.Exist("UserInfo"))
        {
            // Existing data without the flag is encrypted once. A fresh install has nothing to
            // convert and only records the flag.
            if (!SaveLoadHandler.Exist(key_migrated))
            {
                EncryptionUtils.EncryptAll(SaveGame.DefaultSettings);
                SaveLoadHandler.Save(key_migrated, 1);
            }
        }
        else
        {
            SaveLoadHandler.Save(key_migrated, 1);
        }

        StartCoroutine(CoroutineCreateHandlers());
    }

    IEnumerator CoroutineCreateHandlers()
    {
        int length = prefabHandlers.Length;
        for (int i = 0; i < length; i++)
        {
            Instantiate(prefabHandlers[i], Vector3.zero, Quaternion.identity, transform);

            // Yields a frame after indices 0, 3, 6 and so on, so with 7 prefabs the loop pauses
            // three times before the callback.
            if (i % 3 == 0)  yield return null;
        }
        OnCreateHandlerSuccess();
    }



}
