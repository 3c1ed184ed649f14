/*
 * Fills one item slot for an item key and type: name, sprite, price or remaining count, and a
 * bonus line. SetSlot stores the key and type so UpdateUI can redraw with current inventory
 * counts, and GetRemainNum returns the count read on the last draw. Each item type reads its own
 * inventory dictionary and data table. Except for buyable food, a zero count greys the icon and
 * disables the draggable copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotUI : MonoBehaviour
{
    /// <summary>
    /// itemSpriteList is looked up by item key, animalStatBonusList by the bonus type name.
    /// </summary>
    public ScriptableObjectSpriteList itemSpriteList;
    public ScriptableObjectSpriteList animalStatBonusList;

    private string currentItemKey;
    private ItemType currentItemType;

    public GameObject priceUI;
    public GameObject itemInfoUI; // 먹이아이템인 경우 아이템의 효과를 보여줌
    public GameObject remainUI;// 이벤트 고양이 카드처럼 재화로 살수는 없는데 남은 양을 보여줌

    public Text itemName;
    public Image itemImage;
    public Image dragableItemImage;
    public Text priceText;
    public Text remainText;

    public Text itemInfoText;
    public Image itemInfoIcon;

    /// <summary>
    /// Count read on the last SetSlot; it stays 0 until a slot has been set.
    /// </summary>
    private int remainNum = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void UpdateUI()
    {
        // Redraws with the stored key and type, so it assumes SetSlot has already run once.
        SetSlot(this.currentItemKey, this.currentItemType);
    }

    public int GetRemainNum()
    {
        return this.remainNum;
    }

    public void SetSlot(string itemKey, ItemType itemType)
    {
        currentItemKey = itemKey;
        currentItemType = itemType;

        // The item key doubles as the text key for the name; gift slots clear the name further
        // down.
        itemName.text = TextHelper.GetText(itemKey);
        itemImage.sprite = itemSpriteList.get(currentItemKey);
        dragableItemImage.sprite = itemImage.sprite;
        // Each redraw starts owned-looking; a zero count below greys it again.
        itemImage.GetComponent<GrayImageUI>().setNormal();
        dragableItemImage.enabled = true;

        if (itemType == ItemType.food)
        {
            // Food shows its price and weight bonus from the food table and always writes the
            // count text.
            var foodData = GameDataManager.Instance.gameData.foodTable[currentItemKey];

            if (foodData == null)
            {
                Debug.LogErrorFormat("foodData가 널입니다.  currentItemKey: {0}", currentItemKey);
            }

            priceText.text = foodData.price.ToString();

            itemInfoText.text = foodData.weightBonus.ToString() + "Kg";

            {
                // The count is read by the table entry's own key.
                remainNum = ResourceManager.instance.FoodInventory[foodData.key];
                remainText.text = "x" + remainNum.ToString();
            }

            // Buyable food shows the price and hides the count, and is never greyed even at zero.
            if (foodData.buyable)
            {
                remainUI.SetActive(false);
                priceUI.SetActive(true);
            }
            else//정원에서 배우기로만 얻을수 있는 음식
            {
                priceUI.SetActive(false);
                remainUI.SetActive(true);
                if (remainNum > 0)
                {
                    priceUI.SetActive(false);
                }
                else
                {
                    // A zero count greys the icon and hides the draggable copy.
                    this.itemImage.GetComponent<GrayImageUI>().setGray();
                    this.dragableItemImage.enabled = false;
                }
            }
        }
        else if (itemType == ItemType.meal)
        {
            // Meals show no price, show the bonus icon, and write a bonus text only for animalExp
            // (plain number) and weight (with "Kg"); for other bonus types the text is not
            // assigned here.
            priceUI.SetActive(false);
            itemInfoUI.SetActive(true);
            remainNum = ResourceManager.instance.MealInventory[itemKey];
            remainText.text = "x" + remainNum.ToString();

            MealData mealData = GameDataManager.Instance.gameData.mealTable[currentItemKey];
            itemInfoIcon.sprite = animalStatBonusList.get(mealData.animalStatBonusType.ToString());

            if (mealData.animalStatBonusType == AnimalStatBonusType.animalExp)
            {
                itemInfoText.text = mealData.bonus_amount.ToString();
            }
            else if (mealData.animalStatBonusType == AnimalStatBonusType.weight)
            {
                itemInfoText.text = mealData.bonus_amount.ToString()+"Kg";
            }

            if (remainNum > 0)
            {
                priceUI.SetActive(false);
            }
            else
            {
                this.itemImage.GetComponent<GrayImageUI>().setGray();
                this.dragableItemImage.enabled = false;
            }
        }
        else if (itemType == ItemType.snack)
        {
            priceUI.SetActive(false);
            itemInfoUI.SetActive(true);

            remainNum = ResourceManager.instance.SnackInventory[itemKey];
            remainText.text = "x" + remainNum.ToString();

            SnackData snackData = GameDataManager.Instance.gameData.snackTable[currentItemKey];
            itemInfoIcon.sprite = animalStatBonusList.get(snackData.animalStatBonusType.ToString());

            // Snacks write a bonus text only for the all and weight bonus types.
            if (snackData.animalStatBonusType == AnimalStatBonusType.all)
            {
                itemInfoText.text = snackData.bonus_amount.ToString();
            }
            else if (snackData.animalStatBonusType == AnimalStatBonusType.weight)
            {
                itemInfoText.text = snackData.bonus_amount.ToString()+"Kg";
            }

            if (remainNum > 0)
            {
                priceUI.SetActive(false);
            }
            else
            {
                this.itemImage.GetComponent<GrayImageUI>().setGray();
                this.dragableItemImage.enabled = false;
            }
        }
        else if (itemType == ItemType.candy)
        {
            // Candy hides the bonus line and takes its count from ETCInventory.
            priceUI.SetActive(false);

            itemInfoUI.SetActive(false);

            remainNum = ResourceManager.instance.ETCInventory[itemKey];
            remainText.text = "x" + remainNum.ToString();

            if (remainNum > 0)
            {
                priceUI.SetActive(false);
            }
            else
            {
                this.itemImage.GetComponent<GrayImageUI>().setGray();
                this.dragableItemImage.enabled = false;
            }
        }
        else if (itemType == ItemType.gift)
        {
            priceUI.SetActive(false);

            itemInfoUI.SetActive(false);
            // Gift slots show no name; the item key must be an AnimalType name, since Enum.Parse
            // throws otherwise, and the count comes from the animal card inventory.
            itemName.text = string.Empty;

            remainNum = ResourceManager.instance.animalCardInven[(AnimalType)System.Enum.Parse(typeof(AnimalType), itemKey)];
            remainText.text = "x" + remainNum.ToString();

            if (remainNum > 0)
            {
                priceUI.SetActive(false);
            }
            else
            {
                this.itemImage.GetComponent<GrayImageUI>().setGray();
                this.dragableItemImage.enabled = false;
            }
        }
    }
}
