/*
 * Holds the whole game state as plain fields grouped by the manager each value belongs to, with no
 * behaviour of its own. Because the class is marked Serializable, every field is written under its
 * name and type, so renaming, retyping or removing a field changes the layout that existing save
 * files were written with. Fields of older save versions stay beside their replacements so that
 * files of either layout can still be read.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The whole game state in the binary save (save.gd and the backups): SaveLoadManagerNew.Save fills
/// it from the managers and writes it with BinaryFormatter; Load reads it back into them.
/// </summary>
[Serializable]
public class SaveData
{
    // basic save data
    public int saveVersion;
    public string ApplicationVersion;
    public string userTraceGuid;
    public long installTime;
    public string saveTag;

    // ResourceManager
    public ScInt accountLevel;
    public ScInt accountLevelExp;
    public Dictionary<AnimalType, ScInt> animalCardInven;
    public Dictionary<AnimalType, ScInt> animalSpecialInviteCardInven;
    public Dictionary<ScString, ScInt> ETCInventory;
    // save version 7 and before
    public Dictionary<ScString, Inventory_EnvObjectData> ETC_EnvObject_Inventory;
    /// <summary>
    /// Matches the type ResourceManager keeps: one stack per object key, holding one level for each
    /// stored object (PushEnvObject pushes 1 for a new object, or the object's own level when it is
    /// taken out of a garden). The unstackable field above holds the same inventory in the older
    /// form.
    /// </summary>
    public Dictionary<ScString, Inventory_EnvObjectData_Stackable> ETC_EnvObject_Inventory_Stackable;
    public Dictionary<ScString, ScInt> FoodInventory;
    public Dictionary<ScString, ScInt> CostumePart_Inventory;
    public ScInt gem;
    /// <summary>
    /// Gold is a ScLong, as in ResourceManager, while gem is a ScInt, so the two must keep matching
    /// types there.
    /// </summary>
    public ScLong gold;
    public Dictionary<ScString, ScInt> MealInventory;
    /// <summary>
    /// StartRedeemCouponCoro records a redeemed code here and saves before granting the reward, so
    /// this entry is what refuses the same code after a restart. The coroutine creates a new
    /// dictionary when this one is null.
    /// </summary>
    public Dictionary<ScString, ScInt> RedeemedCouponCode;
    public Dictionary<ScString, ScInt> SnackInventory;
    public string gardenName;
    /// <summary>
    /// Keyed by string rather than ScString. UpdateInventory adds false for each screenshot table
    /// key missing here.
    /// </summary>
    public Dictionary<string, bool> ScreenShotItemInven;

    // ScheduleManager
    public ScInt currentYear;
    public ScInt currentMonthIndex;
    public bool currentMonthGraduationFinished;

    // MainQuestManager
    public ScInt currentQuestIndex;
    public int goalCount1;
    public int remainTime;
    public MainQuestPhase questPhase;
    public bool playedOpenEventDialog;
    public bool playedOpenAfterFunc;
    public bool playedAchievedAfterFunc;
    public bool isFirstOpen;

    // TutorialManager
    public int petTutorialNum;
    public int itemGiveTutorialNum;
    public int mainQuest_tutorialNum;
    public bool finished_wholeTutorial;
    public bool finished_scheduleTutorial;
    public Dictionary<string, MenuOpenData> MenuOpenDataDictionary;
    public DateTime costumeOpenQuestStartTime;
    public bool finished_costumeOpenQuest;

    // KitchenManager
    public ScInt kitchenLevel;

    // ScheduleUI
    public bool tutorialLock;

    // AchievementManager
    public Dictionary<string, bool> ExploreProgress;
    /// <summary>
    /// Keyed by QuestGoalType. Its stored values are tied to the enum's members, so inserting or
    /// reordering members in QuestGoalType would move saved counts onto other goals.
    /// </summary>
    public Dictionary<QuestGoalType, ScInt> achievementRecord;
    public Dictionary<ScString, AchievementState> achievementResultDictionary;
    public Dictionary<ScString, ScInt> giftedCostumesetDic;

    // DanceTimeManager
    public ScInt currentHappyPoint;

    // MusicBoxManager
    public ScInt musicBoxLevel;
    public string selectedMusic;

    // cages (save version 7 on)
    public List<CageSaveData> cageSaveDataList = new List<CageSaveData>();

    // the single garden of save version 6 and before
    public List<AnimalSaveData> animalDataList_normal = new List<AnimalSaveData>();
    public List<AnimalSaveData> animalDataList_graduatedAnimalInvite = new List<AnimalSaveData>();
    public List<EnvObjectSaveData> envObjectSaveDataList = new List<EnvObjectSaveData>();
    public ScInt availableAnimalSlotNum;
    public ScInt availableHarvestSlotNum;
    public ScInt availableLandScapeSlotNum;

    // TimeChecker
    public DateTime alamTime;
    public DateTime lastSavedTime;

    // TicketManager
    public Dictionary<string, TicketData> scheduleTicketData;
    public Dictionary<string, TicketData> adsTicketData;

    // SettingMenuUIController
    public bool alamOn;
    /// <summary>
    /// Platform.AlarmOn reads these two switches. alamOn_morning covers the 12 and 18 o'clock
    /// notifications, and alamOn covers every other hour.
    /// </summary>
    public bool alamOn_morning;
    public bool preventLeftUIHide;
    public bool batterySaveOn;
    public bool giveMealOnPlay;

    // ShopManager
    public bool bought_startpackage;
    public bool bought_event_panda;
    public bool bought_teacherpackage;
    public string news;

    // NoticeUIController
    public bool bNoMoreNoticeToday;

    // GraduationDataManager
    public List<GraduationData> graduationDataList;

    // ContestManager
    public ContestResultData[,] contestResultDataArray;

    // DailyRewardManager
    public int currentDay;
    public int currentWeek;
    public bool recievedDailyReward;
}
