/*
 * Drives a weighing scale shared by two animals. The shown weight is their combined stat weight,
 * boosted by how fast jumps are counted. It appears as text, as a needle turning one full circle
 * per 100 units, and as up to three rings that fill per completed round. Jumps come from
 * JumpAnimal, called directly or repeated at random intervals by the simulation coroutine, and
 * each jump in play state counts a touch. StartUpdateUI and StartJumpSimulation store their
 * coroutines so the matching Stop methods can end them. SetTouchAccumulator restarts the touch
 * rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScaleController : MonoBehaviour
{
    public Transform LeftAnimalPosition;
    public Transform RightAnimalPosition;

    public GameObject needle;
    public Text weightText;
    public Text oneRoundWeightText;

    private Animator ScaleAnimator;
    public Animator AnimalAnimator;

    public GameObject userMark;

    [HideInInspector]
    public float weightSum;

    /// <summary>
    /// Seconds for the first needle tween; UpdateUICorutine waits this long before switching to
    /// direct updates.
    /// </summary>
    private float tweenTime = 1f;

    /// <summary>
    /// Weight of one full needle turn, used for the label and the ring count.
    /// </summary>
    private float oneRoundWeight = 100;

    public Image[] overWeightBG = new Image[3];

    private TouchAccumulator touchAccumulator= new TouchAccumulator();

    private System.Collections.IEnumerator jumpSimulationIEnumerator;
    private System.Collections.IEnumerator updateUIIEnumerator;

    private bool JumpLeft = true;
	// Use this for initialization
	void Start ()
    {
        ScaleAnimator = GetComponent<Animator>();
        weightText.text = "0 Kg";
        oneRoundWeightText.text = ((int)oneRoundWeight).ToString();

        foreach(Image image in overWeightBG)
        {
            image.fillAmount = 0;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The rings update every frame, but only in play state.
        if(WeightContestManager.instance.constestState == ContestState.play)
        {
            SetOverWeightBG(weightSum);
        }
	}

    public void AnimalJump()
    {
        // Restarts the jump clip from time 0 and pops both animals together.
        AnimalAnimator.Play("jump", 0, 0.0f);
        LeftAnimalPosition.GetChild(0).GetComponent<AnimalMovement>().ToPop();
        RightAnimalPosition.GetChild(0).GetComponent<AnimalMovement>().ToPop();
    }

    public void StartUpdateUI()
    {
         updateUIIEnumerator = UpdateUICorutine();
        StartCoroutine(updateUIIEnumerator);
    }
    public void StopUpdateUI()
    {
         StopCoroutine(updateUIIEnumerator);
    }
    private void SetScaleNeedleTween(float weight)
    {                                                                                                                                                                                     
        // Turns the needle clockwise 3.6 degrees per unit, so a weight of 25 is -90 degrees;
        // RotateTo tweens over tweenTime.
        needle.RotateTo(new Vector3(0, 0, -(weight * 360 / 100)), tweenTime, 0);
    }
        private void SetScaleNeedle(float weight)
    {                                                                                                                                                                                     
        needle.transform.localEulerAngles = new Vector3(0, 0, -(weight * 360 / 100));
    }
    private void SetOverWeightBG(float weight)
    {
        // Counts full rounds; the current ring's fill comes from the needle angle, which Unity
        // reports in 0..360. At 250 the needle is at -900, read as 180, so BGcount is 2 and the
        // second ring is half full. Under 100 no ring changes; at 400 or more all three are full.
        int BGcount = Mathf.FloorToInt(weight / oneRoundWeight);

        if (BGcount == 1)
        {
            overWeightBG[0].fillAmount = 1 - (needle.transform.localEulerAngles.z / 360);
        }
        else if (BGcount == 2)
        {
            overWeightBG[0].fillAmount = 1;
            overWeightBG[1].fillAmount = 1 - (needle.transform.localEulerAngles.z / 360);
        }
        else if (BGcount == 3)
        {
            overWeightBG[0].fillAmount = 1;
            overWeightBG[1].fillAmount = 1;
            overWeightBG[2].fillAmount = 1 - (needle.transform.localEulerAngles.z / 360);
        }
        else if (BGcount >= 4)
        {
            overWeightBG[0].fillAmount = 1;
            overWeightBG[1].fillAmount = 1;
            overWeightBG[2].fillAmount = 1;
        }
    }

    public void SetTouchAccumulator()
    {
        touchAccumulator.Reset();
    }

    public void StartJumpSimulation(float minTime, float maxTime)
    {
        jumpSimulationIEnumerator = JumpSimulationCorutine(minTime, maxTime);
        StartCoroutine(jumpSimulationIEnumerator);
    }
    public void StopJumpSimulation()
    {
        StopCoroutine(jumpSimulationIEnumerator);
    }

    private void UpdateText()
    {
        weightSum = LeftAnimalPosition.GetChild(0).GetComponent<AnimalStat>().data.weight + RightAnimalPosition.GetChild(0).GetComponent<AnimalStat>().data.weight;
        // Adds a tenth per average touch per second. For example, weights 40 + 35 at 5 touches/s
        // give 75 * 1.5 = 112.5, floored to one decimal as "112.5 Kg".
        weightSum = weightSum * (1 + (touchAccumulator.GetAverageTouchNum() / 10));
        weightText.text = ((Mathf.Floor(weightSum * 10) / 10)).ToString() + " Kg";
        weightText.text = ((Mathf.Floor(weightSum * 10) / 10)).ToString() + " Kg";

    }
    private IEnumerator UpdateUICorutine()
    {
        UpdateText();
        // The first update tweens the needle; after that it is set directly every 0.15 s to follow
        // the touch rate.
        SetScaleNeedleTween(weightSum);

        yield return new WaitForSeconds(tweenTime);

        while (true)
        {
            UpdateText();
            SetScaleNeedle(weightSum);
            
            yield return new WaitForSeconds(0.15f);
        }
    }

    private IEnumerator JumpSimulationCorutine(float minTime, float maxTime)
    {
        while(true)
        {
            JumpAnimal();

            // The first jump happens at once; later jumps wait a random float time between the
            // bounds.
            float jumpInterval = Random.Range(minTime, maxTime);
            yield return new WaitForSeconds(jumpInterval);
        }
    }

    public void JumpAnimal()
    {
        if (WeightContestManager.instance.constestState == ContestState.play || WeightContestManager.instance.constestState == ContestState.ready)
        {
            if (JumpLeft == true)
            {
                LeftAnimalPosition.GetChild(0).GetComponent<AnimalMovement>().ToPop();
            }
            else
            {
                RightAnimalPosition.GetChild(0).GetComponent<AnimalMovement>().ToPop();
            }

            // Alternates sides so successive jumps pop left, then right.
            JumpLeft = !JumpLeft;


            if (WeightContestManager.instance.constestState == ContestState.play)
            {
                // Only in play state is a touch counted and the plate pushed 0.33 s later; in
                // ready state a jump is only seen and heard.
                touchAccumulator.Touched();
                Invoke("PushPlate", 0.33f);
            }

            SoundManager.instance.PlayFx("fx_animalJump", 0.8f);
        }
    }

    private void PushPlate()
    {
        ScaleAnimator.Play("push", 0, 0.0f);
    }

    public void SetUserMark(bool active)
    {
        userMark.SetActive(active);
        // Marks the accumulator as the user's, so in auto mode each jump counts as 7 or 10
        // touches.
        touchAccumulator.SetIsUser(active);
    }
}
