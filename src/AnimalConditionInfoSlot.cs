/*
 * Fills one condition row: InitSlot sets the icon and the localized title for a condition type,
 * then hands back the row's ColorSliderUI so the caller can set the gauge values itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalConditionInfoSlot : MonoBehaviour
{
    public Text titleText;
    public Image typeIcon;
    public Text happyPoint;

    public Sprite eat;
    public Sprite pet;
    public Sprite env;
    public ColorSliderUI sliderUI;
    public enum AnimalConditionType
    {
        environment
    }
    public ColorSliderUI InitSlot(AnimalConditionType conditionType)
    {

        // The env sprite is used whatever the condition type is.
        typeIcon.sprite = env;
        titleText.text = TextHelper.GetText(conditionType.ToString());

        return sliderUI;
    }
    public void SetSlot()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
