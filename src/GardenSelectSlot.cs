/*
 * Sets up a garden choice button from its index. The name and the image both come from the key
 * "gardenName" plus the index, while the lock overlay and the button state follow whether
 * CageManager's cage at that index is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class GardenSelectSlot : MonoBehaviour
{
    public ScriptableObjectSpriteList gardenImageSprites;
    public Image gardenImage;
    public Text gardenName;
    public GrayDisableButton btn;
    public GameObject lockGO;
    UnityEngine.Events.UnityAction<int> onclickAction;
    int gardenIndex;

    public void Set(int gardenIndex, UnityEngine.Events.UnityAction<int> onClick)
    {
        string gardenNameString = "gardenName" + gardenIndex.ToString();

        gardenName.text =TextHelper.GetText(gardenNameString);
        gardenImage.sprite = gardenImageSprites.get(gardenNameString);
        lockGO.SetActive(!CageManager.instance.CageArray[gardenIndex].isActiveCage);
        btn.interactable = CageManager.instance.CageArray[gardenIndex].isActiveCage;
        this.gardenIndex = gardenIndex;

        // Only active gardens get a click handler, and OnClick_btn reports the stored index
        // through the stored action.
        if (CageManager.instance.CageArray[gardenIndex].isActiveCage)
        {
            onclickAction = onClick;
            btn.onClick.AddListener(OnClick_btn);
        }
    }

    public void OnClick_btn()
    {
        onclickAction(gardenIndex);
    }
}
