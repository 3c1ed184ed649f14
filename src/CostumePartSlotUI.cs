/*
 * Shows one costume part cell: SetPartSlotUI spawns the part's prefab under partTrasfomParent and
 * tints it, or shows a question mark when the count is zero or less, and sets a count label. The
 * action button and the stat bonus badge start hidden in Awake and appear only when their setters
 * are called.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CostumePartSlotUI : MonoBehaviour
{
    public Text numText;
    public Transform partTrasfomParent;
    public ScriptableObjectGameObjectList costumePartsGOList;
    public Image SlotBG;
    public Text questionMark;
    public GameObject statBonusGO;
    public Image statImage;
    public ScriptableObjectSpriteList statIconList;
    public Text bonusStatText;
    public GameObject actionBtnGO;
    public Button actionBtn;

    private string costumePartNameAndColorIndex;

    private void Awake()
    {
        if(actionBtnGO!=null)
            actionBtnGO.SetActive(false);
        if (statBonusGO != null)
            statBonusGO.SetActive(false);
    }

    /// <summary>
    /// The key is stored and also captured in the click closure, which passes it back to onClick.
    /// </summary>
    public void SetActionBtn(string costumePartNameAndColorIndex, UnityAction<string> onClick)
    {
        this.costumePartNameAndColorIndex = costumePartNameAndColorIndex;
        actionBtnGO.SetActive(true);
        actionBtn.onClick.RemoveAllListeners();
        actionBtn.onClick.AddListener(() =>
        {
            onClick(costumePartNameAndColorIndex);
        });
    }

    public void SetStatBonus(string statBonusType, float statbonusNum)
    {
        statBonusGO.SetActive(true);
        statImage.sprite = statIconList.get(statBonusType);
        // F1 gives one decimal place, so a bonus of 1.5 shows as +1.5.
        bonusStatText.text = "+"+statbonusNum.ToString("F1");
    }

    public void SetPartSlotUI(string key, int num, string colorcode)
    {
        // Each positive-count call instantiates a new part under the parent and resets its local
        // scale, rotation and position, so it sits centered at unit size.
        if(num > 0)
        {
            GameObject GO = costumePartsGOList.get(key);
            GameObject costumPart = Instantiate(GO) as GameObject;
            costumPart.transform.SetParent(partTrasfomParent);
            costumPart.GetComponent<RectTransform>().localScale = Vector3.one;
            costumPart.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            costumPart.GetComponent<RectTransform>().localPosition = Vector3.zero;
            CostumePartUI costumePartUI = costumPart.GetComponent<CostumePartUI>();
            costumePartUI.SetColor(colorcode);
            questionMark.enabled = false;
        }
        else
        {
            questionMark.enabled = true;
        }

        // Counts of one or less show no label; a count of 3 shows as x3.
        if (num <= 1)
        {
            numText.text = string.Empty;
        }
        else
        {
            numText.text = "x" + num.ToString();
        }
    }
}
