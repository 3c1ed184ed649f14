/*
 * Tracks key input each frame to fade the main UI out after a stretch with no key presses and
 * bring it back on the next press. Escape, which is also the Android back button, goes to the
 * topmost active layer or asks to quit. The static touch mode is changed through setMode, which
 * raises touchModeEvent for listeners.
 */
using UnityEngine;
using System;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    public Camera mainCamera;
    public static TouchMode touchMode;

    private static float MAIN_UI_FADEOUT_TIME = 30f;

    /// <summary>
    /// Seconds since the last key press; reset here on any key and from outside through
    /// ResetElaspedTimefromkeyInput.
    /// </summary>
    private float elaspedTimefromkeyInput = 0f;
    private static float FADE_OUT_TIME = 2f;
    private static float FADE_IN_TIME = 0f;

    private bool mainUI_FadeOut = false;

    public static event Action<TouchMode> touchModeEvent;
    // Use this for initialization
    void Awake()
    {
        // Keeps the first instance; a later duplicate destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ResetElaspedTimefromkeyInput()
    {
        elaspedTimefromkeyInput = 0f;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            elaspedTimefromkeyInput = 0f;
            if (mainUI_FadeOut)
            {
                ScreenEffectManager.instance.SetMainUICanvasGroup(1f, FADE_IN_TIME, true, UI_hideMode.showScreenShotUI);
                mainUI_FadeOut = false;
            }
        }
        else
        {
            elaspedTimefromkeyInput += Time.deltaTime;
            // After more than 30 seconds idle the UI fades out over 2 seconds, but not while a
            // popup is open or during dance time. When blocked, the timer keeps growing and the
            // test repeats every frame until the fade is allowed.
            if (elaspedTimefromkeyInput > MAIN_UI_FADEOUT_TIME && !mainUI_FadeOut)
            {
                if (PopupManager.instance.GetPopupCount() == 0 && DanceTimeManager.instance.GetCurrentDanceState() != DanceTimeManager.danceState.danceTime)
                {
                    ScreenEffectManager.instance.SetMainUICanvasGroup(0f, FADE_OUT_TIME, false, UI_hideMode.showScreenShotUI);
                    mainUI_FadeOut = true;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("esc");
            // Escape is handled in priority order: explore event, top popup, reward display, edit
            // mode, and finally the quit prompt.
            if (ExplorePopupUIController.instance.isOngoingExploreEvent)
            {
                ExplorePopupUIController.instance.MoveNextTouched();
            }
            else if (PopupManager.instance.GetPopupCount() > 0)
            {
                PopupManager.instance.CloseTopPopup();
            }
            else if (RewardBoxRenderUIController.instance.onGoingReward)
            {
                RewardBoxRenderUIController.instance.renderNextRewardWrapper();
            }
            else
            {
                if (InputManager.touchMode == TouchMode.edit)
                {
                    EditModeUIController.instance.Close();
                }
                else
                {
                    msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("QuitGameMSG"), QuitGame, null);
                }
            }
        }
    }

    private void QuitGame()
    {
        // Sends the Android activity to the background through moveTaskToBack instead of ending
        // the process; this uses Android Java classes.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call<bool>("moveTaskToBack", true);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public static void setMode(TouchMode mode)
    {
        // The field is set before the event fires so handlers read the new mode; the null check
        // skips the call when nobody is subscribed.
        touchMode = mode;

        if (InputManager.touchModeEvent != null)
        {
            InputManager.touchModeEvent(InputManager.touchMode);
        }
    }

    /// <summary>
    /// Instance wrappers that call the static setMode with a fixed mode.
    /// </summary>
    public void setMode_normal()
    {
        setMode(TouchMode.normal);
    }

    public void setMode_pet()
    {
        setMode(TouchMode.pet);
    }

    public void setMode_Eat()
    {
        setMode(TouchMode.eat);
    }
}
