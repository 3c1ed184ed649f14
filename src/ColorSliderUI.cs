/*
 * Renders a gauge with score, min and max labels and a smile count. setSliderScore stores the
 * chosen number and color modes and formats the labels as whole numbers or as
 * hours:minutes:seconds. It then fills and tints the bar from where the score falls between min
 * and max.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSliderUI : MonoBehaviour
{

    public GaugeColorMode colorMode;
    public NumberMode numberMode;
    public enum NumberMode
    {
        integer,
        time
    }
    public Color Green;
    public Color Yellow;
    public Color red;
    public Image gaugeBar;

    public Text Score;

    public Text minText;
    public Text maxText;

    public Text smileNumText;

    public enum GaugeColorMode
    {
        Green,
        RedGreen,
        RedYellowGreen
    }

    void Awake()
    {
    }

    public void setSliderScore(float score, float min, float max, int smilePoint, NumberMode numbermode, GaugeColorMode colormode)
    {

        numberMode = numbermode;
        colorMode = colormode;

        smileNumText.text = smilePoint.ToString();
        if (numberMode == NumberMode.integer)
        {
            Score.text = ((int)score).ToString();
            minText.text = ((int)min).ToString();
            maxText.text = ((int)max).ToString();
        }
        else if (numberMode == NumberMode.time)
        {
            Score.text = TimeHelper.SecondToColonHH_MM_SS(score);
            minText.text = TimeHelper.SecondToColonHH_MM_SS(min);
            maxText.text = TimeHelper.SecondToColonHH_MM_SS(max);
        }
        // Fill is the score's share of the min-to-max range: a score of 30 with min 0 and max 120
        // gives 0.25.
        gaugeBar.fillAmount = (score - min) / (max - min);
        gaugeBar.color = Green;

        // Green is the default. RedGreen turns red below a third full, and RedYellowGreen also
        // turns yellow below two thirds, so 0.25 is red and 0.5 is yellow.
        if (colorMode == GaugeColorMode.RedGreen)
        {
            if (gaugeBar.fillAmount < 0.33333334f)
            {
                gaugeBar.color = red;
            }
        }

        else if (colorMode == GaugeColorMode.RedYellowGreen)
        {
            if (gaugeBar.fillAmount < 0.33333334f)
            {
                gaugeBar.color = red;
            }
            else if (gaugeBar.fillAmount < 0.6666667f)
            {
                gaugeBar.color = Yellow;
            }
        }
    }
}
