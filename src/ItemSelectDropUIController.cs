/*
 * Builds the bottom-of-screen picker for one item type and records the item the player picks. open
 * clears the old pick and old slots, then adds one toggle per key from GetItemKeys and sets the
 * touch mode that drops items on animals. Turning a toggle on calls SelectItem, which clears every
 * selected field and fills only the one for that type. Code elsewhere reads those public fields.
 * close clears them, returns touch mode to normal and raises itemSelectDropUIClosed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item picker at the bottom of the screen: lists the meals, snacks, candies or gift cards the
/// player owns, and holds the one picked for dropping on an animal.
/// </summary>
public class ItemSelectDropUIController : MonoBehaviour
{
    public static ItemSelectDropUIController instance;

    public static event Action itemSelectDropUIClosed;

    public GameObject itemSelectDropUI;
    public Transform itemSlotParent;
    public GameObject itemSlotPrefab;       // a Toggle with an ItemSlotUI in its children
    public ToggleGroup toggleGroup;

    [HideInInspector] public ItemSlotUI selectedItemSlotUI;
    [HideInInspector] public MealData selectedMeal;
    [HideInInspector] public SnackData selectedSnack;
    [HideInInspector] public CandyData selecetedCandy;
    [HideInInspector] public GiftData selecetedGift;

    void Awake()
    {
        instance = this;
        itemSelectDropUI.SetActive(false);
    }

    /// <summary>
    /// Shows one slot per item of the type and switches the touch mode that drops it on an animal.
    /// </summary>
    public void open(ItemType itemType)
    {
        // Clearing first means a pick from an earlier opening does not carry over to a different
        // item type.
        ClearSelection();
        itemSelectDropUI.SetActive(true);
        // Slots from the last opening are removed before new ones are built.
        TransformHelper.RemoveAllChild(itemSlotParent);

        foreach (string key in GetItemKeys(itemType))
        {
            GameObject go = Instantiate(itemSlotPrefab);
            go.name = key;
            // SetParent keeps the world transform by default, which can change the scale under a
            // scaled canvas. The next line resets the scale to one.
            go.transform.SetParent(itemSlotParent);
            go.GetComponent<RectTransform>().localScale = Vector3.one;

            ItemSlotUI slot = go.GetComponentInChildren<ItemSlotUI>();
            // The slot is taken from the children because the toggle is on the root of the prefab.
            slot.SetSlot(key, itemType);

            Toggle toggle = go.GetComponent<Toggle>();
            toggle.group = toggleGroup;
            // isOn is set to false before the listener is added, so this line does not fire a
            // selection.
            toggle.isOn = false;
            toggle.onValueChanged.AddListener((on) =>
            {
                // key and slot are the values from this loop pass, because a foreach variable is
                // new on each pass. The listener ignores the off event that the ToggleGroup sends
                // to the slot that was picked before.
                if (on) SelectItem(key, itemType, slot);
            });
        }

        // Candy and gift have their own touch modes. Food, meal and snack all use eat.
        if (itemType == ItemType.candy)
            InputManager.setMode(TouchMode.candy);
        else if (itemType == ItemType.gift)
            InputManager.setMode(TouchMode.gift);
        else
            InputManager.setMode(TouchMode.eat);
    }

    public void close()
    {
        itemSelectDropUI.SetActive(false);
        ClearSelection();
        InputManager.setMode(TouchMode.normal);
        if (itemSelectDropUIClosed != null)
            itemSelectDropUIClosed();
    }

    string[] GetItemKeys(ItemType itemType)
    {
        List<string> keys = new List<string>();
        if (itemType == ItemType.snack)
        {
            foreach (var item in ResourceManager.instance.SnackInventory) keys.Add(item.Key);
        }
        else if (itemType == ItemType.candy)
        {
            // Candy keys come from the full candy table in the game data, not from an inventory,
            // so every candy is listed.
            foreach (var item in GameDataManager.Instance.gameData.candyTable) keys.Add(item.Key);
        }
        else if (itemType == ItemType.gift)
        {
            // Gift keys are the card inventory's keys converted to strings. SelectItem then stores
            // them as the GiftData key.
            foreach (var item in ResourceManager.instance.animalCardInven) keys.Add(item.Key.ToString());
        }
        else
        {
            foreach (var item in ResourceManager.instance.MealInventory) keys.Add(item.Key);
        }
        return keys.ToArray();
    }

    void SelectItem(string key, ItemType itemType, ItemSlotUI slot)
    {
        ClearSelection();
        selectedItemSlotUI = slot;
        if (itemType == ItemType.meal)
            selectedMeal = GameDataManager.Instance.gameData.mealTable[key];
        else if (itemType == ItemType.snack)
            selectedSnack = GameDataManager.Instance.gameData.snackTable[key];
        else if (itemType == ItemType.candy)
            selecetedCandy = GameDataManager.Instance.gameData.candyTable[key];
        else if (itemType == ItemType.gift)
            selecetedGift = new GiftData { isCard = true, key = key };
    }

    void ClearSelection()
    {
        selectedItemSlotUI = null;
        selectedMeal = null;
        selectedSnack = null;
        selecetedCandy = null;
        selecetedGift = null;
    }
}
