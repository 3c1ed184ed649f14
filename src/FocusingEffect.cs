/*
 * While this object is enabled, the screen goes into a focus mode: the main UI canvas group fades
 * to 0, and blur and a black backdrop at 0.3 fade in over 0.4 s. Disabling the object reverses all
 * three in 0.1 s.
 */
using UnityEngine;

public class FocusingEffect : MonoBehaviour {

    private static float FADE_IN_TIME = 0.4f;
    private static float FADE_OUT_TIME = 0.1f;

    void OnEnable()
    {
        ScreenEffectManager.instance.SetMainUICanvasGroup(0.0f, FADE_IN_TIME,false,UI_hideMode.hideAll);
        ScreenEffectManager.instance.SetBlurEffect(true, FADE_IN_TIME);
        ScreenEffectManager.instance.SetBlackBackImage(true, 0.3f, FADE_IN_TIME);
    }

    void OnDisable()
    {
        ScreenEffectManager.instance.SetMainUICanvasGroup(1.0f, FADE_OUT_TIME, true, UI_hideMode.hideAll);
        ScreenEffectManager.instance.SetBlurEffect(false, FADE_OUT_TIME);
        ScreenEffectManager.instance.SetBlackBackImage(false, 0, FADE_OUT_TIME);
    }

}
