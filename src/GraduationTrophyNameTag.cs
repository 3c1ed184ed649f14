using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name plate under a graduation trophy: the animal's name and how many of it have graduated;
/// an animal never graduated stays unnamed.
/// </summary>
public class GraduationTrophyNameTag : MonoBehaviour
{
    public Text animalName;
    public Text graduateNumText;

    public void Set(AnimalType animalType, int graduateNum)
    {
        animalName.text = graduateNum > 0 ? TextHelper.GetText(animalType.ToString()) : "???";
        graduateNumText.text = "x" + graduateNum;
    }
}
