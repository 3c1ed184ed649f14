using UnityEngine.Events;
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
public class Platform : MonoBehaviour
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

    /// <summary>
    /// True when the player is signed in. Otherwise asks whether to sign in (message, or the
    /// default text when null) and returns false; yes runs login, no runs cancel.
    /// </summary>
    public bool CheckLoadSavePrecondition(string message, UnityAction login, UnityAction cancel)
    {
        if (Social.localUser.authenticated)
        {
            return true;
        }

        if (string.IsNullOrEmpty(message))
        {
            message = GetText("platform_login_required_popup");
        }
        msgPopupUIController.instance.openYesNoPopup(message, login, cancel);
        return false;
    }

    /// <summary>
    /// Signs in from a menu, then runs afterLogin; a failure is told to the player.
    /// </summary>
    static void StartLoginAndThen(Action afterLogin)
    {
        CentralSystemMessageUIcontroller.instance.Open(TextHelper.GetText("platform_logging_in"), false);

        StartAuthAsync(delegate (bool b, string reason)
        {
            CentralSystemMessageUIcontroller.instance.close();

            if (b)
            {
                afterLogin();
            }
            else
            {
                msgPopupUIController.instance.open(GetText("platform_login_failed_popup"));
            }
        });
    }

    static string LocalSavePath
    {
        get { return Application.persistentDataPath + Path.DirectorySeparatorChar + SaveLoadManager.NORMAL_SAVENAME; }
    }

    /// <summary>
    /// Saves the game to its save file and uploads that file for the signed-in player.
    /// </summary>
    public static void CloudSave()
    {
        if (!instance.CheckLoadSavePrecondition(null, () => StartLoginAndThen(CloudSave), null))
        {
            return;
        }

        SaveLoadManager.Save(SaveLoadManager.SaveReason.SaveBeforeCloudSave);
        CloudSaveStorage.Write(Social.localUser.id, File.ReadAllBytes(LocalSavePath));

        msgPopupUIController.instance.open(GetText("platform_cloud_save_done"));
    }

    /// <summary>
    /// After the player confirms, replaces the save file with the player's cloud save and reloads
    /// the main scene, which reads the save file as it does at every start.
    /// </summary>
    public static void CloudLoad()
    {
        if (!instance.CheckLoadSavePrecondition(null, () => StartLoginAndThen(CloudLoad), null))
        {
            return;
        }

        byte[] bytes = CloudSaveStorage.Read(Social.localUser.id);
        if (bytes == null)
        {
            msgPopupUIController.instance.open(GetText("platform_cloud_load_no_data"));
            return;
        }

        msgPopupUIController.instance.openYesNoPopup(GetText("platform_cloud_load_confirm"), () =>
        {
            File.WriteAllBytes(LocalSavePath, bytes);
            Debug.LogFormat("Cloud save ({0} bytes) written to {1}", bytes.Length, LocalSavePath);
            SceneManager.LoadScene("main");
        }, null);
    }

    /// <summary>
    /// Redeems the code typed in the coupon popup: an empty, unknown or already used code is refused;
    /// otherwise the code is recorded and saved first, then its reward box is granted.
    /// </summary>
    public static IEnumerator StartRedeemCouponCoro()
    {
        string code = msgPopupUIController.instance.inputField.text.Trim();
        if (code.Length == 0)
        {
            msgPopupUIController.instance.open(GetText("platform_coupon_empty"));
            yield break;
        }

        if (ResourceManager.instance.RedeemedCouponCode == null)
        {
            ResourceManager.instance.RedeemedCouponCode = new Dictionary<ScString, ScInt>();
        }
        if (ResourceManager.instance.RedeemedCouponCode.ContainsKey(code))
        {
            msgPopupUIController.instance.open(GetText("platform_coupon_already_used"));
            yield break;
        }

        CentralSystemMessageUIcontroller.instance.Open(TextHelper.GetText("platform_please_wait"), false);
        // The server's answer arrives on a later frame.
        yield return null;
        string rewardBoxKey = CouponServer.Redeem(code);
        CentralSystemMessageUIcontroller.instance.close();

        RewardBox rewardBox;
        if (rewardBoxKey == null || !GameDataManager.Instance.gameData.rewardBoxTable.TryGetValue(rewardBoxKey, out rewardBox))
        {
            msgPopupUIController.instance.open(GetText("platform_coupon_invalid"));
            yield break;
        }

        // Recorded and saved before the reward, so a code is never granted twice.
        ResourceManager.instance.RedeemedCouponCode[code] = 1;
        SaveLoadManager.Save(SaveLoadManager.SaveReason.Coupon);
        RewardBoxRenderUIController.instance.StartRenderReward(rewardBox, null);
    }

    /// <summary>
    /// Losing focus registers the daily notifications of PlatformLocalNotificationTable (title and
    /// body are text keys); coming back clears every notification, as the player is here.
    /// </summary>
    public static void OnApplicationFocus(bool focus)
    {
        if (instance == null)
        {
            return;
        }

        if (focus)
        {
            instance.ClearAllNotifications();
            return;
        }

        var table = GameDataManager.Instance.gameData.PlatformLocalNotificationTable;
        if (table == null)
        {
            return;
        }
        foreach (PlatformLocalNotificationData data in table.Values)
        {
            if (!AlarmOn(data.hours))
            {
                continue;
            }
            // Next time of day hours:minutes, today if it is still ahead, else tomorrow.
            DateTime fireTime = DateTime.Now.Date.AddHours(data.hours).AddMinutes(data.minutes);
            if (fireTime <= DateTime.Now)
            {
                fireTime = fireTime.AddDays(1);
            }
            LocalNotifications.Schedule(GetText(data.title), GetText(data.body), fireTime, TimeSpan.FromDays(1), data.icon, data.iconSmall);
        }
    }

    /// <summary>
    /// The settings menu's alarm switches: one for the 12 and 18 o'clock alarms
    /// (alamOn_morning), one for the others (alamOn, the 6 o'clock alarm).
    /// </summary>
    static bool AlarmOn(int hours)
    {
        if (SettingMenuUIController.instance == null)
        {
            return true;
        }
        if (hours == 12 || hours == 18)
        {
            return SettingMenuUIController.instance.alamOn_morning;
        }
        return SettingMenuUIController.instance.alamOn;
    }
}
