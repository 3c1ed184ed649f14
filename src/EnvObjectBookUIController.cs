/*
 * Opening the book records the garden to buy for and rebuilds one slot per envObjectTable row.
 * Each slot button opens a yes/no popup whose yes calls Buy. Buy checks the unlock condition, the
 * free slots and the price again, spends the price, places the object in that garden and closes
 * the book.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The catalogue of garden objects. An unlocked object is bought for its price and placed in the
/// garden it was opened for (the current one unless given), while that garden has a free slot of its type.
/// </summary>
public class EnvObjectBookUIController : MonoBehaviour
{
    public static EnvObjectBookUIController instance;

    public GameObject envObjectBookUI;
    public Transform slotParent;
    /// <summary>A slot with an Image, a Text for the price and a Button.</summary>
    public GameObject envObjectSlotPrefab;
    public ScriptableObjectSpriteList envObjectSpriteList;

    /// <summary>
    /// Set by openFromCage; Buy reads it, so the book must be opened before Buy is called.
    /// </summary>
    Cage targetCage;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    public void open()
    {
        openFromCage(CageManager.instance.GetCurrentCage());
    }

    public void openFromCage(Cage cage)
    {
        targetCage = cage;
        Render();
    }

    public void close()
    {
        envObjectBookUI.SetActive(false);
    }

    void Render()
    {
        envObjectBookUI.SetActive(true);
        // Clears the slots of an earlier opening so reopening doesn't add a second set.
        TransformHelper.RemoveAllChild(slotParent);
        foreach (var item in GameDataManager.Instance.gameData.envObjectTable)
        {
            // Each button's listener captures this per-slot key, so every button buys its own
            // object.
            string key = item.Key;
            EnvObjData data = item.Value;
            GameObject slot = Instantiate(envObjectSlotPrefab, slotParent);
            slot.GetComponent<Image>().sprite = envObjectSpriteList.get(key);
            slot.GetComponentInChildren<Text>().text = TextHelper.GetText(key) + " " + (int)data.priceValue;
            Button button = slot.GetComponent<Button>();
            // A locked object still shows with its price, but its button can't be pressed.
            button.interactable = CheckCondition.Check(data.checkType, data.checkValue1, data.checkValue2);
            button.onClick.AddListener(() => ConfirmBuy(key));
        }
    }

    void ConfirmBuy(string key)
    {
        msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("confirmBuyEnvObject", TextHelper.GetText(key), (int)GameDataManager.Instance.gameData.envObjectTable[key].priceValue), () => Buy(key));
    }

    public void Buy(string key)
    {
        EnvObjData data = GameDataManager.Instance.gameData.envObjectTable[key];
        // Checked again because Buy is public and can be reached without pressing a slot button.
        if (!CheckCondition.Check(data.checkType, data.checkValue1, data.checkValue2))
            return;
        // For example, a garden with 3 harvest objects and 3 allowed harvest slots is full, so the
        // player is told to buy a slot and nothing is spent.
        if (targetCage.GetEnvObjectNum(data.objType) >= targetCage.GetCurrentAllowedEnvSlot(data.objType))
        {
            msgPopupUIController.instance.open(TextHelper.GetText("BuyEnvObjectSlot"));
            return;
        }
        if (!ResourceManager.instance.IsEnoughResource(data.priceType, data.priceValue))
        {
            msgPopupUIController.instance.open(TextHelper.GetText("notEnoughResource"));
            return;
        }
        // Any price type other than gem is spent as gold.
        if (data.priceType == ResourceType.gem)
            ResourceManager.instance.SpendGem(data.priceValue);
        else
            ResourceManager.instance.spendGold(data.priceValue);

        // The new object is placed at the garden's own position.
        targetCage.BuyEnvObject(key, targetCage.transform.position);
        Debug.Log("EnvObject bought: " + key);
        close();
    }
}
