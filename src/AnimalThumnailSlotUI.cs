/*
 * Drives one animal thumbnail slot that can show one of several faces: an animal's level, name and
 * picture, an empty slot, a locked slot, or a slot for sale. Each Set method toggles the main,
 * empty, lock and buy child objects for its face. Where it wires a button, it clears earlier
 * runtime listeners first, so a reused slot reports only the newest callback. SetSlot null-checks
 * its references so it also works on prefabs that lack some parts, while the other setters expect
 * them all to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimalThumnailSlotUI : MonoBehaviour
{
    public GameObject levelGO;
    public Text level;
    public Text animalName;
    public Image thumnail;

    public Text infoText;
    public ScriptableObjectSpriteList animalThumnailSpriteList;

    public GameObject mainSlot;
    public GameObject emptySlot;
    public GameObject lockSlot;
    public Button thumnailBtn;
    public Button emptyBtn;
    public Button lockBtn;

    [Header("ForBuySlot")]
    public GameObject buySlot;
    public Button buyBtn;
    public Image resourceTypeIcon;
    public Text priceText;
    public ScriptableObjectSpriteList resourceIconList;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// Switches to the main face; the thumbnail sprite is looked up by the animal type's enum name.
    /// </summary>
    public void SetSlot(AnimalStat animalStat)
    {
        if(lockSlot!=null)
            lockSlot.SetActive(false);
        if (emptySlot != null)
            emptySlot.SetActive(false);
        if (mainSlot != null)
            mainSlot.SetActive(true);

        if (levelGO != null)
        {
            // Teacher-type animals show no level.
            if(animalStat.baseStat.animalInviteType == AnimalInviteType.teacher)
            {
                levelGO.SetActive(false);
            }
            else
            {
                levelGO.SetActive(true);
            }
        }
        if(level!=null)
            level.text = animalStat.data.animalLevel.ToString();
        if(animalName!=null)
            animalName.text = animalStat.data.animalName;
        if (thumnail != null)
            thumnail.sprite = animalThumnailSpriteList.get(animalStat.data.animalType.ToString());
    }

    /// <summary>
    /// The stat is captured in the closure, so a click reports the animal passed here, not one
    /// passed to a later SetSlot call.
    /// </summary>
    public void SetThumnailSlotBtn(UnityAction<AnimalStat> OnThumnailBtnClicked, AnimalStat animalStat)
    {
        thumnailBtn.onClick.RemoveAllListeners();
        thumnailBtn.onClick.AddListener(() => 
        {
            OnThumnailBtnClicked(animalStat);
        });
    }

    public void SetLockSlot(UnityAction<int> OnlockBtnClicked, int slotNum)
    {
        emptySlot.SetActive(true);
        mainSlot.SetActive(false);
        lockSlot.SetActive(true);
        lockBtn.onClick.RemoveAllListeners();
        lockBtn.onClick.AddListener(() =>
        {
            OnlockBtnClicked(slotNum);
        });
    }

    public void SetEmptySlot(UnityAction OnEmptyBtnClicked)
    {
        // A null callback leaves the empty button's existing listeners in place, but the empty
        // face is still shown.
        if (OnEmptyBtnClicked != null)
        {
            emptyBtn.onClick.RemoveAllListeners();
            emptyBtn.onClick.AddListener(() =>
            {
                OnEmptyBtnClicked();
            });
        }

        emptySlot.SetActive(true);
        mainSlot.SetActive(false);
        lockSlot.SetActive(false);
    }

    /// <summary>
    /// Uses the empty face as the backdrop with the buy panel on top; the icon is looked up by the
    /// resource type's name, and a click reports slotNum.
    /// </summary>
    public void SetBuySlot(ResourceType resourceType, int price, UnityAction<int> OnBuyBtnClicked, int slotNum)
    {
        emptySlot.SetActive(true);
        mainSlot.SetActive(false);
        lockSlot.SetActive(false);
        buySlot.SetActive(true);

        resourceTypeIcon.sprite = resourceIconList.get(resourceType.ToString());
        priceText.text = price.ToString();
        buyBtn.onClick.RemoveAllListeners();
        buyBtn.onClick.AddListener(() =>
        {
            OnBuyBtnClicked(slotNum);
        });
    }
}
