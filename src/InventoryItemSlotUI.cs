/*
 * Fills one inventory slot prefab for a single kind of item: each Set method turns on the section
 * that kind needs, fills its text and sprite from key lookups, and shows a count. Awake hides the
 * main, sub and card sections and both icon images, so a slot shows only what its Set call
 * enables; the special-invite section and the count object are left as the prefab has them. Meal
 * and snack use the icon beside the sub-info bonus, food and other keys use the plain icon, and
 * costume parts replace the icon with a spawned part prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemSlotUI : MonoBehaviour
{
    [Header("mainInfo")]
    public GameObject mainInfoGO;
    public Text itemName;
    public Image itemIcon_withSubInfo;
    public Image itemIcon_withoutSubInfo;
    /// <summary>
    /// Looked up by the item key string; this list serves every item kind except environment
    /// objects, which use envObjectSpriteList below.
    /// </summary>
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
        // The Set methods only switch sections on, never off, so calling a second Set method of a
        // different kind leaves both sections visible.
        mainInfoGO.SetActive(false);
        CardInfoGO.SetActive(false);
        subInfoGO.SetActive(false);
        itemIcon_withSubInfo.enabled = false;
        itemIcon_withoutSubInfo.enabled = false;
    }

    public void SetMealData(MealData data, int amount)
    {
        mainInfoGO.SetActive(true);
        subInfoGO.SetActive(true);
        itemIcon_withSubInfo.enabled = true;
        // Renames the slot's GameObject to the item key; the same key drives the label and icon
        // lookups below.
        name = data.key;
        itemName.text = TextHelper.GetText(data.key);
        itemIcon_withSubInfo.sprite = itemIconList.get(data.key);
        // The bonus gets an explicit plus sign, e.g. bonus_amount 5 becomes "+5"; the bonus icon
        // is looked up by the enum value's name.
        subInfoValue.text = "+" + data.bonus_amount.ToString();
        subInfoIcon.sprite = animalStatbonusIconList.get(data.animalStatBonusType.ToString());

        // A single item hides the counter; any other amount, including 0, shows "X n", e.g. amount
        // 3 becomes "X 3".
        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    /// <summary>
    /// Same layout as SetMealData, reading the same fields from SnackData.
    /// </summary>
    public void SetSnackData(SnackData data, int amount)
    {
        mainInfoGO.SetActive(true);
        subInfoGO.SetActive(true);
        itemIcon_withSubInfo.enabled = true;

        name = data.key;
        itemName.text = TextHelper.GetText(data.key);
        itemIcon_withSubInfo.sprite = itemIconList.get(data.key);
        subInfoValue.text = "+" + data.bonus_amount.ToString();
        subInfoIcon.sprite = animalStatbonusIconList.get(data.animalStatBonusType.ToString());

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    public void SetFoodData(FoodData data, int amount)
    {
        mainInfoGO.SetActive(true);
        // Food has no sub-info, so the icon without the sub-info strip is used and subInfoGO stays
        // hidden.
        itemIcon_withoutSubInfo.enabled = true;

        name = data.key;
        itemName.text = TextHelper.GetText(data.key);
        itemIcon_withoutSubInfo.sprite = itemIconList.get(data.key);

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    /// <summary>
    /// Takes the raw key string instead of a data object; that key serves as the object name, the
    /// text key and the icon key.
    /// </summary>
    public void SetETC_ItemData(string data, int amount)
    {
        mainInfoGO.SetActive(true);
        itemIcon_withoutSubInfo.enabled = true;

        name = data;
        itemName.text = TextHelper.GetText(data);
        itemIcon_withoutSubInfo.sprite = itemIconList.get(data);

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    public void SetETC_EnvObjectData(string data, int amount)
    {
        mainInfoGO.SetActive(true);
        itemIcon_withoutSubInfo.enabled = true;

        name = data;
        itemName.text = TextHelper.GetText(data);
        // Environment objects take their sprite from envObjectSpriteList instead of itemIconList.
        itemIcon_withoutSubInfo.sprite = envObjectSpriteList.get(data);

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    public void SetAnimalCardData(AnimalType data, int amount)
    {
        // Card slots show only the portrait, keyed by the AnimalType enum name; mainInfoGO and the
        // item name stay hidden.
        CardInfoGO.SetActive(true);
        name = data.ToString();
        animalPortrait.sprite = portraitIconList.get(data.ToString());

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    public void SetSpecialInviteData(AnimalType data, int amount)
    {
        // Works like the card slot but on the special-invite section, which Awake does not hide.
        SpecialInviteGO.SetActive(true);
        name = data.ToString();
        animalPortrait_SpecialInvite.sprite = portraitIconList.get(data.ToString());

        if (amount == 1)
        {
            amountGO.SetActive(false);
        }
        else
        {
            amountGO.SetActive(true);
            amountText.text = "X " + amount.ToString();
        }
    }

    public void SetCostumePartsData(string partsKeyAndColorIndex, int amount)
    {
        mainInfoGO.SetActive(true);
        // Both icons are switched off because the spawned part prefab takes the icon's place under
        // partTrasfomParent.
        itemIcon_withSubInfo.enabled = false;
        itemIcon_withoutSubInfo.enabled = false;

        // Only the text before the first '#' is the prefab key; the full string still goes to the
        // name helper and the color setter. A string without '#' gives a one-element array holding
        // the whole string.
        string[] keyParseArray = partsKeyAndColorIndex.Split('#');

        itemName.text = CostumeHelper.GetCostumePartName(partsKeyAndColorIndex);

        GameObject partPrefab = costumePartsGOList.get(keyParseArray[0]);
        GameObject costumePart = Instantiate(partPrefab);

        CostumePartUI costumeUISlot = costumePart.GetComponent<CostumePartUI>();
        // SetParent keeps the world transform by default, so scale, rotation and position are
        // reset afterward to place the part at the parent's local origin at unit size.
        costumePart.transform.SetParent(partTrasfomParent);
        costumePart.GetComponent<RectTransform>().localScale = Vector3.one;
        costumePart.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        costumePart.GetComponent<RectTransform>().localPosition = Vector3.zero;
        costumeUISlot.SetColor_partsKeyAndColorIndex(partsKeyAndColorIndex);

        // This is the only method that checks amountGO for null, so the counter may be absent on
        // costume-part slots; amountText is touched only when it exists.
        if (amountGO != null)
        {
            if (amount == 1)
            {
                amountGO.SetActive(false);
            }
            else
            {
                amountGO.SetActive(true);
                amountText.text = "X " + amount.ToString();
            }
        }
    }

    public void OnButtonDown()
    {
    }
}
