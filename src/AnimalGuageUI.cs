/*
 * Shows and refreshes an animal's gauge in the pet and candy touch modes. For those modes,
 * RenderUI shows the gauge and restarts a polling loop that rereads AnimalStat or AnimalEventMaker
 * from the parent objects every 0.1 seconds. Any other mode hides the gauge and stops the loop.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class AnimalGuageUI : MonoBehaviour {
    AnimalStat animalStat;
    AnimalEventMaker animalEventMaker;
    public GameObject ui_gauge;
    public Image gauge_red;
    public Image gauge_green;
    public Text gaugeText;
    IEnumerator UpdateGaugeCoroutine;

    // Use this for initialization
    void Start () {
        animalStat = GetComponentInParent<AnimalStat>();
        animalEventMaker = GetComponentInParent<AnimalEventMaker>();
    }

    public void RenderUI(TouchMode touchMode) {
        if (touchMode == TouchMode.pet || touchMode == TouchMode.candy) {
            ui_gauge.SetActive(true);
            // Stopping the previous loop keeps a single poller running. The mode is captured when
            // the loop starts, so switching modes needs another RenderUI call.
            if (UpdateGaugeCoroutine != null) {
                StopCoroutine(UpdateGaugeCoroutine);
            }
            UpdateGaugeCoroutine = UpdateUI(touchMode);
            StartCoroutine(UpdateGaugeCoroutine);

        } else { 
            ui_gauge.SetActive(false);
            StopAllCoroutines();
        }
    }

    IEnumerator UpdateUI(TouchMode touchMode) {
        while (true) {
            if (touchMode == TouchMode.eat) {
                // not implemented...
            }else if (touchMode == TouchMode.pet) {
                // While petting is available, the red bar shows petGuageAmount with no text.
                // Otherwise the green bar and the remaining time show the cooldown.
                if (animalStat.IsPetEnable()) {
                    gauge_red.fillAmount = (float)animalStat.data.petGuageAmount;
                    gauge_green.fillAmount = 0;
                    gaugeText.text = string.Empty;
                }else {
                    gauge_red.fillAmount = 0;
                    gauge_green.fillAmount = animalStat.GetCurrentPetGauge();
                    gaugeText.text = TimeHelper.SecondToDD_HH_MM((float)animalStat.data.petRemainTime);
                }

            }else if (touchMode == TouchMode.candy){
                // Before the event is ready, the red bar and the text count down the remaining
                // time. Once it is ready, the green bar is full and the text is cleared.
                if(!animalEventMaker.IsEventEnable())
                {
                    gauge_green.fillAmount = 0;
                    gauge_red.fillAmount = animalEventMaker.GetEventRemainGuage();
                    gaugeText.text = TimeHelper.SecondToDD_HH_MM(animalEventMaker.GetEventRemainTime());
                }else {
                    gauge_green.fillAmount = 1;
                    gauge_red.fillAmount = 0;
                    gaugeText.text = string.Empty;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
