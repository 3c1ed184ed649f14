using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animal picker: lists the candidate animals sorted by one stat, lets the player pick a set
/// number of them, and calls back once confirmed with the choice in selectedAnimal.
/// </summary>
public class SelectAnimalUIController : MonoBehaviour
{
    public static SelectAnimalUIController instance;

    public GameObject selectAnimalUI;
    public Transform animalSlotParent;
    public GameObject animalSlotPrefab;     // AnimalThumnailSlotUI
    public Text selectCountText;
    public Button confirmBtn;

    [HideInInspector] public AnimalStat[] selectedAnimal = new AnimalStat[0];
    [HideInInspector] public int targetCageIndex;

    int selectNum;
    Action selectedCallback;
    List<AnimalStat> selectingAnimals = new List<AnimalStat>();
    Dictionary<AnimalStat, AnimalThumnailSlotUI> slots = new Dictionary<AnimalStat, AnimalThumnailSlotUI>();

    void Awake()
    {
        instance = this;
        selectAnimalUI.SetActive(false);
        confirmBtn.onClick.AddListener(Confirm);
    }

    /// <summary>Picks among the normal animals of every garden.</summary>
    public void openNormalMode(int selectNum, Action callback, AnimalSortingType sortingType, bool reverse)
    {
        Open(selectNum, callback, CageManager.instance.GetAllCageNormalAnimalStats(), sortingType, reverse);
    }

    /// <summary>Picks the contest entrants among the normal animals; ContestManager keeps the contest and level.</summary>
    public void OpenContestMode(int selectNum, Action callback, AnimalSortingType sortingType, bool reverse, ContestType contestType, int contestLevel)
    {
        Open(selectNum, callback, CageManager.instance.GetAllCageNormalAnimalStats(), sortingType, reverse);
    }

    /// <summary>
    /// Picks the animal of a full garden to swap with: its teachers or its normal animals.
    /// </summary>
    public void openSwitchGardenMode(int selectNum, Action callback, AnimalSortingType sortingType, bool reverse, bool teacher, int targetCageIndex)
    {
        this.targetCageIndex = targetCageIndex;
        Cage targetCage = CageManager.instance.CageArray[targetCageIndex];
        AnimalStat[] candidates = teacher ? targetCage.GetTeacherAnimalStats() : targetCage.GetNormalAnimalStats();
        Open(selectNum, callback, candidates, sortingType, reverse);
    }

    void Open(int selectNum, Action callback, AnimalStat[] candidates, AnimalSortingType sortingType, bool reverse)
    {
        this.selectNum = selectNum;
        selectedCallback = callback;
        selectingAnimals.Clear();
        slots.Clear();
        selectAnimalUI.SetActive(true);
        TransformHelper.RemoveAllChild(animalSlotParent);

        // Ascending by the sorting value; reverse puts the highest first.
        List<AnimalStat> sorted = candidates.OrderBy(animal => GetSortingValue(animal, sortingType)).ToList();
        if (reverse)
            sorted.Reverse();

        foreach (AnimalStat animal in sorted)
        {
            GameObject go = Instantiate(animalSlotPrefab);
            go.transform.SetParent(animalSlotParent);
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            AnimalThumnailSlotUI slot = go.GetComponent<AnimalThumnailSlotUI>();
            slot.SetSlot(animal);
            slot.infoText.text = GetSortingValue(animal, sortingType).ToString("N1");
            slot.SetThumnailSlotBtn(OnAnimalClicked, animal);
            slots.Add(animal, slot);
        }
        UpdateSelectCount();
    }

    float GetSortingValue(AnimalStat animal, AnimalSortingType sortingType)
    {
        if (sortingType == AnimalSortingType.weight) return animal.data.weight;
        if (sortingType == AnimalSortingType.gagSkill) return animal.data.gagScore;
        if (sortingType == AnimalSortingType.dateScore) return animal.data.loveScore;
        if (sortingType == AnimalSortingType.inventSkill) return animal.data.inventScore;
        return animal.data.animalLevel;
    }

    /// <summary>A click picks the animal, or drops it if already picked; no more than selectNum are kept.</summary>
    public void OnAnimalClicked(AnimalStat animal)
    {
        if (selectingAnimals.Contains(animal))
        {
            selectingAnimals.Remove(animal);
            slots[animal].thumnail.color = Color.white;
        }
        else if (selectingAnimals.Count < selectNum)
        {
            selectingAnimals.Add(animal);
            slots[animal].thumnail.color = Color.gray;
        }
        UpdateSelectCount();
    }

    void UpdateSelectCount()
    {
        selectCountText.text = selectingAnimals.Count + "/" + selectNum;
        confirmBtn.interactable = selectingAnimals.Count == selectNum;
    }

    /// <summary>Confirm button: keeps the choice, closes and calls back.</summary>
    public void Confirm()
    {
        selectedAnimal = selectingAnimals.ToArray();
        close();
        selectedCallback();
    }

    public void close()
    {
        selectAnimalUI.SetActive(false);
    }
}
