/*
 * Shows a count against a maximum as "count/max" text and a green fill. The fill is full once
 * count reaches max and otherwise is count divided by max, so 3 of 4 gives 0.75. The red gauge is
 * emptied on both paths.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterSliderUI : MonoBehaviour
{
    public Text countNum;
    public Image gauge_red;
    public Image gauge_green;


    void Awake()
    {
    }

    public void setSliderCount(int count, int max)
    {
        countNum.text = count.ToString() + "/" + max.ToString();
        if (count >= max)
        {
            gauge_red.fillAmount = 0;
            if(gauge_green!=null)
                gauge_green.fillAmount = 1;
        }
        else
        {
            gauge_red.fillAmount = 0;
            if (gauge_green != null)
                gauge_green.fillAmount = (float)count / (float)max;
        }
    }
}
