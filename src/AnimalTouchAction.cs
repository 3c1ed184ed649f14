using UnityEngine;

/// <summary>
/// Added to each spawned animal: turns a touch on it (OnTouch, sent up from its touch child or
/// from a dropped item) into the action of the current touch mode.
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
}
