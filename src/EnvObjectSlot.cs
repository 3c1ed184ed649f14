/*
 * Shows one garden-popup slot in one of four states: a placed object, an empty slot, a locked slot
 * or a slot for sale. Each Set method picks its state through ShowOnly, fills in icon and text,
 * and rebinds that state's button. It clears the button's earlier listeners first, so a reused
 * slot fires only the latest callback. The slot does no work of its own on a click; it passes the
 * object or slot number back to the caller's action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// One slot of the garden popup's harvest or landscape list: a placed object (with a button that
/// moves it to the inventory), an empty slot, a locked slot, or a slot for sale.
/// </summary>
public class EnvObjectSlot : MonoBehaviour
{
    public Image envObjectIcon;
    public Text envPoint;
    public Text level;
    public ScriptableObjectSpriteList envObjectIconSpriteList;

    public GameObject mainSlot;
    public GameObject emptySlot;
    public GameObject lockSlot;
    public Button moveToInvenBtn;
    public Button emptyBtn;
    public Button lockBtn;
    public Text emptyText;

    [Header("ForBuySlot")]
    public GameObject buySlot;
    public Button buyBtn;
    public Image resourceTypeIcon;
    public Text priceText;
    public ScriptableObjectSpriteList resourceIconList;

    /// <summary>
    /// The empty background stays on under the lock and buy states, which draw over it; only the
    /// placed-object state hides it.
    /// </summary>
    void ShowOnly(GameObject shown)
    {
        mainSlot.SetActive(shown == mainSlot);
        emptySlot.SetActive(shown == emptySlot || shown == lockSlot || shown == buySlot);
        lockSlot.SetActive(shown == lockSlot);
        buySlot.SetActive(shown == buySlot);
    }

    public void SetEnvObjSlot(EnvObject envObject, UnityAction<EnvObject> onMoveToInvenClicked)
    {
        ShowOnly(mainSlot);
        envObjectIcon.sprite = envObjectIconSpriteList.get((string)envObject.data.key);
        envPoint.text = "+ " + envObject.data.envPoint;
        // Level text is optional, so a slot without one shows no level.
        if (level != null)
        {
            level.text = envObject.level.ToString();
        }
        moveToInvenBtn.onClick.RemoveAllListeners();
        moveToInvenBtn.onClick.AddListener(() =>
        {
            onMoveToInvenClicked(envObject);
        });
    }

    /// <summary>The type tells which list the slot is in; the click opens the object book.</summary>
    public void SetEmptySlot(EnvObjType type, UnityAction onEmptyClicked)
    {
        ShowOnly(emptySlot);
        // The text key is "emptySlot_" followed by the name of the type.
        emptyText.text = TextHelper.GetText("emptySlot_" + type.ToString());
        emptyBtn.onClick.RemoveAllListeners();
        emptyBtn.onClick.AddListener(onEmptyClicked);
    }

    public void SetLockSlot(UnityAction<int> onLockClicked, int slotNum)
    {
        ShowOnly(lockSlot);
        lockBtn.onClick.RemoveAllListeners();
        // slotNum is captured here, so the click reports which slot was pressed.
        lockBtn.onClick.AddListener(() =>
        {
            onLockClicked(slotNum);
        });
    }

    public void SetBuySlot(ResourceType resourceType, int price, UnityAction<int> onBuyClicked, int slotNum)
    {
        ShowOnly(buySlot);
        resourceTypeIcon.sprite = resourceIconList.get(resourceType.ToString());
        priceText.text = price.ToString();
        buyBtn.onClick.RemoveAllListeners();
        buyBtn.onClick.AddListener(() =>
        {
            onBuyClicked(slotNum);
        });
    }
}
