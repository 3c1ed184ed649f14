/*
 * Shows one ticket's remaining count, countdown and gauge on a button and decides what a press
 * does. A Set_ call looks the ticket up by name in TicketManager, wires the button to
 * ButtonClicked and draws the UI once; inside this class, UpdateUI runs only from the Set_
 * methods. An ads ticket can be linked to a schedule TicketUI, whose next-regeneration description
 * then appears in a confirmation popup before the action runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TicketUI : MonoBehaviour
{
    public Text remainTime;
    public Text remainTicket;
    public GameObject gaugeObject;
    public Image mainIcon;
    public Image remainGauge;
    public GrayImageUI[] grayImages;
    public Button btn;
    public TicketData ticket;

    /// <summary>
    /// Runs on a press of an enabled ticket; for a linked ads ticket it is passed to the yes/no
    /// popup instead of being called directly.
    /// </summary>
    UnityAction buttonAction;

    bool schedulAdsLink = false;
    TicketUI schedulTicketUILink;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void Set_scheduleTicket(string ticketName, UnityAction ButtonAction)
    {
        this.ticket = TicketManager.instance.scheduleTicketData[ticketName];
        this.buttonAction = ButtonAction;
        // Clearing listeners first keeps repeated Set_ calls from stacking ButtonClicked handlers.
        this.btn.onClick.RemoveAllListeners();
        this.btn.onClick.AddListener(ButtonClicked);
        this.UpdateUI();
    }

    public void Set_AdsTicket(string ticketName, UnityAction ButtonAction)
    {
        this.ticket = TicketManager.instance.adsTicketData[ticketName];
        this.buttonAction = ButtonAction;
        this.btn.onClick.RemoveAllListeners();
        this.btn.onClick.AddListener(ButtonClicked);
        this.UpdateUI();
    }

    public void Set_ScheduleToAdsTicket(string ticketName, UnityAction ButtonAction, TicketUI scheduleTicketUI)
    {
        // The link flag makes ButtonClicked ask for confirmation, and the stored schedule TicketUI
        // supplies the regeneration text for that message.
        this.schedulAdsLink = true;
        this.schedulTicketUILink = scheduleTicketUI;

        this.ticket = TicketManager.instance.adsTicketData[ticketName];
        this.buttonAction = ButtonAction;
        this.btn.onClick.RemoveAllListeners();
        this.btn.onClick.AddListener(ButtonClicked);
        this.UpdateUI();
    }

    public void SetMainIcon(Sprite sprite)
    {
        if(mainIcon != null)
        {
            mainIcon.sprite = sprite;
        }
    }

    public void UpdateUI()
    {
        // Update Text
        if (ticket.isEnable || ticket.currentRemainTicket == 0)
        {
            // While the ticket is usable or out of tickets, the timer counts down to the next
            // regeneration and is blank when there is no regen type or next-time description;
            // while it is locked with tickets left, it counts down the interval until unlock.
            if (ticket.regenType == TicketData.RegenType.none || ticket.nextRegenTimeDesc == TicketData.RegenTimeDescription.none)
            {
                this.remainTime.text = string.Empty;
            }
            else
            {
                this.remainTime.text = TimeHelper.SecondToColonHH_MM_SS(ticket.GetRemainRegenTime());
            }
        }
        else
        {
            this.remainTime.text = TimeHelper.SecondToColonHH_MM_SS(ticket.GetRemainIntervalTime());
        }

        if (remainGauge != null)
        {
            remainGauge.fillAmount = ticket.GetGaugeRatio();
        }

        // Update Image
        if (ticket.isEnable)
        {
            foreach (var image in grayImages)
            {
                image.setNormal();
            }
        }
        else
        {
            foreach (var image in grayImages)
            {
                image.setGray();
            }
        }

        if (gaugeObject != null)
        {
            // The gauge is visible only while the ticket is not enabled.
            gaugeObject.SetActive(!ticket.isEnable);
        }

        // Count shown as current over maximum, e.g. 3 left of 5 reads "3/5".
        this.remainTicket.text = ticket.currentRemainTicket + "/" + ticket.maxTicket;
    }

    public int GetRemainTicketNum()
    {
        return ticket.currentRemainTicket;
    }

    void ButtonClicked()
    {
        if (ticket.isEnable)
        {
            if (schedulAdsLink == false)
            {
                if (buttonAction != null)
                {
                    buttonAction();
                }
            }
            else
            {
                string nextRegenTime = TextHelper.GetText("nextRegenTimeDesc_" + schedulTicketUILink.ticket.nextRegenTimeDesc.ToString());
                // The message combines the linked schedule ticket's next-regeneration text with
                // this ticket's count text.
                msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("AdsTicketMsgInfo", nextRegenTime, remainTicket.text), buttonAction);
            }
        }
        else
        {
            if (this.ticket.currentRemainTicket > 0)
            {
                // Reuses the interval countdown that UpdateUI last wrote into remainTime, so the
                // message shows the time from the last refresh.
                LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("nextOpenTimeDesc", this.remainTime.text));
            }
            else // 구매한 티켓 외에 스케줄 티켓은 0일시 다음 충전 시간 출력
            {
                LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("nextRegenTimeDesc_" + ticket.nextRegenTimeDesc.ToString()));
            }
        }
    }
}
