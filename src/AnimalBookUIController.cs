/*
 * Shows the animal book one tier per page. MakePages gathers the distinct tiers of
 * animalBaseStatTable in ascending order. OpenAtPage clamps the page, rebuilds the slots for
 * animals of that tier, then updates the page label and arrows. Every way of opening the book
 * rebuilds the tier list first, so the pages follow the current table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The animal book: one page per tier, lowest first, so the teachers (tier 1000 and up) fill the
/// last page.
/// </summary>
public class AnimalBookUIController : MonoBehaviour
{
    public static AnimalBookUIController instance;

    public GameObject animalBookUI;
    public Transform slotParent;
    public GameObject animalSlotPrefab;
    public Text pageText;
    public GameObject leftBtn;
    public GameObject rightBtn;

    /// <summary>
    /// Distinct tier values in ascending order; a page number is an index into this list.
    /// </summary>
    List<int> tiers = new List<int>();
    int currentPage;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    public void open()
    {
        OpenAtPage(0);
    }

    public void openAtLastPage()
    {
        MakePages();
        OpenAtPage(tiers.Count - 1);
    }

    public void openAtAnimal(AnimalType animalType)
    {
        MakePages();
        // IndexOf gives the page of the animal's tier; a result of -1 is clamped to the first page
        // by OpenAtPage.
        OpenAtPage(tiers.IndexOf(GameDataManager.Instance.gameData.animalBaseStatTable[animalType].tier));
    }

    public void close()
    {
        animalBookUI.SetActive(false);
    }

    public void OnClicked_next()
    {
        OpenAtPage(currentPage + 1);
    }

    public void OnClicked_prev()
    {
        OpenAtPage(currentPage - 1);
    }

    void MakePages()
    {
        tiers.Clear();
        foreach (var item in GameDataManager.Instance.gameData.animalBaseStatTable)
        {
            if (!tiers.Contains(item.Value.tier))
                tiers.Add(item.Value.tier);
        }
        tiers.Sort();
    }

    void OpenAtPage(int page)
    {
        MakePages();
        // Clamping lets next and prev run past either end and stay in range, e.g. page 5 with 4
        // tiers opens page 3.
        currentPage = Mathf.Clamp(page, 0, tiers.Count - 1);
        animalBookUI.SetActive(true);

        // The previous page's slots are removed first so pages do not pile up.
        TransformHelper.RemoveAllChild(slotParent);
        foreach (var item in GameDataManager.Instance.gameData.animalBaseStatTable)
        {
            if (item.Value.tier == tiers[currentPage])
            {
                GameObject slot = Instantiate(animalSlotPrefab, slotParent);
                slot.GetComponent<AnimalBookThumnailSlot>().SetSlot(item.Key, false);
                slot.GetComponent<AnimalBookInviteCardSlot>().SetSlot(item.Key);
            }
        }
        // One-based label, e.g. currentPage 2 of 4 tiers shows 3/4.
        pageText.text = (currentPage + 1) + "/" + tiers.Count;
        leftBtn.SetActive(currentPage > 0);
        rightBtn.SetActive(currentPage < tiers.Count - 1);
    }
}
