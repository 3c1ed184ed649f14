/*
 * One pet entry in the lock popup. SetSlot shows a saved pet's level, name and thumbnail, and
 * SetEmpty shows the placeholder instead. Every reference is null-checked, so a prefab may leave
 * any of them unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExploreLockAnimalSlot : MonoBehaviour{

    public Text level;
    public Text animalName;
    public Image thumnail;

    public ScriptableObjectSpriteList animalThumnailSpriteList;

    public GameObject mainSlot;
    public GameObject emptySlot;

    void Start() {

    }

    /// <summary>
    /// The save data must not be null. The thumbnail is looked up by the pet type's name.
    /// </summary>
    public void SetSlot(AnimalSaveData animalSaveData) {
        if (emptySlot != null)
            emptySlot.SetActive(false);
        if (mainSlot != null)
            mainSlot.SetActive(true);


        if (level != null)
            level.text = animalSaveData.animalLevel.ToString();

        if (animalName != null)
            animalName.text = animalSaveData.animalName;

        if (thumnail != null)
            thumnail.sprite = animalThumnailSpriteList.get(animalSaveData.animalType.ToString());
    }

    public void SetEmpty() {
        if (emptySlot != null)
            emptySlot.SetActive(true);
        if (mainSlot != null)
            mainSlot.SetActive(false);

    }
}
