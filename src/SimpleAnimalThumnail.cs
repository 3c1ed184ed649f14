/*
 * Sets a thumbnail image to the sprite whose key is the animal type's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleAnimalThumnail : MonoBehaviour {
    public Image animalThumnail;
    public ScriptableObjectSpriteList animalThumnailList;

    public void SetSlot(AnimalType animalType)
    {
        animalThumnail.sprite = animalThumnailList.get("" + animalType);
    }
}
