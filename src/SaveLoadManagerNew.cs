/*
 * Save copies the live state of many singleton managers into one SaveData object and writes it
 * with BinaryFormatter to either the backup file or the normal file under persistentDataPath. Each
 * cage is rebuilt into a CageSaveData by walking its animals and the children of its
 * envObjectParent. Load reads such a file, rejects it if the tag differs, and pushes the fields
 * back into the same managers. It then rebuilds the cages through LoadAnimals and
 * SpawnEnvObjectWithCageIndex, branching on saveVersion to convert older layouts.
 * CheckSaveDataError then checks the result, so Load returns false either for a wrong tag or for
 * bad values that have already been applied.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System;


public static class SaveLoadManagerNew{
    /// <summary>
    /// Builds a fresh SaveData from every manager read below, so each of those singleton instances
    /// must already exist. A null instance throws before any file is touched, because the file is
    /// only created after the whole snapshot is built.
    /// </summary>
    public static void Save(SaveLoadManager.SaveReason saveReason)
    {
        SaveData sd = new SaveData();


        //basic save data
        sd.saveVersion = SaveLoadManager.saveVersion;
        // Load reads saveVersion back to choose its conversion branches; ApplicationVersion is
        // stored but not read back in this file.
        sd.ApplicationVersion = Application.version;
        sd.userTraceGuid = GameDataManager.Instance.persistentPrefKeys.userTraceGuid;
        // installTime is stored as DateTime ticks (a long). Load rebuilds it with new
        // DateTime(ticks), which gives a Kind of Unspecified, so the original Kind is not kept.
        sd.installTime = GameManager.instance.installTime.Ticks;
        // Load checks this tag first, before touching any manager, and rejects a file whose
        // deserialized tag differs.
        sd.saveTag = SaveLoadManager.BINARY_SAVE_TAG;

        // resourceManger
        sd.accountLevel = ResourceManager.instance.accountLevel;
        sd.accountLevelExp = ResourceManager.instance.accountLevelExp;
        sd.animalCardInven = ResourceManager.instance.animalCardInven;
        sd.animalSpecialInviteCardInven = ResourceManager.instance.animalSpecialInviteCardInven;
        sd.ETCInventory = ResourceManager.instance.ETCInventory;
        // The field names differ here: the live ETC_EnvObject_Inventory goes into the _Stackable
        // field. Load uses that field for version 8 and up, and converts the older non-stackable
        // ETC_EnvObject_Inventory field for earlier files.
        sd.ETC_EnvObject_Inventory_Stackable = ResourceManager.instance.ETC_EnvObject_Inventory;
        sd.FoodInventory = ResourceManager.instance.FoodInventory;
        sd.CostumePart_Inventory = ResourceManager.instance.CostumePart_Inventory;
        sd.gem = ResourceManager.instance.gem;
        sd.gold = ResourceManager.instance.gold;
        sd.MealInventory = ResourceManager.instance.MealInventory;
        sd.RedeemedCouponCode = ResourceManager.instance.RedeemedCouponCode;
        sd.SnackInventory = ResourceManager.instance.SnackInventory;
        sd.gardenName = ResourceManager.instance.gardenName;
        sd.ScreenShotItemInven = ResourceManager.instance.ScreenShotItemInven;

        // scheduleManager
        sd.currentYear = ScheduleManager.instance.currentYear;
        sd.currentMonthIndex = ScheduleManager.instance.currentMonthIndex;
        sd.currentMonthGraduationFinished = ScheduleManager.instance.currentMonthGraduationFinished;

        // mainQuestManager
        sd.currentQuestIndex = MainQuestManager.Instance.currentQuestIndex;
        sd.goalCount1 = MainQuestManager.Instance.goalCount1;
        sd.remainTime = MainQuestManager.Instance.remainTime;
        sd.questPhase = MainQuestManager.Instance.questPhase;
        sd.playedOpenEventDialog = MainQuestManager.Instance.playedOpenEventDialog;
        sd.playedOpenAfterFunc = MainQuestManager.Instance.playedOpenAfterFunc;
        sd.playedAchievedAfterFunc = MainQuestManager.Instance.playedAchievedAfterFunc;
        sd.isFirstOpen = MainQuestManager.Instance.isFirstOpen;

        // TutorialManager
        sd.petTutorialNum = TutorialManager.instance.petTutorialNum;
        sd.itemGiveTutorialNum = TutorialManager.instance.itemGiveTutorialNum;
        sd.mainQuest_tutorialNum = TutorialManager.instance.mainQuest_tutorialNum;
        sd.finished_wholeTutorial = TutorialManager.instance.finished_wholeTutorial;
        sd.finished_scheduleTutorial = TutorialManager.instance.finished_scheduleTutorial;
        sd.MenuOpenDataDictionary = TutorialManager.instance.MenuOpenDataDictionary;
        sd.costumeOpenQuestStartTime = TutorialManager.instance.costumeOpenQuestStartTime;
        sd.finished_costumeOpenQuest = TutorialManager.instance.finished_costumeOpenQuest;

        // KitchenManager
        sd.kitchenLevel = KitchenManager.instance.kitchenLevel;

        // ScheduleUI
        sd.tutorialLock = ScheduleUI.instance.tutorialLock;

        // AchievementManager
        sd.ExploreProgress = AchievementManager.instance.ExploreProgress;
        sd.achievementRecord = AchievementManager.instance.achievementRecord;
        sd.achievementResultDictionary = AchievementManager.instance.achievementResultDictionary;
        sd.giftedCostumesetDic = AchievementManager.instance.giftedCostumesetDic;

        // DanceTimeManager
        sd.currentHappyPoint = DanceTimeManager.instance.currentHappyPoint;

        // MusicBoxManager
        sd.musicBoxLevel = MusicBoxManager.instance.musicBoxLevel;
        sd.selectedMusic = MusicBoxManager.instance.selectedMusic;

        // cages
        int cageIndex = 0;
        // One CageSaveData is written per entry of CageArray, in array order, inactive cages
        // included. Load gives the i-th saved cage to CageArray[i], so this order must be kept.
        // cageIndex tracks the foreach position so the array can be indexed directly.
        foreach (Cage cage in CageManager.instance.CageArray)
        {
            CageSaveData cageSaveData = new CageSaveData();

            cageSaveData.isActiveCage = CageManager.instance.CageArray[cageIndex].isActiveCage;

            // Animals go into three separate lists by kind so that Load can respawn each one with
            // the matching AnimalInviteType. Within each list the order returned by the getter is
            // kept.
            AnimalStat[] animalStats = CageManager.instance.CageArray[cageIndex].GetNormalAnimalStats();

            foreach (AnimalStat animalStat in animalStats)
            {
                cageSaveData.animalDataList_normal.Add(animalStat.data);
            }

            animalStats = CageManager.instance.CageArray[cageIndex].GetVisitedAnimalStats();

            foreach (AnimalStat animalStat in animalStats)
            {
                cageSaveData.animalDataList_graduatedAnimalInvite.Add(animalStat.data);
            }

            animalStats = CageManager.instance.CageArray[cageIndex].GetTeacherAnimalStats();

            foreach (AnimalStat animalStat in animalStats)
            {
                cageSaveData.animalDataList_teacherAnimalInvite.Add(animalStat.data);
            }

            //envObjects
            int childNum = CageManager.instance.CageArray[cageIndex].envObjectParent.childCount;
            // Every child of envObjectParent is saved as an env object. Each child must carry an
            // EnvObject component, because EO is used below without a null check.
            for (int i = 0; i < childNum; i++)
            {
                // The GameObject name is the identifier that Load passes to
                // SpawnEnvObjectWithCageIndex to recreate the object.
                ScString envObjectName = CageManager.instance.CageArray[cageIndex].envObjectParent.GetChild(i).name;
                EnvObject EO = CageManager.instance.CageArray[cageIndex].envObjectParent.GetChild(i).GetComponent<EnvObject>();

                EnvObjectSaveData envObjectSaveData = new EnvObjectSaveData();
                envObjectSaveData.envObjectName = envObjectName;

                // The world position is stored as three floats. Load rebuilds a Vector3 from them
                // and passes it to the spawn call, so objects reappear at the same world
                // coordinates.
                Vector3 envObjectPositon = CageManager.instance.CageArray[cageIndex].envObjectParent.GetChild(i).transform.position;
                envObjectSaveData.position_x = envObjectPositon.x;
                envObjectSaveData.position_y = envObjectPositon.y;
                envObjectSaveData.position_z = envObjectPositon.z;

                envObjectSaveData.lastHarvestTime = EO.lastHarvestTime;
                envObjectSaveData.productProcessedTime = EO.productProcessedTime;
                envObjectSaveData.currentHarvestNum = EO.currentHarvestNum;
                envObjectSaveData.level = EO.level;

                cageSaveData.envObjectSaveDataList.Add(envObjectSaveData);
            }

            cageSaveData.availableAnimalSlotNum = CageManager.instance.CageArray[cageIndex].availableAnimalSlotNum;
            cageSaveData.availableHarvestSlotNum = CageManager.instance.CageArray[cageIndex].availableHarvestSlotNum;
            cageSaveData.availableLandScapeSlotNum = CageManager.instance.CageArray[cageIndex].availableLandScapeSlotNum;

            sd.cageSaveDataList.Add(cageSaveData);

            cageIndex++;
        }

        //TimeChecker
        sd.alamTime = TimeChecker.instance.alamTime;
        // This is DateTime.Now in local time. Load passes it to TimeChecker.SetLastSavedTime.
        sd.lastSavedTime = DateTime.Now;

        // TicketManager
        sd.scheduleTicketData = TicketManager.instance.scheduleTicketData;
        sd.adsTicketData = TicketManager.instance.adsTicketData;

        // SettingMenuUIController
        sd.alamOn = SettingMenuUIController.instance.alamOn;
        sd.alamOn_morning = SettingMenuUIController.instance.alamOn_morning;
        sd.preventLeftUIHide = SettingMenuUIController.instance.preventLeftUIHide;
        sd.batterySaveOn = SettingMenuUIController.instance.batterySaveOn;
        sd.giveMealOnPlay = SettingMenuUIController.instance.giveMealOnPlay;

        // ShopManager
        sd.bought_startpackage = ShopManager.instance.bought_startpackage;
        sd.bought_event_panda = ShopManager.instance.bought_event_panda;
        sd.bought_teacherpackage = ShopManager.instance.bought_teacherpackage;
        sd.news = ShopManager.instance.news;

        // NoticeUIController
        sd.bNoMoreNoticeToday = NoticeUIController.instance.bNoMoreNoticeToday;

        // GraduationDataManager
        sd.graduationDataList = GraduationDataManager.instance.graduationDataList;

        // ContestManager
        sd.contestResultDataArray = ContestManager.instance.contestResultDataArray;

        // DailyRewardManager
        sd.currentDay = DailyRewardManager.instance.currentDay;
        sd.currentWeek = DailyRewardManager.instance.currentWeek;
        sd.recievedDailyReward = DailyRewardManager.instance.recievedDailyReward;


        //save data name
        string filePath = "";

        // A backup save goes to BACKUP_SAVENAME followed by BACKUP_INDEX, and every other reason
        // goes to NORMAL_SAVENAME. Both paths sit directly under persistentDataPath.
        if (saveReason == SaveLoadManager.SaveReason.Backup)
        {
            filePath = Application.persistentDataPath + Path.DirectorySeparatorChar + SaveLoadManager.BACKUP_SAVENAME + SaveLoadManager.BACKUP_INDEX;
        }
        else
        {
            filePath = Application.persistentDataPath + Path.DirectorySeparatorChar + SaveLoadManager.NORMAL_SAVENAME;
        }


        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file at that path. An exception from Serialize
        // leaves Save after the using block has disposed the stream.
        using (FileStream fs = File.Create(filePath))
        {
            bf.Serialize(fs, sd);
            fs.Close();
        }

        Debug.LogFormat("Binary Gamedata Saved: (reason:{0})", saveReason);
    }

    /// <summary>
    /// Returns false when the tag does not match, or when CheckSaveDataError finds a bad value; in
    /// the second case the managers have already been overwritten. A missing file throws from
    /// File.Open and unreadable data throws from Deserialize, and neither exception is caught here.
    /// </summary>
    public static bool Load(string filename)
    {


        SaveData sd = new SaveData();
        BinaryFormatter bf = new BinaryFormatter();
        
        // load from file
        using (FileStream fs = File.Open(filename, FileMode.Open))
        {
            sd = (SaveData)bf.Deserialize(fs);
            fs.Close();
        }

        //not valid file?
        if (sd.saveTag != SaveLoadManager.BINARY_SAVE_TAG)
        {
            return false;
        }
        GameManager.instance.installTime = new DateTime(sd.installTime);

        //resourceManger
        ResourceManager.instance.accountLevel = sd.accountLevel;
        ResourceManager.instance.accountLevelExp = sd.accountLevelExp;
        ResourceManager.instance.animalCardInven = sd.animalCardInven;
        ResourceManager.instance.animalSpecialInviteCardInven = sd.animalSpecialInviteCardInven;
        ResourceManager.instance.ETCInventory = sd.ETCInventory;
        ResourceManager.instance.FoodInventory = sd.FoodInventory;
        ResourceManager.instance.CostumePart_Inventory = sd.CostumePart_Inventory;
        ResourceManager.instance.gem = sd.gem;
        ResourceManager.instance.gold = sd.gold;
        ResourceManager.instance.MealInventory = sd.MealInventory;
        ResourceManager.instance.RedeemedCouponCode = sd.RedeemedCouponCode;
        ResourceManager.instance.SnackInventory = sd.SnackInventory;
        ResourceManager.instance.gardenName = sd.gardenName;
        ResourceManager.instance.ScreenShotItemInven = sd.ScreenShotItemInven;

        // scheduleManager
        ScheduleManager.instance.currentYear = sd.currentYear;
        ScheduleManager.instance.currentMonthIndex = sd.currentMonthIndex;
        ScheduleManager.instance.currentMonthGraduationFinished = sd.currentMonthGraduationFinished;

        // mainQuestManager
        MainQuestManager.Instance.currentQuestIndex = sd.currentQuestIndex;
        MainQuestManager.Instance.goalCount1 = sd.goalCount1;
        MainQuestManager.Instance.remainTime = sd.remainTime;
        MainQuestManager.Instance.questPhase = sd.questPhase;
        MainQuestManager.Instance.playedOpenEventDialog = sd.playedOpenEventDialog;
        MainQuestManager.Instance.playedOpenAfterFunc = sd.playedOpenAfterFunc;
        MainQuestManager.Instance.playedAchievedAfterFunc = sd.playedAchievedAfterFunc;
        MainQuestManager.Instance.isFirstOpen = sd.isFirstOpen;

        // Runs only after every quest field above has been assigned, so anything it reads from
        // those fields sees the restored values.
        MainQuestManager.Instance.loadcurrentQuest();

        // TutorialManager
        TutorialManager.instance.petTutorialNum = sd.petTutorialNum;
        TutorialManager.instance.itemGiveTutorialNum = sd.itemGiveTutorialNum;
        TutorialManager.instance.mainQuest_tutorialNum = sd.mainQuest_tutorialNum;
        TutorialManager.instance.finished_wholeTutorial = sd.finished_wholeTutorial;
        TutorialManager.instance.finished_scheduleTutorial = sd.finished_scheduleTutorial;
        TutorialManager.instance.MenuOpenDataDictionary = sd.MenuOpenDataDictionary;
        TutorialManager.instance.costumeOpenQuestStartTime = sd.costumeOpenQuestStartTime;
        TutorialManager.instance.finished_costumeOpenQuest = sd.finished_costumeOpenQuest;

        // KitchenManager
        KitchenManager.instance.kitchenLevel = sd.kitchenLevel;

        // ScheduleUI
        ScheduleUI.instance.tutorialLock = sd.tutorialLock;

        // AchievementManager
        AchievementManager.instance.ExploreProgress = sd.ExploreProgress;
        AchievementManager.instance.achievementRecord = sd.achievementRecord;
        AchievementManager.instance.achievementResultDictionary = sd.achievementResultDictionary;
        AchievementManager.instance.giftedCostumesetDic = sd.giftedCostumesetDic;

        // DanceTimeManager
        DanceTimeManager.instance.currentHappyPoint = sd.currentHappyPoint;

        // MusicBoxManager
        MusicBoxManager.instance.musicBoxLevel = sd.musicBoxLevel;
        MusicBoxManager.instance.selectedMusic = sd.selectedMusic;

        //Time Checker
        TimeChecker.instance.alamTime = sd.alamTime;
        TimeChecker.instance.SetLastSavedTime(sd.lastSavedTime);

        // TicketManager
        TicketManager.instance.Init();
        TicketManager.instance.scheduleTicketData = sd.scheduleTicketData;
        TicketManager.instance.adsTicketData = sd.adsTicketData;

        // SettingMenuUIController
        SettingMenuUIController.instance.alamOn = sd.alamOn;
        SettingMenuUIController.instance.preventLeftUIHide = sd.preventLeftUIHide;
        SettingMenuUIController.instance.batterySaveOn = sd.batterySaveOn;

        // ShopManager
        ShopManager.instance.bought_startpackage = sd.bought_startpackage;
        ShopManager.instance.bought_event_panda = sd.bought_event_panda;
        ShopManager.instance.news = sd.news;

        // NoticeUIController
        NoticeUIController.instance.bNoMoreNoticeToday = sd.bNoMoreNoticeToday;

        // GraduationDataManager
        GraduationDataManager.instance.graduationDataList = sd.graduationDataList;

        // ContestManager
        ContestManager.instance.contestResultDataArray = sd.contestResultDataArray;

        // loading data for user with older data
        if (sd.saveVersion <= 5)
        {
            // DailyRewardManager
            DailyRewardManager.instance.currentDay = 0;
            DailyRewardManager.instance.currentWeek = 0;
            DailyRewardManager.instance.recievedDailyReward = false;
        }
        else
        {
            // DailyRewardManager
            DailyRewardManager.instance.currentDay = sd.currentDay;
            DailyRewardManager.instance.currentWeek = sd.currentWeek;
            DailyRewardManager.instance.recievedDailyReward = sd.recievedDailyReward;
        }



        // error checking for updated data.
        if (sd.saveVersion <= 6)
        {
            CageManager.instance.Init();
            CageManager.instance.Reset();
            // load animals
            LoadAnimals(0, sd.animalDataList_normal, AnimalInviteType.normal);
            LoadAnimals(0, sd.animalDataList_graduatedAnimalInvite, AnimalInviteType.graduatedAnimalInvite);

            //load envObjects
            for (int i = 0; i < sd.envObjectSaveDataList.Count; i++)
            {
                ScString envObjectName = sd.envObjectSaveDataList[i].envObjectName;
                Vector3 envObjectPosition = new Vector3(sd.envObjectSaveDataList[i].position_x, sd.envObjectSaveDataList[i].position_y, sd.envObjectSaveDataList[i].position_z);

                GameObject plantGO = CageManager.instance.SpawnEnvObjectWithCageIndex(0, envObjectName, envObjectPosition);
                plantGO.GetComponent<EnvObject>().lastHarvestTime = sd.envObjectSaveDataList[i].lastHarvestTime;
                plantGO.GetComponent<EnvObject>().productProcessedTime = sd.envObjectSaveDataList[i].productProcessedTime;
                plantGO.GetComponent<EnvObject>().currentHarvestNum = sd.envObjectSaveDataList[i].currentHarvestNum;
                plantGO.GetComponent<EnvObject>().level = sd.envObjectSaveDataList[i].level;
            }

            CageManager.instance.CageArray[0].availableAnimalSlotNum = sd.availableAnimalSlotNum;
            CageManager.instance.CageArray[0].availableHarvestSlotNum = sd.availableHarvestSlotNum;
            CageManager.instance.CageArray[0].availableLandScapeSlotNum = sd.availableLandScapeSlotNum;
        }
        else
        {
            int cageIndex = 0;
            CageManager.instance.Init();
            // Saved cages are matched to CageArray by position, so the saved list must not be
            // longer than CageArray. Cages beyond the saved list keep whatever state Init left
            // them in.
            foreach (CageSaveData cageSaveData in sd.cageSaveDataList)
            {
                CageManager.instance.CageArray[cageIndex].isActiveCage = cageSaveData.isActiveCage;

                LoadAnimals(cageIndex, cageSaveData.animalDataList_normal, AnimalInviteType.normal);
                LoadAnimals(cageIndex, cageSaveData.animalDataList_graduatedAnimalInvite, AnimalInviteType.graduatedAnimalInvite);

                // Teacher-invited animals are respawned only for version 9 and up. Older files are
                // loaded as if they had none.
                if (sd.saveVersion >= 9)
                {
                    LoadAnimals(cageIndex, cageSaveData.animalDataList_teacherAnimalInvite, AnimalInviteType.teacher);
                }

                //load envObjects
                for (int i = 0; i < cageSaveData.envObjectSaveDataList.Count; i++)
                {
                    ScString envObjectName = cageSaveData.envObjectSaveDataList[i].envObjectName;
                    Vector3 envObjectPosition = new Vector3(cageSaveData.envObjectSaveDataList[i].position_x, cageSaveData.envObjectSaveDataList[i].position_y, cageSaveData.envObjectSaveDataList[i].position_z);

                    GameObject plantGO = CageManager.instance.SpawnEnvObjectWithCageIndex(cageIndex, envObjectName, envObjectPosition);
                    plantGO.GetComponent<EnvObject>().lastHarvestTime = cageSaveData.envObjectSaveDataList[i].lastHarvestTime;
                    plantGO.GetComponent<EnvObject>().productProcessedTime = cageSaveData.envObjectSaveDataList[i].productProcessedTime;
                    plantGO.GetComponent<EnvObject>().currentHarvestNum = cageSaveData.envObjectSaveDataList[i].currentHarvestNum;
                    plantGO.GetComponent<EnvObject>().level = cageSaveData.envObjectSaveDataList[i].level;
                }
                CageManager.instance.CageArray[cageIndex].availableAnimalSlotNum = cageSaveData.availableAnimalSlotNum;
                CageManager.instance.CageArray[cageIndex].availableHarvestSlotNum = cageSaveData.availableHarvestSlotNum;
                CageManager.instance.CageArray[cageIndex].availableLandScapeSlotNum = cageSaveData.availableLandScapeSlotNum;
                cageIndex++;
            }
        }

        // error checking for updated data.
        if (sd.saveVersion <= 7)
        {
            ResourceManager.instance.ETC_EnvObject_Inventory = new Dictionary<ScString, Inventory_EnvObjectData_Stackable>();
            foreach (KeyValuePair<ScString, Inventory_EnvObjectData> pair  in sd.ETC_EnvObject_Inventory)
            {
                // Inventory_EnvObjectData_Stackable must be a struct, because this local is filled
                // field by field without new. A new Stack is made for each key, so no two entries
                // share a stack.
                Inventory_EnvObjectData_Stackable data;
                data.levelStack = new Stack<ScInt>();
                for (int i = 0; i < pair.Value.num; i++ )
                {
                    data.levelStack.Push(pair.Value.level);
                }
                ResourceManager.instance.ETC_EnvObject_Inventory.Add(pair.Key, data);
            }
        }
        else
        {
            ResourceManager.instance.ETC_EnvObject_Inventory = sd.ETC_EnvObject_Inventory_Stackable;
        }
        // Runs after ETC_EnvObject_Inventory has been set on either branch, so it sees the
        // restored or converted inventory.
        ResourceManager.instance.UpdateInventory();

        // For version 8 or below, a missing LetterFromGraduate ticket is added and used once,
        // exactly as both TicketManager Init methods do. ContainsKey keeps Add from throwing
        // ArgumentException when the key is already present.
        if (sd.saveVersion <= 8 && !TicketManager.instance.adsTicketData.ContainsKey("LetterFromGraduate"))
        {
            TicketManager.instance.adsTicketData.Add("LetterFromGraduate", new TicketData(1, 0, TicketData.RegenType.daily_18h));
            TicketManager.instance.adsTicketData["LetterFromGraduate"].UseTicket();
        }

        // Before version 9, the morning alarm defaults to on, and the freeCard ticket is replaced
        // by one built with the same arguments the TicketManager Init methods use. Calling Remove
        // before Add avoids a duplicate-key exception whether or not the key existed.
        if (sd.saveVersion < 9)
        {
            SettingMenuUIController.instance.alamOn_morning = true; // newly added

            TicketManager.instance.adsTicketData.Remove(RewardedAdType.freeCard.ToString());
            TicketManager.instance.adsTicketData.Add(RewardedAdType.freeCard.ToString(), new TicketData(1, 0, TicketData.RegenType.daily_12h));


        }
        else
        {
            SettingMenuUIController.instance.alamOn_morning = sd.alamOn_morning;

            ShopManager.instance.bought_teacherpackage = sd.bought_teacherpackage;
        }

        // Before version 10, giveMealOnPlay defaults to true; from version 10 on, the saved value
        // is used.
        if(sd.saveVersion < 10)
        {
            SettingMenuUIController.instance.giveMealOnPlay = true;
        }
        else
        {
            SettingMenuUIController.instance.giveMealOnPlay = sd.giveMealOnPlay;
        }


        // the below code is to check error after  game loads data from save file.
        if (CheckSaveDataError())
        {
            return false;
        }

        return true;
    
    }

    /// <summary>
    /// For each saved record, spawns an animal of the saved type into the given cage and then
    /// replaces the new AnimalStat's data with the record, overriding whatever the spawn set.
    /// Costume parts are reapplied only when the spawned object has a CostumeSet. An empty list
    /// spawns nothing, and cageIndex must be valid for CageArray.
    /// </summary>
    public static void LoadAnimals(int cageIndex, List<AnimalSaveData> animalSaveDataList, AnimalInviteType inviteType)
    {
        for (int i = 0; i < animalSaveDataList.Count; i++)
        {
            // spawn new animal
            GameObject animalGO = CageManager.instance.CageArray[cageIndex].SpawnAnimal(animalSaveDataList[i].animalType, inviteType);

            // reset animal stat by saved file
            AnimalStat animalStat = animalGO.GetComponent<AnimalStat>();
            animalStat.data = animalSaveDataList[i];

            CostumeSet cs = animalGO.GetComponent<CostumeSet>();
            if (cs != null)
            {
                animalGO.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalStat.data.costumeParts);
            }
        }

    }

    /// <summary>
    /// Always logs and shows the text looked up under the Error_restart key in a message popup. The
    /// corrupt-save report is sent only outside the editor.
    /// </summary>
    public static void OpenLoadErrorPopup()
    {
        Debug.LogError("OpenLoadErrorPopup()");
        if (UnityEngine.Application.isEditor == false)
        {
            SettingMenuUIController.instance.ReportCorruptSaveFile();
        }
        msgPopupUIController.instance.open(TextHelper.GetText("Error_restart"));
    }

    /// <summary>
    /// Closes the message popup, then starts the game the way a first install does.
    /// </summary>
    private static void Restart()
    {
        msgPopupUIController.instance.ClosePanel();
        GameManager.instance.StartFromFirstInstall();
    }
    /// <summary>
    /// Runs every check instead of stopping at the first, so each failing condition gets its own
    /// log line; it returns true if any check failed. A valid state has at least one animal across
    /// all cages, an accountLevel from 1 to 999 inclusive, and a currentYear of 0 or more. For
    /// example, accountLevel 0 with 3 animals logs one error and returns true.
    /// </summary>
    private static bool CheckSaveDataError()
    {
        bool bError = false;


        if (CageManager.instance.GetTotalAnimalNum() < 1 )
        {
            Debug.LogError("CheckSaveDataError: GetAnimalNum < 1");
            bError = true;
        }

        if (ResourceManager.instance.accountLevel < 1 || ResourceManager.instance.accountLevel > 999 )
        {
            Debug.LogError("CheckSaveDataError: accountLevel < 1 or accountLevel > 999");
            bError = true;
        }

        if (ScheduleManager.instance.currentYear < 0 )
        {
            Debug.LogError("CheckSaveDataError: currentYear < 0");
            bError = true; 
        }

        return bError;
    }
}
