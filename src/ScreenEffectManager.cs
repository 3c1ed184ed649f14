using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen effects: fading the main UI, the dark back image behind popups, the blur, the
/// month-change fade and the colour coming back to a newly bought garden.
/// </summary>
public class ScreenEffectManager : MonoBehaviour
{
    public static ScreenEffectManager instance;

    /// <summary>Raised when the screen starts to come back from black after the month changed.</summary>
    public static event Action monthChangeFadeInStartEvent;

    public CanvasGroup mainUICanvasGroup;
    public CanvasGroup screenShotUICanvasGroup;
    public Image blackBackImage;
    public Behaviour blurEffect;
    public Image monthChangeFadeImage;

    static float MONTH_CHANGE_FADE_TIME = 1f;
    static float BUY_CAGE_EFFECT_TIME = 2f;

    IEnumerator mainUIFade;
    IEnumerator screenShotUIFade;
    IEnumerator blackBackFade;
    IEnumerator blurOff;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        // Both start hidden and clear, so their first fade starts from nothing.
        HideClear(blackBackImage);
        HideClear(monthChangeFadeImage);
    }

    static void HideClear(Image image)
    {
        Color color = image.color;
        color.a = 0f;
        image.color = color;
        image.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        ScheduleManager.monthChanged += OnMonthChanged;
    }

    void OnDisable()
    {
        ScheduleManager.monthChanged -= OnMonthChanged;
    }

    /// <summary>
    /// Fades the main UI to alpha over time and lets it take touches or not. With showScreenShotUI
    /// the screenshot button stays shown and usable.
    /// </summary>
    public void SetMainUICanvasGroup(float alpha, float time, bool interactable, UI_hideMode hideMode)
    {
        mainUICanvasGroup.interactable = interactable;
        RestartFade(ref mainUIFade, FadeCanvasGroup(mainUICanvasGroup, alpha, time));

        if (hideMode == UI_hideMode.hideAll)
        {
            screenShotUICanvasGroup.interactable = interactable;
            RestartFade(ref screenShotUIFade, FadeCanvasGroup(screenShotUICanvasGroup, alpha, time));
        }
        else
        {
            screenShotUICanvasGroup.interactable = true;
            RestartFade(ref screenShotUIFade, FadeCanvasGroup(screenShotUICanvasGroup, 1f, time));
        }
    }

    /// <summary>Shows the dark back image fading to alpha, or fades it out and hides it.</summary>
    public void SetBlackBackImage(bool on, float alpha, float time)
    {
        if (on)
        {
            blackBackImage.gameObject.SetActive(true);
            RestartFade(ref blackBackFade, FadeImage(blackBackImage, alpha, time, false));
        }
        else
        {
            RestartFade(ref blackBackFade, FadeImage(blackBackImage, 0f, time, true));
        }
    }

    /// <summary>Turns the blur on at once, or off once the time of the fade out has passed.</summary>
    public void SetBlurEffect(bool on, float time)
    {
        if (blurOff != null)
        {
            StopCoroutine(blurOff);
            blurOff = null;
        }
        if (on)
        {
            blurEffect.enabled = true;
        }
        else
        {
            blurOff = TurnOffBlurAfter(time);
            StartCoroutine(blurOff);
        }
    }

    /// <summary>The bought garden's desaturation goes from full to none, then the effect is switched off.</summary>
    public IEnumerator BuyCageDesatuarionEffect()
    {
        var desatuation = CameraController.instance.desatuation_Lerp;
        desatuation.enabled = true;
        float elapsedTime = 0f;
        while (elapsedTime < BUY_CAGE_EFFECT_TIME)
        {
            desatuation.Set_desatuationRatio(1f - elapsedTime / BUY_CAGE_EFFECT_TIME);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        desatuation.Set_desatuationRatio(0f);
        desatuation.enabled = false;
    }

    void OnMonthChanged(int month)
    {
        StartCoroutine(MonthChangeFade());
    }

    IEnumerator MonthChangeFade()
    {
        monthChangeFadeImage.gameObject.SetActive(true);
        yield return FadeImage(monthChangeFadeImage, 1f, MONTH_CHANGE_FADE_TIME, false);

        if (monthChangeFadeInStartEvent != null)
            monthChangeFadeInStartEvent();

        yield return FadeImage(monthChangeFadeImage, 0f, MONTH_CHANGE_FADE_TIME, true);
    }

    void RestartFade(ref IEnumerator running, IEnumerator fade)
    {
        if (running != null)
        {
            StopCoroutine(running);
        }
        running = fade;
        StartCoroutine(running);
    }

    IEnumerator FadeCanvasGroup(CanvasGroup group, float alpha, float time)
    {
        float startAlpha = group.alpha;
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            group.alpha = Mathf.Lerp(startAlpha, alpha, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        group.alpha = alpha;
    }

    IEnumerator FadeImage(Image image, float alpha, float time, bool hideAtEnd)
    {
        Color color = image.color;
        float startAlpha = color.a;
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            color.a = Mathf.Lerp(startAlpha, alpha, elapsedTime / time);
            image.color = color;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        color.a = alpha;
        image.color = color;
        if (hideAtEnd)
        {
            image.gameObject.SetActive(false);
        }
    }

    IEnumerator TurnOffBlurAfter(float time)
    {
        yield return new WaitForSeconds(time);
        blurEffect.enabled = false;
        blurOff = null;
    }
}
