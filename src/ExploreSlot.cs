/*
 * Set fills the slot from a FieldData, places the matching pet thumbnails and applies the lock
 * state, while SetComingSoon shows a numbered placeholder instead. BtnClicked opens the lock popup
 * for a locked field. Otherwise it checks gold and opens pet selection with StartExplore as the
 * callback, which closes the field list and opens the explore popup for the stored field.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Linq;
/// <summary>
/// One exploration field showing its name, price and tier, plus thumbnails of every pet whose base
/// tier equals the field's tier, as many as there are containers.
/// </summary>
public class ExploreSlot : MonoBehaviour {
    public GameObject infoGO;
    public Text title;
    public Text gold;
    public Text tier;
    public GameObject comingSoon;

    public Image btnImage;

    public Transform AnimalThumnailSlotParent;
    public GameObject AnimalThumnailSlotPrefab;

    public GrayImageUI[] lockGreyImages;

    /// <summary>
    /// Stays null until Set, so a fresh coming-soon slot is not locked and does nothing on click.
    /// </summary>
    FieldData fieldData;
    bool isLock = false;

    public ScriptableObjectSpriteList exploreFieldBtnList;
    public void Set(FieldData data) {
        comingSoon.SetActive(false);
        infoGO.SetActive(true);

        fieldData = data;
        // The button sprite key is the field key plus "_btn".
        btnImage.sprite = exploreFieldBtnList.get((string)data.key + "_btn");
        title.text = TextHelper.GetText("enterExplore", " " + TextHelper.GetText((string)fieldData.key));
        gold.text = data.price.ToString();
        tier.text = ((int)data.tier).ToString();

        // The query is deferred and evaluated in the foreach, after the old thumbnails are
        // removed.
        var animalsGeneratableInTier = from animal in GameDataManager.Instance.gameData.animalBaseStatTable
                                       where animal.Value.tier == data.tier
                                       select animal;

        // Only the contents of the fixed containers are cleared.
        for (int i = 0; i < AnimalThumnailSlotParent.childCount; i++) {
            TransformHelper.RemoveAllChild(AnimalThumnailSlotParent.GetChild(i));
        }
        int slotIndex = 0;
        foreach (var animal in animalsGeneratableInTier) {
            GameObject go = Instantiate(AnimalThumnailSlotPrefab);
            // Pets beyond the number of containers are instantiated, logged and destroyed at once.
            // Four matches with three containers show the first three in enumeration order.
            if(slotIndex < AnimalThumnailSlotParent.childCount) {
                go.transform.SetParent(AnimalThumnailSlotParent.GetChild(slotIndex));
            } else {
                Debug.Log(data.tier + " tier의 동물이 3개보다 많아 UI자리가 모자릅니다.");
                Destroy(go);
                continue;
            }
            
            // After reparenting, scale, rotation and position are reset so the thumbnail sits in
            // its container.
            go.GetComponent<RectTransform>().localScale = new Vector3(0.68f, 0.68f, 0.68f);
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;

            go.GetComponent<AnimalBookThumnailSlot>().SetSlot(animal.Key, false);
            // The thumbnails here are display only.
            go.GetComponent<AnimalBookThumnailSlot>().SetBtnDisable();
            slotIndex++;
        }

        //체크조건 확인
        if (!CheckCondition.Check(data.checkType, (string)data.checkValue1, (string)data.checkValue2)) {
            SetLock();
        } else {
            // A reused slot drops the lock and grey of the field it showed before.
            isLock = false;
            foreach (GrayImageUI grayImage in lockGreyImages) {
                grayImage.setNormal();
            }
        }
    }

    /// <summary>
    /// Turns the info view back on, so it can follow SetComingSoon or Set.
    /// </summary>
    public void SetLock() {
        comingSoon.SetActive(false);
        infoGO.SetActive(true);
        //잠김 표시
        isLock = true;
        foreach (GrayImageUI grayImage in lockGreyImages) {
            grayImage.setGray();
        }
    }

    /// <summary>
    /// The image is chosen by position, so 4 gives "exploreField_4_btn". The slot is greyed, but
    /// isLock is left unchanged.
    /// </summary>
    public void SetComingSoon(int num) {
        btnImage.sprite = exploreFieldBtnList.get("exploreField_" + num.ToString() + "_btn");
        comingSoon.SetActive(true);
        infoGO.SetActive(false);
        foreach (GrayImageUI grayImage in lockGreyImages) {
            grayImage.setGray();
        }
    }

    public void BtnClicked() {
        //비활성화 처리를 못했으니까 한번 더 방어
        if (isLock) {
            // A locked field needs both check values to parse as integers, passed as tier and
            // graduation level; int.Parse throws otherwise.
            ExploreSelectUIController.instance.OpenLockPopupUI(int.Parse((string)fieldData.checkValue1), int.Parse((string)fieldData.checkValue2), CheckCondition.GetConditionText(fieldData.checkType, (string)fieldData.checkValue1, (string)fieldData.checkValue2));
        } else {
            if (fieldData != null) {
                // The price is only compared here; nothing in this code deducts it.
                if (ResourceManager.instance.IsEnoughResource(ResourceType.gold, fieldData.price)) {
                    ExploreAndContestSelectUIController.instance.close();
                    SelectAnimalUIController.instance.openNormalMode(1, StartExplore, AnimalSortingType.level, reverse: false);
                } else {
                    msgPopupUIController.instance.open(TextHelper.GetText("MONEY_NO"));
                }
            }
        }
    }

    /// <summary>
    /// Runs as the selection callback and uses the fieldData stored when Set was called.
    /// </summary>
    private void StartExplore() {
        ExploreSelectUIController.instance.close();
        ExplorePopupUIController.instance.Open(fieldData);
    }
}
