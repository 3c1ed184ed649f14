/*
 * Shows how many activity candies remain and lets the button be pressed only while that count is
 * not zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivitiesSlotUI : MonoBehaviour {

    public Text remainCandy;
    public GrayDisableButton btn;

    public void UpdateUI ()
    {
		int remainCandyAmount = ResourceManager.instance.GetETC_ItemNum(ResourceManager.etc_item_type.activitiesCandy);
		remainCandy.text = remainCandyAmount.ToString();

        // A count of exactly zero disables the button; any other value, including a negative one,
        // enables it.
        if (remainCandyAmount == 0)
        {
            btn.interactable = false;
        }else{
            btn.interactable = true;
        }
    }	
}
