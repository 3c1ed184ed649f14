/*
 * Fills one shop slot from a ShopItemData and routes its purchase. Awake wires the buy button to
 * OnPrePurchase and finds the root "UI" CanvasGroup. Set then chooses between an in-app product,
 * whose result arrives through the IAPButton callbacks, and an in-game price, whose click also
 * reaches OnPurchase. The tab type decides which icon list and description are used, and
 * card-collection slots spawn animal thumbnails by tier. SetLock turns a non-IAP click into a lock
 * message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class purchaseSlotUI : MonoBehaviour
{
    public Button buyBtn;
    public IAPButton iapButton;

    public Text itemTitle;
    public Image itemIcon;
    public ScriptableObjectSpriteList itemIconList;
    public ScriptableObjectSpriteList specialOfferIconList;

    public Text price;
    public Image priceIcon;

    public Text description;

    public ScriptableObjectSpriteList resourceIconList;

    public GameObject bestMark;

    // cardCollectionInfo
    public GameObject animalSlotPrefab;
    public GameObject cardParents;
    public Transform cardParent_0;
    public Transform cardParent_1;
    public Transform cardParent_2;

    public GameObject LockGO;
    bool isLock = false;
    string lockMessage;

    private ShopItemData shopItemData;
    /// <summary>
    /// The root UI canvas group is made non-interactive during an iPhone in-app purchase and
    /// re-enabled by the complete and failed callbacks.
    /// </summary>
    private CanvasGroup rootCanvasGroup;

    private void Awake()
    {
        this.buyBtn.onClick.RemoveAllListeners();
        this.buyBtn.onClick.AddListener(this.OnPrePurchase);
        this.rootCanvasGroup = GameObject.Find("UI").GetComponent<CanvasGroup>();
    }

    public void Set(ShopItemData data, ShopTabType shopTabType)
    {
        // Card rows are hidden by default and shown again only for the card-collection tab.
        if (this.cardParents != null)
        {
            this.cardParents.SetActive(false);
        }

        if (data.IAP)
        {
            // The product id is an edition-specific prefix followed by the item key, so each
            // edition uses its own store product for the same item.
            if (GameManager.instance.gameEdition == GameEdition.StartEdition)
            {
                this.iapButton.productId = "com.lorrelin.animalgarden_se." + data.key;
            }
            else
            {
                this.iapButton.productId = "com.lorrelin.animalgarden." + data.key;
            }
            
            // In-app items hide the resource icon, and no price text is set on this path.
            this.priceIcon.enabled = false;

            this.iapButton.onPurchaseComplete.AddListener(this.OnPurchaseComplete);
            this.iapButton.onPurchaseFailed.AddListener(this.OnPurchaseFailed);
            this.iapButton.enabled = true;

            this.itemTitle.text = TextHelper.GetText(data.key);
        }
        else
        {
            this.priceIcon.enabled = true;
            this.itemTitle.text = TextHelper.GetText(data.key);
            this.priceIcon.sprite = this.resourceIconList.get(data.resourceType.ToString());
            this.price.text = data.price;
            // This is added alongside OnPrePurchase from Awake, so a click runs both;
            // OnPrePurchase does nothing for non-IAP items.
            this.buyBtn.onClick.AddListener(OnPurchase);
        }
        
        if (shopTabType == ShopTabType.specialOffer)
        {
            this.itemIcon.sprite = this.specialOfferIconList.get(data.key);
            this.description.text = TextHelper.GetText("description_" + data.key);

            // The Start Edition swaps in its own description for the start package.
            if (GameManager.instance.gameEdition == GameEdition.StartEdition)
            {
                if (data.key == "startpackage")
                {
                    this.description.text = TextHelper.GetText("description_" + "startpackage_SE");
                }          
            }
        }
        else if (shopTabType == ShopTabType.cardCollection)
        {
            // Only the part of the key before the first '#' picks the icon; the description uses
            // the full key.
            string[] itemNameArray = data.key.Split('#');
            this.itemIcon.sprite = this.specialOfferIconList.get(itemNameArray[0]);
            this.description.text = TextHelper.GetText("description_" + data.key);
            this.cardParents.SetActive(true);

            // Old thumbnails are removed first so a reused slot does not keep animals from a
            // previous item.
            TransformHelper.RemoveAllChild(cardParent_0);
            TransformHelper.RemoveAllChild(cardParent_1);
            TransformHelper.RemoveAllChild(cardParent_2);
            // Builds three rows for the min tier, the next tier and the max tier, e.g. minTier 2
            // and maxTier 4 give rows for tiers 2, 3 and 4.
            this.RenderAnimalTumnailSlot(cardParent_0, data.minTier);
            this.RenderAnimalTumnailSlot(cardParent_1, data.minTier + 1);
            this.RenderAnimalTumnailSlot(cardParent_2, data.maxTier);
        }
        else if(shopTabType == ShopTabType.resourceBuy)
        {
            this.itemIcon.sprite = this.itemIconList.get(data.key);
        }
        
        this.bestMark.SetActive(data.bestMark);
        // Stored last; OnPrePurchase and OnPurchase read it, so Set must run before the button is
        // pressed.
        this.shopItemData = data;
    }

    public void SetLock(string lockMessage)
    {
        LockGO.SetActive(true);
        isLock = true;
        this.lockMessage = lockMessage;
        // GetComponentsInChildren without arguments skips inactive objects, so gray images under
        // hidden children keep their colors.
        GrayImageUI[] grayImags = GetComponentsInChildren<GrayImageUI>();
        foreach (var grayImg in grayImags)
        {
            grayImg.setGray();
        }
    }

    void RenderAnimalTumnailSlot(Transform parent, int tier)
    {
        // Picks every entry of the base stat table whose tier matches; each match becomes one
        // thumbnail set up with that entry's key.
        var query = from animal in GameDataManager.Instance.gameData.animalBaseStatTable where animal.Value.tier == tier select animal;

        int i = 0;
        foreach (var item in query)
        {
            GameObject slot_GO = Instantiate(animalSlotPrefab, parent);
            // The local transform is reset so each thumbnail sits in its row at unit scale with no
            // rotation.
            slot_GO.GetComponent<RectTransform>().localScale = Vector3.one;
            slot_GO.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            slot_GO.GetComponent<RectTransform>().localPosition = Vector3.zero;
            slot_GO.GetComponent<AnimalBookThumnailSlot>().SetSlot(item.Key, true);
            i++;
        }
    }

    private void OpenLockCondition()
    {
        Debug.Log("lockCondition");
    }

    public void OnPrePurchase()
    {
        if (this.shopItemData.IAP == true)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Blocks all UI input on iPhone until OnPurchaseComplete or OnPurchaseFailed turns
                // it back on.
                this.rootCanvasGroup.interactable = false;
            }
        }
    }

    public void OnPurchase()
    {
        // A locked slot shows its stored message at the slot's position instead of selecting the
        // item.
        if (isLock)
        {
            LockConditionUIController.instance.OpenLockMode(lockMessage, transform.position);
        }
        else
            ShopUIController.instance.OnSelectShopItem(this.shopItemData);
    }

    public void OnPurchaseComplete(Product product)
    {
        // 인앱결제 성공시
        ShopUIController.instance.OnSelectShopItem(this.shopItemData);
        // Confirms the item just selected from this slot, then closes the system message and
        // restores UI input.
        ShopManager.instance.OnPurchaseConfirm();

        CentralSystemMessageUIcontroller.instance.close();
        this.rootCanvasGroup.interactable = true;
        Debug.LogFormat("OnPurchaseComplete: {0}", product.definition.id);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason p)
    {
        // Input is restored on failure as well, and no item is selected or confirmed.
        this.rootCanvasGroup.interactable = true;
        Debug.LogFormat("OnPurchaseFailed: {0} / Reason: {1}", product.definition.id, p);
    }
}
