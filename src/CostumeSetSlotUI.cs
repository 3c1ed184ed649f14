/*
 * Builds a costume set card. Each fill method sets the set's sprite and localized name, clears the
 * parts container, and then instantiates one CostumePartSlotUI per part. SetCostume takes owned
 * counts and the last chosen colour from CostumeSetUIData and can show the gifted tag.
 * SetAllCostumePart lists every part in its first colour with a click handler.
 * SetEquippedCostumeSetSlot marks which parts an animal wears and shows their bonus.
 * costumeSetName holds the set drawn last, and the action button reports it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/**
 * @brief 코스튬 첫화면 슬롯
 */
public class CostumeSetSlotUI : MonoBehaviour
{
    public Image costumeSetImage;
    public Transform costumePartsTransformParent;
    public GameObject costumePartSlotUIPrefab;
    public ScriptableObjectSpriteList costumeSetImageSpriteList;
    public Text setName;

    public GameObject actionBtnGO;
    public Button actionBtn;
    public GameObject giftedTagGO;

    private string costumeSetName;

    private void Awake()
    {
        if (actionBtnGO != null)
            actionBtnGO.SetActive(false);
        if (giftedTagGO != null)
            giftedTagGO.SetActive(false);
    }

    /// <summary>
    /// The closure reads costumeSetName at click time rather than when the handler is wired, so it
    /// reports whichever set was drawn last.
    /// </summary>
    public void SetActionBtn(UnityAction<string> onClick)
    {
        actionBtnGO.SetActive(true);
        actionBtn.onClick.RemoveAllListeners();
        actionBtn.onClick.AddListener(() =>
        {
            onClick(costumeSetName);
        });
    }

    public void SetCostume(string costumeSetName, CostumeSetUIData costumeUIdata)
    {
        this.costumeSetName = costumeSetName;
        costumeSetImage.sprite = costumeSetImageSpriteList.get(costumeSetName);
        setName.text = TextHelper.GetText(costumeSetName);
        // Clearing first stops part cells from piling up when a card is refilled.
        TransformHelper.RemoveAllChild(costumePartsTransformParent);
        foreach (KeyValuePair<string, int> parts in costumeUIdata.partsData)
        {
            GameObject costumePartSlotUIGO = Instantiate(costumePartSlotUIPrefab) as GameObject;
            costumePartSlotUIGO.transform.SetParent(costumePartsTransformParent);
            costumePartSlotUIGO.GetComponent<RectTransform>().localScale = Vector3.one;
            costumePartSlotUIGO.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            costumePartSlotUIGO.GetComponent<RectTransform>().localPosition = Vector3.zero;
            CostumePartSlotUI costumePartSlotUI = costumePartSlotUIGO.GetComponent<CostumePartSlotUI>();

            // The colour is found in two steps: lastItemsColorCodeIndex gives this part's index,
            // say 2, and that index picks the code from the part's colorCode table.
            costumePartSlotUI.SetPartSlotUI(parts.Key, parts.Value, GameDataManager.Instance.gameData.costumePartTable[parts.Key].colorCode[costumeUIdata.lastItemsColorCodeIndex[parts.Key]]);
        }

        // The tag shows when the set's gifted count is above zero; a missing key only logs an
        // error and leaves the tag as it was.
        if (AchievementManager.instance.giftedCostumesetDic.ContainsKey(costumeSetName))
        {
            if (AchievementManager.instance.giftedCostumesetDic[costumeSetName] > 0)
            {
                giftedTagGO.SetActive(true);
            }
        }
        else
        {
            Debug.LogError("giftedCostumesetDic 이 키를 가지고 있지 않습니다." + costumeSetName);
        }
    }


    /**
     * @brief 코스튬 파트 판매시 사용
     */
    public void SetAllCostumePart(string costumeSetName, UnityAction<string> onClickParts)
    {
        // Every part in the set's includedParts gets a cell with a count of 1, so each shows its
        // prefab and no count label.
        this.costumeSetName = costumeSetName;
        costumeSetImage.sprite = costumeSetImageSpriteList.get(costumeSetName);
        setName.text = TextHelper.GetText(costumeSetName);
        TransformHelper.RemoveAllChild(costumePartsTransformParent);
        foreach (string partName in GameDataManager.Instance.gameData.costumeSetTable[costumeSetName].includedParts)
        {
            GameObject costumePartSlotUIGO = Instantiate(costumePartSlotUIPrefab) as GameObject;
            costumePartSlotUIGO.transform.SetParent(costumePartsTransformParent);
            costumePartSlotUIGO.GetComponent<RectTransform>().localScale = Vector3.one;
            costumePartSlotUIGO.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            costumePartSlotUIGO.GetComponent<RectTransform>().localPosition = Vector3.zero;
            CostumePartSlotUI costumePartSlotUI = costumePartSlotUIGO.GetComponent<CostumePartSlotUI>();

            // Index 0 picks the part's first listed colour, and the part name becomes the key sent
            // to onClickParts.
            costumePartSlotUI.SetPartSlotUI(partName, 1, GameDataManager.Instance.gameData.costumePartTable[partName].colorCode[0]);
            costumePartSlotUI.SetActionBtn(partName, onClickParts);
        }
    }

    /**
     * @brief 장착중인 코스튬 정보(도감,동물인포)
     */
    public void SetEquippedCostumeSetSlot(AnimalStat animalStat)
    {
        // The set comes from the animal's save data rather than from a parameter.
        costumeSetName = animalStat.data.costumeSetName;
        costumeSetImage.sprite = costumeSetImageSpriteList.get(costumeSetName);
        setName.text = TextHelper.GetText(costumeSetName);
        TransformHelper.RemoveAllChild(costumePartsTransformParent);
        foreach (string partName in GameDataManager.Instance.gameData.costumeSetTable[costumeSetName].includedParts)
        {
            // This is a linear search over the saved parts, and i ends at the matching position:
            // if the second saved part matches, i is 1 and that part's saved colour is used below.
            int i = 0;
            bool isEquipped = false;
            foreach (CostumePartSaveData savedPart in animalStat.data.costumeParts)
            {
                if (partName == savedPart.partName)
                {
                    isEquipped = true;
                    break;
                }
                i++;
            }
            GameObject costumePartSlotUIGO = Instantiate(costumePartSlotUIPrefab) as GameObject;
            costumePartSlotUIGO.transform.SetParent(costumePartsTransformParent);
            costumePartSlotUIGO.GetComponent<RectTransform>().localScale = Vector3.one;
            costumePartSlotUIGO.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            costumePartSlotUIGO.GetComponent<RectTransform>().localPosition = Vector3.zero;
            CostumePartSlotUI costumePartSlotUI = costumePartSlotUIGO.GetComponent<CostumePartSlotUI>();
            // Worn parts show their saved colour and a bonus keyed by the animal's main skill
            // type, with the same bonus value on each worn part.
            if (isEquipped)
            {
                costumePartSlotUI.SetPartSlotUI(partName, 1, animalStat.data.costumeParts[i].colorCode);
                costumePartSlotUI.SetStatBonus(animalStat.GetMainSkillType().ToString(), animalStat.GetCostumePartStatBonus());
            }
            else
            {
                // A count of 0 shows the question mark, so nothing is spawned and the white colour
                // code goes unused.
                costumePartSlotUI.SetPartSlotUI(partName, 0, "#FFFFFFFF");
            }

        }
    }


    public void OnButtonDown()
    {
    }
}
