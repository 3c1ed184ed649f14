/*
 * Shows a centered banner for the current month. It fills a season sticker, the month number and
 * the localized month name with a two-digit year from ScheduleManager, then fades the canvas group
 * in, holds, fades out and hides the panel. The first controller to wake becomes the static
 * instance. SeasonFadeInOut runs the phases in order, and each SmoothAlpha finishes before the
 * next starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CenterTextUIcontroller : MonoBehaviour
{
    public static CenterTextUIcontroller instance;

    public GameObject centerTextUI;
    public CanvasGroup centerTextUICanvasGroup;
    public Text seasonText;
    public Image monthImage;
    public Text monthText;

    public ScriptableObjectSpriteList seasonSticker;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    public void OpenSeasonText()
    {
        centerTextUI.SetActive(true);
        // currentMonthIndex is zero-based, so index 2 gives month 3 and the keys seasonSticker_
        // plus that month's season, and month_3.
        monthImage.sprite = seasonSticker.get("seasonSticker_" + ScheduleManager.GetSeasonType(ScheduleManager.instance.currentMonthIndex + 1).ToString());
        monthText.text = (ScheduleManager.instance.currentMonthIndex + 1).ToString();
        seasonText.text = TextHelper.GetText("month_" + (ScheduleManager.instance.currentMonthIndex + 1).ToString()) + "," + TimeHelper.ToTwoDigitNumber(ScheduleManager.instance.currentYear);
        // Fade-in, hold and fade-out each take one second; false hides the panel afterwards.
        IEnumerator SeasonFadeInOutRun = SeasonFadeInOut(1f, 1f, 1f, false);
        StartCoroutine(SeasonFadeInOutRun);
    }

    public void Close()
    {
        centerTextUI.SetActive(false);
    }

    IEnumerator SeasonFadeInOut(float fadein, float fadeout, float wait, bool enableWindowAfterFade)
    {
        IEnumerator fadeinCoroutine = SmoothAlpha(fadein, true);
        yield return StartCoroutine(fadeinCoroutine);
        yield return new WaitForSeconds(wait);

        IEnumerator fadeoutCoroutine = SmoothAlpha(fadeout, false);
        yield return StartCoroutine(fadeoutCoroutine);

        centerTextUI.SetActive(enableWindowAfterFade);
    }

        //Fade In &Out 할때 쓰는 함수
    IEnumerator SmoothAlpha(float finishTime, bool openPhase)
    {
        float elapsedTime = 0.0f;

        while (elapsedTime <= finishTime)
        {
            // The last frame can push elapsedTime past finishTime, so the alpha written then goes
            // slightly beyond 1 or below 0.
            elapsedTime += Time.deltaTime;
            if (openPhase)
            {
                centerTextUICanvasGroup.alpha = elapsedTime / finishTime;
            }
            else
            {
                centerTextUICanvasGroup.alpha = 1.0f - (elapsedTime / finishTime);
            }
            yield return null;
        }
    }
}
