/*
 * Shows a selection circle that hides itself after a countdown, fading out over closeSmoothTime.
 * Open(float) also raises the static SelectedEvent, so every other enabled circle closes and only
 * one stays visible. Open() skips that event and waits about 100 seconds. Close, and the closing
 * of the item select drop UI, hide the circle at once.
 */
using UnityEngine;
using System.Collections;

public class SelectedCircleUI : MonoBehaviour {
    public GameObject selectedCircleUI;
    public SpriteRenderer circleImage;
    public float closeSmoothTime = 0.5f;
    /// <summary>
    /// A negative value means no countdown is running. CheckFadeInTime starts the fade-out once the
    /// value drops below zero.
    /// </summary>
    float waitTime = -1;

    public static event System.Action<SelectedCircleUI> SelectedEvent;

    void Awake () {
        selectedCircleUI.SetActive(false);
    }

    void OnEnable() {
        SelectedEvent += OnSelectedEvent;
        ItemSelectDropUIController.itemSelectDropUIClosed += EndWait;
    }

    void OnDisable() {
        SelectedEvent -= OnSelectedEvent;
        ItemSelectDropUIController.itemSelectDropUIClosed -= EndWait;
    }

    public void EndWait() {
        Close();
    }

    public void Open(float fadeOutTime) {
        selectedCircleUI.SetActive(true);
        waitTime = fadeOutTime;
        circleImage.color = new Color(1, 1, 1, 1);

        StopAllCoroutines();
        StartCoroutine("CheckFadeInTime");

        // 모든 도우미 UI들을 끈다.
        if (SelectedEvent != null) {
            SelectedEvent(this);
        }
    }

    public void Open() {
        selectedCircleUI.SetActive(true);
        waitTime = 100;
        circleImage.color = new Color(1, 1, 1, 1);

        StopAllCoroutines();
        StartCoroutine("CheckFadeInTime");
    }

    public void OnSelectedEvent(SelectedCircleUI circleUI) {
        if (this != circleUI) {
            Close();
        }
    }

    public void Close() {
        waitTime = -1f;
        circleImage.color = new Color(1, 1, 1, 1);

        StopAllCoroutines();
        selectedCircleUI.SetActive(false);
    }

    /// <summary>
    /// Subtracts 0.1 every 0.1 seconds, so Open(1.0) fades after about eleven ticks.
    /// StopAllCoroutines here ends this loop before the fade starts, so the fade runs only once.
    /// </summary>
    IEnumerator CheckFadeInTime() {
        while (true) {
            if (waitTime < 0.0f) {
                StopAllCoroutines();
                CloseUISmooth();
            }else {
                waitTime -= 0.1f;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Unlike Open, this starts no countdown, so after fading in the circle stays until Close is
    /// called or another circle's selection closes it.
    /// </summary>
    public void FadeIn() {
        selectedCircleUI.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(SmoothAlpha(closeSmoothTime, true));   
    }

    IEnumerator SmoothAlpha(float finishTime, bool openPhase) {
        Color colorvalue = new Color(1, 1, 1, 1);
        float elapsedTime = 0;

        while (elapsedTime < finishTime) {
            elapsedTime += Time.deltaTime;

            if (openPhase) {
                colorvalue.a = elapsedTime / finishTime;
                circleImage.color = colorvalue;
            }else {
                colorvalue.a = 1 - elapsedTime / finishTime;
                circleImage.color = colorvalue;
            }
            yield return null;
        }
        // Only a fade-out hides the object. Alpha is then reset to opaque so the next Open starts
        // fully visible.
        if (!openPhase) {
            selectedCircleUI.SetActive(false);
        }
        circleImage.color = new Color(1, 1, 1, 1);
    }

    void CloseUISmooth() {
        StartCoroutine(SmoothAlpha(closeSmoothTime, false));
    }
}
