using UnityEngine;

public class AnimalBookInviteCardSlot : MonoBehaviour
{
    public CounterSliderUI counterSliderUI;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetSlot(AnimalType animalType)
    {
        // Shows owned cards against the cards this animal's base stat entry requires; both
        // dictionaries are indexed directly, so the animal type must be present in each.
        counterSliderUI.setSliderCount((int)ResourceManager.instance.animalCardInven[animalType],
                                       (int)GameDataManager.Instance.gameData.animalBaseStatTable[animalType].cardNum);
    }

    public void SetLock()
    {
        
    }
}
