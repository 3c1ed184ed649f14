/*
 * Shows up to three stacked emoticon balloons, an optional extra image and a countdown with a
 * radial fill. open adds an emoticon to emoticonList, and UpdateEmoticon redraws from that list
 * after every change. Hide mode blocks open until HideUI(false) redraws. Eat and pet close through
 * CloseAfter; other emoticons close through a delayed closeEventEmoticon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmoticonUI : MonoBehaviour
{
    public GameObject emoticonGO;
    public GameObject emoticonBalloon_0;
    public GameObject emoticonBalloon_1;
    public GameObject emoticonBalloon_2;
    public Image emoticonImage;
    public Text textTime;
    public Image mask;
    public Image additionalImage;

    public List<Emoticon> emoticonList;

    public ScriptableObjectSpriteList emoticonSpriteList;

    /// <summary>
    /// While true, open does nothing, so emoticons requested during hide mode are never added.
    /// </summary>
    private bool isHidemode;

    /// <summary>
    /// Holds the single running countdown, so it can be stopped before a new one starts or when the
    /// list empties.
    /// </summary>
    private IEnumerator timerCoroutine;

    private void Awake()
    {
        emoticonGO.SetActive(false);
        additionalImage.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        emoticonList = new List<Emoticon>();
        textTime.text = string.Empty;
        mask.fillAmount = 0;
        additionalImage.enabled = false;
    }

    public void open(Emoticon emoticon)
    {
        // A close time of -1 means the emoticon stays until it is closed explicitly.
        open(emoticon, -1);
    }

    public void open(Emoticon emoticon, float closeTime)
    {
        if (isHidemode == false)
        {
            textTime.text = string.Empty;
            mask.fillAmount = 0;

            if (additionalImage == null)
            {
                Debug.LogError("additionalImage == null");
            }

            additionalImage.enabled = false;

            // A duplicate is not added again, but the list is still redrawn and a new close timer
            // can still be scheduled.
            if (emoticonList.Contains(emoticon) == false)
            {
                // Opening a new state emoticon first clears the other state emoticons. The list
                // therefore holds at most eat, pet and one state emoticon.
                if (emoticon != Emoticon.eat && emoticon != Emoticon.pet)
                {
                    closeEventEmoticon();
                }

                emoticonGO.SetActive(true);
                emoticonList.Add(emoticon);
            }

            UpdateEmoticon();

            if (closeTime > 0)
            {
                // Eat and pet close only themselves when their time is up.
                if (emoticon == Emoticon.eat || emoticon == Emoticon.pet)
                {
                    StartCoroutine(CloseAfter(emoticon, closeTime));
                }
                else
                {
                    // When it fires, it clears every state emoticon, not only this one.
                    Invoke("closeEventEmoticon", closeTime);
                }
            }
        }
    }

    /// <summary>
    /// Draws the sprite without touching emoticonList, so a later UpdateEmoticon replaces it with
    /// the list's contents.
    /// </summary>
    public void OpenSpriteEmoticon(Sprite sprite, float time)
    {
        textTime.text = string.Empty;
        mask.fillAmount = 0;
        additionalImage.enabled = false;

        emoticonGO.SetActive(true);
        emoticonBalloon_0.SetActive(true);
        emoticonBalloon_1.SetActive(false);
        emoticonBalloon_2.SetActive(false);

        emoticonImage.sprite = sprite;
        if (time > 0)
        {
            Invoke("CloseSpriteEmoticon", time);
        }
    }

    public void OpenAdditionalImage(Sprite sprite)
    {
        additionalImage.enabled = true;
        additionalImage.sprite = sprite;
    }

    public void CloseSpriteEmoticon()
    {
        emoticonGO.SetActive(false);
    }

    public void HideUI(bool hide)
    {
        isHidemode = hide;

        if (hide == true)
        {
            emoticonGO.SetActive(false);
        }
        else
        {
            // With an empty list, UpdateEmoticon hides the object again right after it is shown
            // here.
            emoticonGO.SetActive(true);
            UpdateEmoticon();
        }
    }


    public void UpdateEmoticon()
    {
        if (emoticonList.Count == 0)
        {
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
            emoticonBalloon_0.SetActive(false);
            emoticonBalloon_1.SetActive(false);
            emoticonBalloon_2.SetActive(false);
            emoticonGO.SetActive(false);
        }
        else
        {
            if (emoticonList.Count == 1)
            {
                emoticonBalloon_0.SetActive(true);
                emoticonBalloon_1.SetActive(false);
                emoticonBalloon_2.SetActive(false);
            }
            else if (emoticonList.Count == 2)
            {
                emoticonBalloon_0.SetActive(true);
                emoticonBalloon_1.SetActive(true);
                emoticonBalloon_2.SetActive(false);
            }
            else if (emoticonList.Count == 3)
            {
                emoticonBalloon_0.SetActive(true);
                emoticonBalloon_1.SetActive(true);
                emoticonBalloon_2.SetActive(true);
            }
            // Only the first entry's sprite is drawn; the balloons just show how many emoticons
            // are stacked.
            setSprite(emoticonList[0]);
        }
    }

    //이벤트 이모티콘 제외한 상태이모티콘 닫기.
    public void closeEventEmoticon()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }

        // Walks integer values from 0 up to the count of Emoticon names, which assumes the enum
        // values are consecutive from 0. Removing a value that is not in the list does nothing.
        for (int i = 0; i < System.Enum.GetNames(typeof(Emoticon)).Length; ++i)
        {
            if (i != (int)Emoticon.eat && i != (int)Emoticon.pet)
            {
                emoticonList.Remove((Emoticon)i);
            }
        }


        UpdateEmoticon();
    }

    public void close(Emoticon emoticon)
    {
        emoticonList.Remove(emoticon);
        UpdateEmoticon();
    }

    IEnumerator CloseAfter(Emoticon emoticon, float time)
    {
        yield return new WaitForSeconds(time);
        close(emoticon);
    }

    public void StartDisplayTimeCoroutine(float time)
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }
        timerCoroutine = Timer(time);
        StartCoroutine(timerCoroutine);
    }

    public void SetDisplayTime(float remainTime, float originalTime)
    {
        textTime.text = TimeHelper.SecondToColonMM_SS(remainTime);
        // The fill is the elapsed fraction: a remainTime of 30 with an originalTime of 120 gives
        // (120-30)/120 = 0.75.
        mask.fillAmount = (originalTime - remainTime) / originalTime;
    }

    public void setSprite(Emoticon emoticon)
    {
        // The sprite key is the enum member's name.
        emoticonImage.sprite = emoticonSpriteList.get(emoticon.ToString());
    }

    IEnumerator Timer(float time)
    {
        float originalTime = time;
        // Each second, the current value is shown, then time is decremented and the fill updated.
        // For time 3: shows 3 with fill 1/3, then 2 with fill 2/3, then 1 with fill 1.
        while (time > 0)
        {
            textTime.text = TimeHelper.SecondToColonMM_SS(time);
            time--;
            mask.fillAmount = (originalTime - time) / originalTime;

            yield return new WaitForSeconds(1);
        }
    }
}
