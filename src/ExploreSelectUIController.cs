/*
 * Singleton that builds the exploration field list and the lock popup. OpenExploreField puts one
 * ExploreSlot under each child of ExploreSlotParent: field table entries first, locked when their
 * check fails, then coming-soon slots numbered by position for the remaining children.
 * OpenLockPopupUI gathers graduated pets of a given tier and minimum level and shows two entries
 * with the tier and condition text. ExploreSlot calls it when a locked field is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Linq;

public class ExploreSelectUIController : MonoBehaviour {
    [Header("ExploreSelectUI")]
    public static ExploreSelectUIController instance;

    public GameObject SelectWindowUI;
    public GameObject ExploreSlotPrefab;
    public Transform ExploreSlotParent;

    [Header("LockPopupUI")]
    public GameObject LockPopupUI;
    public Text graduationTier;
    public Transform GraduatedAnimalList;
    public GameObject GraduatedAnimalPrefab;
    public Text descriptionText;

    /// <summary>
    /// Same duplicate rule as the other singletons: only this component is destroyed.
    /// </summary>
    private void Awake() {
        if (instance == null) instance = this;
        else if (instance != this)
            Destroy(this);
    }
    public void OpenExploreField() {
        SelectWindowUI.SetActive(true);

        // The children of ExploreSlotParent are fixed positions, so only their contents are
        // cleared.
        for (int i = 0; i < ExploreSlotParent.childCount; i++) {
            TransformHelper.RemoveAllChild(ExploreSlotParent.GetChild(i));
        }


        int slotIndex = 0;

        // Each table entry takes the next child. The table must have no more entries than
        // ExploreSlotParent has children, or GetChild goes out of range.
        foreach (var fieldData in GameDataManager.Instance.gameData.fieldDataTable) {
            GameObject go = Instantiate(ExploreSlotPrefab);
            go.transform.SetParent(ExploreSlotParent.GetChild(slotIndex));
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            go.GetComponent<ExploreSlot>().Set(fieldData.Value);
            //체크조건 확인
            if (!CheckCondition.Check(fieldData.Value.checkType, (string)fieldData.Value.checkValue1, (string)fieldData.Value.checkValue2)) {
                go.GetComponent<ExploreSlot>().SetLock();
            }

            slotIndex++;
        }

        //나머지 슬롯은 COMING_SOON 이미지로 채우기
        for (int i = GameDataManager.Instance.gameData.fieldDataTable.Count; i < ExploreSlotParent.childCount; i++) {
            GameObject go = Instantiate(ExploreSlotPrefab);
            go.transform.SetParent(ExploreSlotParent.GetChild(i));
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            go.GetComponent<ExploreSlot>().SetComingSoon(i + 1);

        }
    }

    public void OpenLockPopupUI(int tier, int graduationLevel, string description) {
        List<AnimalSaveData> animalSaveDataList = new List<AnimalSaveData>();
        // Every graduation record is scanned, keeping pets whose base tier equals tier and whose
        // level is at least graduationLevel, in record order.
        foreach (GraduationData graduationData in GraduationDataManager.instance.graduationDataList) {
            foreach (AnimalSaveData animalSaveData in graduationData.graduationAnimalDataList) {
                if (GameDataManager.Instance.gameData.animalBaseStatTable[animalSaveData.animalType].tier == tier &&
                    animalSaveData.animalLevel >= graduationLevel) {
                    animalSaveDataList.Add(animalSaveData);
                }
            }
        }

        LockPopupUI.SetActive(true);
        TransformHelper.RemoveAllChild(GraduatedAnimalList);
        // There are always two entries. One match gives one filled slot and one empty slot, and
        // matches beyond the second are not shown.
        for (int i = 0; i < 2; i++) {
            GameObject go = Instantiate(GraduatedAnimalPrefab);
            go.transform.SetParent(GraduatedAnimalList);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            if (i < animalSaveDataList.Count) {
                go.GetComponent<ExploreLockAnimalSlot>().SetSlot(animalSaveDataList[i]);
            } else
                go.GetComponent<ExploreLockAnimalSlot>().SetEmpty();
        }
        graduationTier.text = tier.ToString();
        descriptionText.text = description;
    }


    public void close() {
        SelectWindowUI.SetActive(false);
    }

    void Update() {

    }
}
