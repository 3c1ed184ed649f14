using UnityEngine;
using UnityEngine.UI;

public class InventoryItemSlotUI : MonoBehaviour
{
    [Header("mainInfo")]
    public GameObject mainInfoGO;
    public Text itemName;
    public Image itemIcon_withSubInfo;
    public Image itemIcon_withoutSubInfo;
    public ScriptableObjectSpriteList itemIconList;
    public ScriptableObjectSpriteList envObjectSpriteList;

    [Header("subInfo")]
    public GameObject subInfoGO;
    public Text subInfoValue;
    public Image subInfoIcon;
    public ScriptableObjectSpriteList animalStatbonusIconList;

    [Header("cardInfo")]
    public GameObject CardInfoGO;
    public Image animalPortrait;
    public ScriptableObjectSpriteList portraitIconList;

    [Header("specialInviteInfo")]
    public GameObject SpecialInviteGO;
    public Image animalPortrait_SpecialInvite;

    [Header("costumePartsInfo")]
    public Transform partTrasfomParent;
    public ScriptableObjectGameObjectList costumePartsGOList;

    [Header("amount")]
    public GameObject amountGO;
    public Text amountText;

    // Slot Init
    private void Awake()
    {
        this.mainInfoGO.SetActive(false);
        this.CardInfoGO.SetActive(false);
        this.subInfoGO.SetActive(false);
        this.itemIcon_withSubInfo.enabled = false;
        this.itemIcon_withoutSubInfo.enabled = false;
    }

    public void SetMealData(MealData data, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.subInfoGO.SetActive(true);
        this.itemIcon_withSubInfo.enabled = true;
        this.name = data.key;
        this.itemName.text = TextHelper.GetText(data.key);
        this.itemIcon_withSubInfo.sprite = this.itemIconList.get(data.key);
        this.subInfoValue.text = "+" + data.bonus_amount.ToString();
        this.subInfoIcon.sprite = this.animalStatbonusIconList.get(data.animalStatBonusType.ToString());

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetSnackData(SnackData data, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.subInfoGO.SetActive(true);
        this.itemIcon_withSubInfo.enabled = true;

        this.name = data.key;
        this.itemName.text = TextHelper.GetText(data.key);
        this.itemIcon_withSubInfo.sprite = this.itemIconList.get(data.key);
        this.subInfoValue.text = "+" + data.bonus_amount.ToString();
        this.subInfoIcon.sprite = this.animalStatbonusIconList.get(data.animalStatBonusType.ToString());

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetFoodData(FoodData data, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.itemIcon_withoutSubInfo.enabled = true;

        this.name = data.key;
        this.itemName.text = TextHelper.GetText(data.key);
        this.itemIcon_withoutSubInfo.sprite = this.itemIconList.get(data.key);

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetETC_ItemData(string data, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.itemIcon_withoutSubInfo.enabled = true;

        this.name = data;
        this.itemName.text = TextHelper.GetText(data);
        this.itemIcon_withoutSubInfo.sprite = this.itemIconList.get(data);

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetETC_EnvObjectData(string data, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.itemIcon_withoutSubInfo.enabled = true;

        this.name = data;
        this.itemName.text = TextHelper.GetText(data);
        this.itemIcon_withoutSubInfo.sprite = this.envObjectSpriteList.get(data);

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetAnimalCardData(AnimalType data, int amount)
    {
        this.CardInfoGO.SetActive(true);
        this.name = data.ToString();
        this.animalPortrait.sprite = this.portraitIconList.get(data.ToString());

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetSpecialInviteData(AnimalType data, int amount)
    {
        this.SpecialInviteGO.SetActive(true);
        this.name = data.ToString();
        this.animalPortrait_SpecialInvite.sprite = this.portraitIconList.get(data.ToString());

        if (amount == 1)
        {
            this.amountGO.SetActive(false);
        }
        else
        {
            this.amountGO.SetActive(true);
            this.amountText.text = "X " + amount.ToString();
        }
    }

    public void SetCostumePartsData(string partsKeyAndColorIndex, int amount)
    {
        this.mainInfoGO.SetActive(true);
        this.itemIcon_withSubInfo.enabled = false;
        this.itemIcon_withoutSubInfo.enabled = false;

        string[] keyParseArray = partsKeyAndColorIndex.Split('#');

        this.itemName.text = CostumeHelper.GetCostumePartName(partsKeyAndColorIndex);

        GameObject noramlGO = this.costumePartsGOList.get(keyParseArray[0]);
        GameObject costumePart = Instantiate(noramlGO) as GameObject;

        CostumePartUI costumeUISlot = costumePart.GetComponent<CostumePartUI>();
        costumePart.transform.SetParent(this.partTrasfomParent);
        costumePart.GetComponent<RectTransform>().localScale = Vector3.one;
        costumePart.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        costumePart.GetComponent<RectTransform>().localPosition = Vector3.zero;
        costumeUISlot.SetColor_partsKeyAndColorIndex(partsKeyAndColorIndex);

        if (this.amountGO != null)
        {
            if (amount == 1)
            {
                this.amountGO.SetActive(false);
            }
            else
            {
                this.amountGO.SetActive(true);
                this.amountText.text = "X " + amount.ToString();
            }
        }
    }

    public void OnButtonDown()
    {
    }
}
