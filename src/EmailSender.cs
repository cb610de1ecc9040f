/*
 * Opens the device mail client with a mailto URL. The body ends with diagnostic lines: the saved
 * advertising ID, device model, OS, resolution and app version.
 */
using System;
using UnityEngine;
using System.Net.Mail;

public class EmailSender
{
    private static string myEmailAddress = "support@game-studio.example";
    public static void SendEmail(string defaultSubject, string defaultContent)
    {
        string encodedSubject = MyEscapeURL(defaultSubject);
        string encodedContent = MyEscapeURL(
            defaultContent + "\n\n\n\n----------------------------\n\nPlease Do Not Modify This\n\n" + "GUID: " + GetGUID() + "\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\nScreen: " + Screen.currentResolution + "\n\nVersion: " + Application.version
            );

        Application.OpenURL("mailto:" + myEmailAddress + "?subject=" + encodedSubject + "&body=" + encodedContent);
    }

    private static string GetGUID()
    {
        return SaveLoadHandler.Load<string>("AdvertisingID");
    }

    static string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as plus signs, which mail clients show literally. A real plus is
        // already encoded as %2B, so only spaces become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

}
