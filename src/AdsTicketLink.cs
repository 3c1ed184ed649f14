using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 남은 무료 입장권이 없을 때 광고 카운팅 UI로 나오게 도와주는 스크립트
/// </summary>
public class AdsTicketLink : MonoBehaviour
{
    /// <summary>
    /// The free ticket; the ads link shows only once this one runs out.
    /// </summary>
    public TicketUI originTicketUI;
    public TicketUI adsTicketUI;
    public GameObject adsLink;

    // Use this for initialization
    void Start ()
    {        
    }

    public void SetAdsLink(string ticketName,UnityAction onCliked)
    {
        // Hidden until the first check confirms the conditions.
        adsLink.SetActive(false);
        adsTicketUI.Set_ScheduleToAdsTicket(ticketName, onCliked, originTicketUI); //광고서버로부터온 데이터를 셋팅으로 추가해줌

        // Stops any earlier polling loop so repeated calls never run two loops at once.
        StopAllCoroutines();
        StartCoroutine(CheckAdsLink()); //광고 링크 여부 계속 체크
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Polls once a second for as long as the object stays enabled; OnDisable stops it, and it does
    /// not restart by itself when re-enabled.
    /// </summary>
    IEnumerator CheckAdsLink()
    {
        while (true)
        {
            // All three must hold: the whole tutorial done, zero free tickets and at least one ad
            // ticket left.
            if (TutorialManager.instance.finished_wholeTutorial && originTicketUI.GetRemainTicketNum() == 0 && adsTicketUI.GetRemainTicketNum() > 0)
            {
                adsLink.SetActive(true);
            }
            else
            {
                adsLink.SetActive(false);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

}
