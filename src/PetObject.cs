using UnityEngine;

/// <summary>
/// Added to the animal's touch child: in pet mode, every stroke of the finger across the animal
/// makes it hop and fills its pet gauge a step.
/// </summary>
public class PetObject : MonoBehaviour
{
    static float STROKE_DISTANCE = 80f;     // pointer travel, in pixels, that counts as one stroke

    AnimalController animalController;
    Vector3 lastPointerPosition;
    float strokeDistance;

    void Start()
    {
        animalController = GetComponentInParent<AnimalController>();
    }

    void OnMouseDown()
    {
        lastPointerPosition = Input.mousePosition;
        strokeDistance = 0f;
    }

    void OnMouseDrag()
    {
        if (InputManager.touchMode != TouchMode.pet)
            return;

        strokeDistance += Vector3.Distance(lastPointerPosition, Input.mousePosition);
        lastPointerPosition = Input.mousePosition;
        if (strokeDistance >= STROKE_DISTANCE)
        {
            strokeDistance = 0f;
            animalController.PetJump();
            animalController.PetSuccess();
        }
    }
}
