using UnityEngine;

/// <summary>
/// Added to each spawned animal: hands the tap that CommonTouchInput sends up to the animal's
/// controller by the current touch mode, and opens the letter popup, once a day.
/// </summary>
public class AnimalTouchAction : MonoBehaviour
{
    AnimalController animalController;

    void Awake()
    {
        animalController = GetComponent<AnimalController>();
    }

    void OnTouch()
    {
        if (InputManager.touchMode == TouchMode.normal)
            animalController.OnSimpleTouch();
        else if (InputManager.touchMode == TouchMode.pet)
            animalController.PetStart();
        else if (InputManager.touchMode == TouchMode.eat)
            animalController.OnTouchedEat();
        else if (InputManager.touchMode == TouchMode.candy)
            animalController.OnTouchedCandy();
        else if (InputManager.touchMode == TouchMode.gift)
            animalController.OnTouchedGift();
    }

    /// <summary>
    /// The animal's letter button: an animal takes one letter a day (a letter quest allows one
    /// more); otherwise it says so.
    /// </summary>
    public void OpenLetter()
    {
        if (GetComponent<AnimalStat>().data.getLetterToday)
            GetComponent<AnimalFXrender>().animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("letter_alreadyToday"));
        else
            animalController.StartGiveLetter();
    }
}
