using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the controls under a CanvasGroup and fades them out after a time without touches; each
/// call shows them again and restarts the wait.
/// </summary>
public class FadeUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public float fadeOutTime = 0.5f;

    IEnumerator fadeCoroutine;

    public void WaitAndFadeOut(float waitTime)
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        canvasGroup.alpha = 1f;
        fadeCoroutine = WaitAndFadeOutRun(waitTime);
        StartCoroutine(fadeCoroutine);
    }

    IEnumerator WaitAndFadeOutRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        float elapsedTime = 0f;
        while (elapsedTime < fadeOutTime)
        {
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeOutTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        canvasGroup.alpha = 0f;
        fadeCoroutine = null;
    }
}
