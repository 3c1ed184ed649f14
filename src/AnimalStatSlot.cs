/*
 * Shows one stat row: the stat type's name with the "stat_" prefix keys both the icon lookup and
 * the localized name, while the number text is shown as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class animalStatSlot : MonoBehaviour
{
    public Image statImage;
    public Text statName;
    public Text statNumber;
    public ScriptableObjectSpriteList statSprite;
    public void SetSlot(AnimalStatType statType, string numText)
    {
        statImage.sprite = statSprite.get("stat_"+statType.ToString());
        statName.text = TextHelper.GetText("stat_"+statType.ToString());
        statNumber.text = numText;
    }
}
