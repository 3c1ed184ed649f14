using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PlatformServices;

/// <summary>
/// The game's platform layer: sign-in, cloud save, mail reports, store review, coupons and local
/// notifications. One instance lives from the splash scene on and survives scene loads.
/// </summary>
public partial class Platform : MonoBehaviour
{
    public static Platform instance;

    // Set when the last sign-in failed; the splash then skips the automatic sign-in. Any later
    // successful sign-in clears it.
    public static string GOOGLE_LOGIN_FAILED_FLAG_PREF_KEY = "googleLoginFailedFlag";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static string GetText(string key)
    {
        return TextHelper.GetText(key);
    }

    /// <summary>
    /// Signs in, records the result in the failed flag, then hands it on to processAuthentication.
    /// </summary>
    public static void StartAuthAsync(Action<bool, string> processAuthentication)
    {
        Social.localUser.Authenticate((bool success, string reason) =>
        {
            if (success)
            {
                PlayerPrefs.DeleteKey(GOOGLE_LOGIN_FAILED_FLAG_PREF_KEY);
            }
            else
            {
                PlayerPrefs.SetInt(GOOGLE_LOGIN_FAILED_FLAG_PREF_KEY, 1);
            }
            PlayerPrefs.Save();

            if (processAuthentication != null)
            {
                processAuthentication(success, reason);
            }
        });
    }

    public bool LoginFailedLastTime()
    {
        return PlayerPrefs.GetInt(GOOGLE_LOGIN_FAILED_FLAG_PREF_KEY, 0) != 0;
    }

    /// <summary>
    /// Mails a report. mail is the address, title the title of the mail-app chooser, bytes an
    /// optional attachment (the save data).
    /// </summary>
    public void Report(string title, string mail, string subject, string body, byte[] bytes)
    {
        MailService.Send(title, mail, subject, body, bytes);
    }

    public void RequestUserReview()
    {
        StoreReview.RequestReview();
    }

    public void RegisterSingleNotification(string title, string body, int afterMs)
    {
        LocalNotifications.Schedule(title, body, DateTime.Now.AddMilliseconds(afterMs), TimeSpan.Zero, null, null);
    }

    public void ClearAllNotifications()
    {
        LocalNotifications.CancelAll();
    }
}
