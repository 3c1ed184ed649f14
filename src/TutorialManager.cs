using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial progress and the menu locks: which menus are still locked, the petting hint, the
/// tutorial main quests, and the steps unlocked when the whole tutorial is finished.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    /// <summary>The petting hint shows until the player has petted this many times.</summary>
    public static int PET_TUTORIAL_NUM = 3;

    public Dictionary<string, MenuOpenData> MenuOpenDataDictionary;
    public int petTutorialNum;
    public int itemGiveTutorialNum;
    public int mainQuest_tutorialNum;
    public bool finished_wholeTutorial;
    public bool finished_scheduleTutorial;
    public bool finished_costumeOpenQuest;
    /// <summary>The time the whole tutorial was finished; the costume shop opens one day later.</summary>
    public DateTime costumeOpenQuestStartTime;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);

        MenuOpenDataDictionary = new Dictionary<string, MenuOpenData>();
        AddMissingMenus();
    }

    void Start()
    {
        UpdateTutorialLocks();
    }

    void OnEnable()
    {
        AnimalStat.AnimalPetAdd += OnPet;
        AnimalStat.AnimalEatAdd += OnItemGive;
    }

    void OnDisable()
    {
        AnimalStat.AnimalPetAdd -= OnPet;
        AnimalStat.AnimalEatAdd -= OnItemGive;
    }

    /// <summary>
    /// A save from before a menu existed lacks its entry; it is added locked.
    /// </summary>
    void AddMissingMenus()
    {
        List<string> keys = new List<string> { "achievement", "activitiesSlot", "costumeShopMenu", "submenu_costume" };
        foreach (string contestType in Enum.GetNames(typeof(ContestType)))
            keys.Add("contestSlot_" + contestType);
        foreach (string key in keys)
        {
            if (!MenuOpenDataDictionary.ContainsKey(key))
            {
                MenuOpenData data = new MenuOpenData();
                data.isLocked = true;
                data.isFirstOpen = true;
                MenuOpenDataDictionary.Add(key, data);
            }
        }
    }

    /// <summary>A key with no entry is not locked.</summary>
    public bool IsMenuLocked(string menuKey)
    {
        return MenuOpenDataDictionary.ContainsKey(menuKey) && MenuOpenDataDictionary[menuKey].isLocked;
    }

    public void UnlockMenu(string menuKey)
    {
        if (MenuOpenDataDictionary.ContainsKey(menuKey) && MenuOpenDataDictionary[menuKey].isLocked)
        {
            MenuOpenDataDictionary[menuKey].isLocked = false;
            Debug.Log("Menu unlocked: " + menuKey);
            UpdateTutorialLocks();
        }
    }

    public void UnLockAllmenu()
    {
        foreach (var item in MenuOpenDataDictionary)
            item.Value.isLocked = false;
        UpdateTutorialLocks();
    }

    /// <summary>
    /// Refreshes every enabled TutorialLock and the achievement red dot (hidden while its menu is
    /// locked) after a change of the locks (or a load).
    /// </summary>
    public void UpdateTutorialLocks()
    {
        AddMissingMenus();
        foreach (TutorialLock tutorialLock in TutorialLock.enabledLocks.ToArray())
            tutorialLock.UpdateLock();
        AchievementUIController.instance.UpdateAlam();
    }

    public bool IsPetTutorialEnable()
    {
        return petTutorialNum < PET_TUTORIAL_NUM;
    }

    void OnPet(AnimalStat animalStat)
    {
        if (petTutorialNum < PET_TUTORIAL_NUM)
            petTutorialNum++;
    }

    void OnItemGive(AnimalStat animalStat, string item)
    {
        itemGiveTutorialNum++;
    }

    /// <summary>
    /// Called when the reward of a main quest is taken; the tutorial is over once the next quest
    /// is no longer a tutorial quest.
    /// </summary>
    public void OnMainQuestFinished(QuestData quest, QuestData nextQuest)
    {
        if (quest.questType != QuestType.tutorial)
            return;
        mainQuest_tutorialNum++;
        if (!finished_wholeTutorial && (nextQuest == null || nextQuest.questType != QuestType.tutorial))
            FinishWholeTutorial();
    }

    /// <summary>
    /// End of the tutorial: the normal schedule replaces the tutorial tickets, the menus open,
    /// and the one-day wait for the costume shop starts.
    /// </summary>
    public void FinishWholeTutorial()
    {
        finished_wholeTutorial = true;
        finished_scheduleTutorial = true;
        TicketManager.instance.Init();
        finished_costumeOpenQuest = true;
        costumeOpenQuestStartTime = DateTime.Now;
        foreach (var item in MenuOpenDataDictionary)
        {
            if (item.Key != "costumeShopMenu" && item.Key != "submenu_costume")
                item.Value.isLocked = false;
        }
        UpdateTutorialLocks();
        AchievementManager.instance.Check_finishTutorial();
        Debug.Log("Whole tutorial finished");
    }
}
