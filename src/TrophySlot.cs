using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Graduation trophy of one animal type: grey until an animal of the type has graduated, with the
/// graduate count shown where asked.
/// </summary>
public class TrophySlot : MonoBehaviour
{
    public Image trophyImage;
    public GrayImageUI trophyGrayImage;
    public Text graduateNumText;
    public ScriptableObjectSpriteList trophySpriteList;

    public void Set(AnimalType animalType, int graduateNum, bool showGraduateNum)
    {
        trophyImage.sprite = trophySpriteList.get("trophy_" + animalType.ToString());
        if (graduateNum > 0)
        {
            trophyGrayImage.setNormal();
        }
        else
        {
            trophyGrayImage.setGray();
        }
        graduateNumText.gameObject.SetActive(showGraduateNum);
        graduateNumText.text = "x" + graduateNum.ToString();
    }
}
