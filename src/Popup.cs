using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{

    //팝업의 수에 따라서 백그라운드 블러 처리 
    /// <summary>
    /// Shared by every popup with BlurBackground set, so the dim starts with the first such popup
    /// and ends with the last.
    /// </summary>
    private static int currentWindowNum_NeedBlur = 0;
    private static float FADE_IN_TIME = 0.4f,FADE_OUT_TIME = 0.2f;
    

    public bool BlurBackground = true;
    public bool ignoreBackKeyInput = false;
    public UI_hideMode hideMode;

    

    public Animator animator;

    


    public System.Action closeAfterAction;

    
    private void OnEnable()
    {
        SoundManager.instance.PlayFx("fx_UI_btn_002");

        
        if (BlurBackground)
        {
            // Counted before the check, so the first blurring popup sees 1 and starts the fade;
            // later ones only add to the count.
            currentWindowNum_NeedBlur++;

            if(currentWindowNum_NeedBlur<=1) 
            //Custom Z 방식 이었을때에는 BlurBg 작동을 하지 않아야 하지만, Alpha 방식에서는 팝업이 1개만 켜졌을 때에도 Alpha를 조절해 줘야 함.
            {
                if (ScreenEffectManager.instance != null)
                {
                    // In edit touch mode the main UI canvas is left as it is and only the black
                    // back image fades.
                    if(InputManager.touchMode != TouchMode.edit)
                        ScreenEffectManager.instance.SetMainUICanvasGroup(0, FADE_IN_TIME,false,hideMode);
                    ScreenEffectManager.instance.SetBlackBackImage(true, 0.3f, FADE_IN_TIME);
                }
            }
        }
        if (SubMenuUIController.instance != null)
        {
            SubMenuUIController.instance.Close();
        }
        // Each enable pushes once and each disable removes this popup, keeping the manager's
        // stack in step with active popups.
        PopupManager.instance.Push(this);
    }

    private void Start()
    {
        if (animator == null)
            animator = GetComponent<Animator>();
    }

    private void OnDisable()
    {
        if (BlurBackground)
        {
            currentWindowNum_NeedBlur--;
            // Uses <= 0, so the restore still runs if the count ever drops below zero.
            if (currentWindowNum_NeedBlur <= 0)
            {
                if (ScreenEffectManager.instance != null)
                {
                    if (InputManager.touchMode != TouchMode.edit)
                        ScreenEffectManager.instance.SetMainUICanvasGroup(1.0f, FADE_OUT_TIME,true,hideMode);
                    ScreenEffectManager.instance.SetBlackBackImage(false, 0, FADE_OUT_TIME);
                }
            }
        }
        PopupManager.instance.Pop(this);
    }

    public void ClosedByBackKeyInput()
    {
        if (!ignoreBackKeyInput)
            Close();
    }

    public void Close()
    {
        SoundManager.instance.PlayFx("fx_UI_btn_006");

        if (animator != null)
        {
            

            // The Close clip starts only from the Open state, so a repeated Close while closing
            // does not restart it.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
            {
                animator.Play("Close");
            }

        }

        // Disabling later triggers OnDisable, which undoes the blur and pops the manager.
        StartCoroutine(RunPopupDestroy());

        // Runs at once, before the popup is disabled.
        if (closeAfterAction != null)
        {
            closeAfterAction();
        }


    }

    IEnumerator RunPopupDestroy()
    {
        // Fixed delay, independent of the Close clip's length.
        yield return new WaitForSeconds(0.25f);
        this.gameObject.SetActive(false);
    }

}
