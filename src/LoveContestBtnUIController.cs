/*
 * Gives each answer button its index and passes touches on through the AnswerBtnTouched event. The
 * buttons start out not interactable, and SetBtnsInteractable switches them on or off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Answer buttons of the love contest; button i reports answer i to every LoveContestMover.
/// </summary>
public class LoveContestBtnUIController : MonoBehaviour
{
    public static LoveContestBtnUIController instance;

    public Button[] answerBtns;

    public event Action<int> AnswerBtnTouched;

    void Awake()
    {
        instance = this;
        for (int i = 0; i < answerBtns.Length; i++)
        {
            // The lambda captures this per-pass copy. If it captured i, every button would report
            // answerBtns.Length once the loop ended.
            int answerNum = i;
            answerBtns[i].onClick.AddListener(() => AnswerTouched(answerNum));
        }
        SetBtnsInteractable(false);
    }

    public void AnswerTouched(int answerNum)
    {
        if (AnswerBtnTouched != null) AnswerBtnTouched(answerNum);
    }

    public void SetBtnsInteractable(bool interactable)
    {
        foreach (Button btn in answerBtns)
        {
            btn.interactable = interactable;
        }
    }
}
