/*
 * Runs the splash screen: it keeps the screen awake, shows a loading tip and the logo for the
 * current language, then tries a platform login unless the last one failed. Whichever way login
 * ends, it loads the "main" scene in the background, showing progress until loading reaches 0.9,
 * then lets the scene activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;

public class Splash : MonoBehaviour
{
    public Text loginStateText;
    public Text loadingPercentText;
    public Image loadingBarImage;
    public Text loadingTip;
    public Transform logoTitleParent;

	private void Start()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        var rand = UnityEngine.Random.Range(0.0f, 1.0f);

        // About half the time the save tip is shown in yellow; otherwise a random tip keeps its
        // default color.
        if (rand < 0.5f)
        {
            loadingTip.text = TextHelper.GetText("loadingTips_save");
            loadingTip.color = new Color(1f, 1f, 0f);
        }
        else
        {
            loadingTip.text = TextHelper.GetRandomText("loadingTips");
        }

        SelectLogoTitle();

        StartLoginAsync();
	}

    public void SelectLogoTitle()
    {
        for (int i = 0; i < logoTitleParent.childCount; i++)
            logoTitleParent.GetChild(i).gameObject.SetActive(false);

        // Children are matched by the language enum's name, such as "English"; with no match the
        // English child is used, so it must exist.
        Transform trans = logoTitleParent.Find(TextHelper.currentLanguage.ToString());

        if (trans != null)
        {
            trans.gameObject.SetActive(true);
        }
        else
        {
            trans = logoTitleParent.transform.Find(SystemLanguage.English.ToString());
            trans.gameObject.SetActive(true);
        }
    }

    public void StartLoginAsync()
    {
        loginStateText.text = Platform.GetText("platform_splash_google_login_started");

        if (!Platform.instance.LoginFailedLastTime())
        {
            Action<bool, string> processAuthentication = (bool success, string reason) =>
            {
                Debug.LogFormat("Social.localUser.Authenticate result={0}, reason={1}", success, reason);
                if (success)
                {
                    loginStateText.text = Platform.GetText("platform_splash_google_login_success");
                }
                else
                {
                    loginStateText.text = Platform.GetText("platform_splash_google_login_fail");
                }

                // Loading starts only once the auth callback runs, whether or not login succeeded.
                StartCoroutine(StartLoadingMainSceneCoro());
            };
            Platform.StartAuthAsync(processAuthentication);
        }
        else
        {
            Debug.Log("Login skipped since LoginFailedLastTime (GOOGLE_LOGIN_FAILED_FLAG_PREF_KEY, ...) is not zero.");
            loginStateText.text = Platform.GetText("platform_splash_google_login_skip");

            StartCoroutine(StartLoadingMainSceneCoro());
        }
    }

    IEnumerator StartLoadingMainSceneCoro()
    {
        AsyncOperation loadingAsync = SceneManager.LoadSceneAsync("main");
        loadingAsync.allowSceneActivation = false; // Prevent a scene switch when the loading is fully finished.

        // With activation held off, progress stops at 0.9, so this loop ends there; progress 0.45
        // shows "45%" and half-fills the bar.
        while (loadingAsync.progress < 0.9f)
        {
            float loadingPercent = loadingAsync.progress * 100.0f;
            loadingPercentText.text = string.Format("{0:n0}%", loadingPercent);

            loadingBarImage.fillAmount = loadingAsync.progress;

            yield return null;
        }

        // The display jumps to full because progress never reports the last tenth before
        // activation.
        loadingPercentText.text = "100%";
        loadingBarImage.fillAmount = 1.0f;

        loadingAsync.allowSceneActivation = true;

        while (!loadingAsync.isDone)
        {
            yield return loadingAsync;
        }
    }
}
