using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An animal's portrait in the animal book and in previews; an animal the player has no card of
/// shows as a dark silhouette unless showAlways is set. A tap opens the book at the animal.
/// </summary>
public class AnimalBookThumnailSlot : MonoBehaviour
{
    public Image portrait;
    public ScriptableObjectSpriteList animalPortraitList;
    public Button button;

    AnimalType animalType;

    public void SetSlot(AnimalType animalType, bool showAlways)
    {
        this.animalType = animalType;
        portrait.sprite = animalPortraitList.get(animalType.ToString());
        ScInt cards;
        bool known = showAlways || (ResourceManager.instance.animalCardInven.TryGetValue(animalType, out cards) && cards > 0);
        portrait.color = known ? Color.white : new Color(0f, 0f, 0f);
        button.interactable = true;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClicked);
    }

    public void SetBtnDisable()
    {
        button.interactable = false;
        button.onClick.RemoveAllListeners();
    }

    void OnClicked()
    {
        AnimalBookUIController.instance.openAtAnimal(animalType);
    }
}
