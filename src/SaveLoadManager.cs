using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class SaveLoadManager
{
    public static ScInt saveVersion = new ScInt(10);
    static ScInt loadedSaveVersion = new ScInt(0);
    static bool backupSave = false;

    public static string NORMAL_SAVENAME = "save.gd";
    public static string BACKUP_SAVENAME = "save_backup";
    public static int BACKUP_INDEX = 0;
    public static string BINARY_SAVE_TAG = "AnimalGardenBinarySaveData";
    public static string savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + NORMAL_SAVENAME;
    public enum LoadResult
    {
        loadSuccess,
        loadFail,
        noSaveFile
    }

    public enum SaveReason
    {
        AutoSave,
        Pause,
        Quit,
        Coupon,
        Admin,
        LoadContestScene,
        Purchase,
        SaveBeforeCloudSave,
        graduation,
        Backup,
    }

    public static bool ExistSave()
    {
        savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + NORMAL_SAVENAME;
        if (File.Exists(savePath))
        {
            return true;
        }
        else
        {//old backup restore
            for (int i = 0; i < 10; i++)
            {
                int loadBackUpIndex = (BACKUP_INDEX + i) % 10;

                savePath = Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + BACKUP_SAVENAME + loadBackUpIndex;
                if (File.Exists(savePath))
                {
                    return true;
                }
            }
            return false;
        }
    }
    public static LoadResult CheckAndLoadSave()
    {
        LoadResult loadResult = LoadResult.noSaveFile;

        Load_BackUpSaveIndex();

        savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + NORMAL_SAVENAME;
        string loadFileName;

        bool bResult=false;
        if (File.Exists(savePath))
        {
            try
            {
                bResult = SaveLoadManagerNew.Load(savePath);
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("loading save Failed: {0} at {1}", e.ToString(), savePath);
                bResult = false;
            }
            Debug.Log("loaded " + savePath + " loadResult:" + bResult);
            if (bResult == true)
            {
                loadResult = LoadResult.loadSuccess;
                return loadResult;
            }
            else
            {
                loadResult = LoadResult.loadFail;
            }
        }

        //easy save normal load
        loadFileName = NORMAL_SAVENAME;
        bResult = false;
        if (ES2.Exists(NORMAL_SAVENAME))
        {
            try
            {
                bResult = Load_easySaveFormat(NORMAL_SAVENAME);
            }
            catch (Exception e)
            {
                Debug.LogWarningFormat("loading save Failed: {0} at {1}", e.ToString(), loadFileName);
                bResult = false;
            }
            Debug.Log("loaded " + loadFileName + " loadResult:" + bResult);
            if (bResult == true)
            {
                loadResult = LoadResult.loadSuccess;
                return loadResult;
            }
            else
            {
                loadResult = LoadResult.loadFail;
            }
        }

        //old backup restore
        for (int i = 0; i < 10; i++)
        {
            //binary backup load
            savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + BACKUP_SAVENAME + BACKUP_INDEX;
            if (File.Exists(savePath))
            {
                GameManager.instance.ResetData();
                try
                {
                    bResult = SaveLoadManagerNew.Load(savePath);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("loading save Failed: {0} at {1}", e.ToString(), savePath);
                    bResult = false;
                }
                if (bResult == true)
                {
                    Debug.Log("loaded " + savePath + " loadResult:" + bResult);
                    loadResult = LoadResult.loadSuccess;
                    return loadResult;
                }
                else
                {
                    loadResult = LoadResult.loadFail;
                }
            }

            //easy save backup load
            if (loadResult != LoadResult.loadSuccess)
            {
                loadFileName = BACKUP_SAVENAME + BACKUP_INDEX;

                if (ES2.Exists(loadFileName))
                {
                    GameManager.instance.ResetData();

                    try
                    {
                        bResult = Load_easySaveFormat(loadFileName);
                    }
                    catch (Exception e)
                    {
                        Debug.LogErrorFormat("loading save Failed: {0} at {1}", e.ToString(), loadFileName);
                        bResult = false;
                    }
                    if (bResult == true)
                    {
                        Debug.Log("loaded " + loadFileName + " loadResult:" + bResult);
                        loadResult = LoadResult.loadSuccess;
                        return loadResult;
                    }
                    else
                    {
                        loadResult = LoadResult.loadFail;
                    }
                }
            }

            if (BACKUP_INDEX == 0)
            {
                BACKUP_INDEX += 10;
            }
            BACKUP_INDEX--;
            BACKUP_INDEX %= 10;
        }

        return loadResult;
    }
    public static void Add_OldBackUpSaveIndex()
    {
        BACKUP_INDEX++;
        BACKUP_INDEX %= 10;
    }
    public static void Load_OldBackUpSaveIndex()
    {
        if (PlayerPrefs.HasKey("BACKUP_INDEX"))
        {
            BACKUP_INDEX = PlayerPrefs.GetInt("BACKUP_INDEX");
            Debug.Log("PlayerPrefs_Load_backUpIndex=" + BACKUP_INDEX);
        }
        else
        {
            Debug.LogError("DoNotHave_BACKUP_INDEX");
        }
    }
    public static void Add_BackUpSaveIndex()
    {
        BACKUP_INDEX++;
        BACKUP_INDEX %= 10;
    }
    public static void Load_BackUpSaveIndex()
    {
        if (PlayerPrefs.HasKey("BACKUP_INDEX"))
        {
            BACKUP_INDEX = PlayerPrefs.GetInt("BACKUP_INDEX");
            Debug.Log("PlayerPrefs_Load_BACKUP_INDEX=" + BACKUP_INDEX);
        }
        else
        {
            Debug.LogError("DoNotHave_BACKUP_INDEX");
        }
    }
    public static void Save(SaveReason saveReason)
    {
        //new save format
        SaveLoadManagerNew.Save(saveReason);
    }
    public static bool Load_easySaveFormat(string filename)
    {
        // Disposed when the method returns or throws, on every path.
        using ES2Reader reader = ES2Reader.Create(filename);

        if (!ES2.Exists(filename + "?tag=ResourceManager.gold"))
        {
            return false;
        }

        if (ES2.Exists(filename + "?tag=saveVersion"))
        {
            try
            {
                loadedSaveVersion = reader.Read<ScInt>("saveVersion");
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("loading save Failed at Read saveVersion: {0}", e.ToString());
                return false;
            }
        }
        if (ES2.Exists(filename + "?tag=GameManager.installTime"))
        {
            long value = reader.Read<long>("GameManager.installTime");
            GameManager.instance.installTime = new DateTime(value);
        }

        string loadedAppVersion = string.Empty;
        if (ES2.Exists(filename + "?tag=Application.version"))
        {
            loadedAppVersion = reader.Read<string>("Application.version");
        }
        if (ES2.Exists(filename + "?tag=userTraceGuid"))
        {
            string loadedUserTraceGuid = reader.Read<string>("userTraceGuid");
        }

        ResourceManager.instance.gold = reader.Read<ScLong>("ResourceManager.gold");
        ResourceManager.instance.gem = reader.Read<ScInt>("ResourceManager.gem");
        ResourceManager.instance.accountLevel = reader.Read<ScInt>("ResourceManager.accountLevel");
        ResourceManager.instance.accountLevelExp = reader.Read<ScInt>("ResourceManager.accountLevelExp");
        ResourceManager.instance.FoodInventory = reader.ReadDictionary<ScString, ScInt>("ResourceManager.FoodInventory");
        ResourceManager.instance.MealInventory = reader.ReadDictionary<ScString, ScInt>("ResourceManager.MealInventory");
        ResourceManager.instance.SnackInventory = reader.ReadDictionary<ScString, ScInt>("ResourceManager.SnackInventory");
        ResourceManager.instance.ETCInventory = reader.ReadDictionary<ScString, ScInt>("ResourceManager.ETCInventory");

        ResourceManager.instance.ETC_EnvObject_Inventory = new Dictionary<ScString, Inventory_EnvObjectData_Stackable>();
        Dictionary<ScString, Inventory_EnvObjectData> loadedInventory_EnvObjectData = reader.ReadDictionary<ScString, Inventory_EnvObjectData>("ResourceManager.ETC_EnvObject_Inventory");
        foreach (KeyValuePair<ScString, Inventory_EnvObjectData> pair in loadedInventory_EnvObjectData)
        {
            Inventory_EnvObjectData_Stackable stack;
            stack.levelStack = new Stack<ScInt>();
            for (int i = 0; i < pair.Value.num; i++)
            {
                stack.levelStack.Push(pair.Value.level);
            }
            ResourceManager.instance.ETC_EnvObject_Inventory.Add(pair.Key, stack);
        }
        ResourceManager.instance.animalCardInven = reader.ReadDictionary<AnimalType, ScInt>("ResourceManager.animalCardInven");
        ResourceManager.instance.animalSpecialInviteCardInven = reader.ReadDictionary<AnimalType, ScInt>("ResourceManager.animalSpecialInviteCardInven");
        ResourceManager.instance.RedeemedCouponCode = reader.ReadDictionary<ScString, ScInt>("ResourceManager.RedeemedCouponCode");

        if (ES2.Exists(filename + "?tag=ResourceManager.CostumePart_Inventory"))
        {
            ResourceManager.instance.CostumePart_Inventory = reader.ReadDictionary<ScString, ScInt>("ResourceManager.CostumePart_Inventory");
        }
        if (ES2.Exists(filename + "?tag=ResourceManager.gardenName"))
        {
            ResourceManager.instance.gardenName = reader.Read<string>("ResourceManager.gardenName");
        }
        if (ES2.Exists(filename + "?tag=ResourceManager.ScreenShotItemInven"))
        {
            ResourceManager.instance.ScreenShotItemInven = reader.ReadDictionary<string, bool>("ResourceManager.ScreenShotItemInven");
        }
        ResourceManager.instance.UpdateInventory();

        ScheduleManager.instance.currentYear = reader.Read<ScInt>("ScheduleManager.currentYear");
        ScheduleManager.instance.currentMonthIndex = reader.Read<ScInt>("ScheduleManager.currentMonthIndex");
        ScheduleManager.instance.currentMonthGraduationFinished = reader.Read<bool>("ScheduleManager.currentMonthGraduationFinished");

        MainQuestManager.Instance.currentQuestIndex = reader.Read<ScInt>("MainQuestManager.currentQuestIndex");
        MainQuestManager.Instance.goalCount1 = reader.Read<int>("MainQuestManager.goalCount1");
        MainQuestManager.Instance.remainTime = reader.Read<int>("MainQuestManager.remainTime");
        MainQuestManager.Instance.questPhase = reader.Read<MainQuestPhase>("MainQuestManager.questPhase");
        MainQuestManager.Instance.playedOpenEventDialog = reader.Read<bool>("MainQuestManager.playedOpenEventDialog");
        MainQuestManager.Instance.playedOpenAfterFunc = reader.Read<bool>("MainQuestManager.playedOpenAfterFunc");
        MainQuestManager.Instance.playedAchievedAfterFunc = reader.Read<bool>("MainQuestManager.playedAchievedAfterFunc");
        MainQuestManager.Instance.isFirstOpen = reader.Read<bool>("MainQuestManager.isFirstOpen");
        MainQuestManager.Instance.loadcurrentQuest();


        {
            if (ES2.Exists(filename + "?tag=TutorialManager.petTutorialNum"))
            {
                TutorialManager.instance.petTutorialNum = reader.Read<int>("TutorialManager.petTutorialNum");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.itemGiveTutorialNum"))
            {
                TutorialManager.instance.itemGiveTutorialNum = reader.Read<int>("TutorialManager.itemGiveTutorialNum");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.mainQuest_tutorialNum"))
            {
                TutorialManager.instance.mainQuest_tutorialNum = reader.Read<int>("TutorialManager.mainQuest_tutorialNum");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.finished_wholeTutorial"))
            {
                TutorialManager.instance.finished_wholeTutorial = reader.Read<bool>("TutorialManager.finished_wholeTutorial");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.finished_scheduleTutorial"))
            {
                TutorialManager.instance.finished_scheduleTutorial = reader.Read<bool>("TutorialManager.finished_scheduleTutorial");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.MenuOpenDataDictionary"))
            {
                TutorialManager.instance.MenuOpenDataDictionary = reader.ReadDictionary<string, MenuOpenData>("TutorialManager.MenuOpenDataDictionary");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.tutorialFinishTime"))
            {
                TutorialManager.instance.costumeOpenQuestStartTime = reader.Read<DateTime>("TutorialManager.tutorialFinishTime");
            }
            if (ES2.Exists(filename + "?tag=TutorialManager.finished_costumeOpenQuest"))
            {
                TutorialManager.instance.finished_costumeOpenQuest = reader.Read<bool>("TutorialManager.finished_costumeOpenQuest");
            }
        }
        KitchenManager.instance.kitchenLevel = reader.Read<ScInt>("KitchenManager.kitchenLevel");
        ScheduleUI.instance.tutorialLock = reader.Read<bool>("ScheduleUI.tutorialLock");

        if (ES2.Exists(filename + "?tag=AchievementManager.ExploreProgress"))
        {
            AchievementManager.instance.ExploreProgress = reader.ReadDictionary<string, bool>("AchievementManager.ExploreProgress");
        }
        if (ES2.Exists(filename + "?tag=AchievementManager.achievementRecord"))
        {
            AchievementManager.instance.achievementRecord = reader.ReadDictionary<QuestGoalType, ScInt>("AchievementManager.achievementRecord");
        }
        if (ES2.Exists(filename + "?tag=AchievementManager.achievementResultDictionary"))
        {
            AchievementManager.instance.achievementResultDictionary = reader.ReadDictionary<ScString, AchievementState>("AchievementManager.achievementResultDictionary");
        }
        if (ES2.Exists(filename + "?tag=AchievementManager.giftedCostumesetDic"))
        {
            AchievementManager.instance.giftedCostumesetDic = reader.ReadDictionary<ScString, ScInt>("AchievementManager.giftedCostumesetDic");
        }
        DanceTimeManager.instance.currentHappyPoint = reader.Read<ScInt>("DanceTimeManager.currentHappyPoint");
        MusicBoxManager.instance.musicBoxLevel = reader.Read<ScInt>("MusicBoxManager.musicBoxLevel");
        MusicBoxManager.instance.selectedMusic = reader.Read<string>("MusicBoxManager.selectedMusic");

        CageManager.instance.Init();
        int normalAnimalNum = reader.Read<int>("Cage.animalNum");
        LoadAnimals(reader, normalAnimalNum, filename, AnimalInviteType.normal);

        if (ES2.Exists(filename + "?tag=Cage.invitedAnimalNum"))
        {
            int invitedAnimalNum = reader.Read<int>("Cage.invitedAnimalNum");
            LoadAnimals(reader, invitedAnimalNum, filename, AnimalInviteType.graduatedAnimalInvite);
        }

        int envObjectNum = reader.Read<int>("Cage.envObjectNum");
        for (int i = 0; i < envObjectNum; i++)
        {
            ScString envOb_Name = reader.Read<ScString>("envObject." + i + ".envObjectName");
            Vector3 position = reader.Read<Vector3>("envObject." + i + ".position");

            GameObject envObjectGO = CageManager.instance.SpawnEnvObjectWithCageIndex(0, envOb_Name, position);

            envObjectGO.GetComponent<EnvObject>().lastHarvestTime = Convert.ToDateTime(reader.Read<string>("envObject." + i + ".lastHarvestTime"));
            envObjectGO.GetComponent<EnvObject>().currentHarvestNum = reader.Read<ScInt>("envObject." + i + ".currentHarvestNum");
            envObjectGO.GetComponent<EnvObject>().level = reader.Read<ScInt>("envObject." + i + ".level");
        }

        CageManager.instance.CageArray[0].availableAnimalSlotNum = reader.Read<ScInt>("Cage.availableAnimalSlotNum");
        CageManager.instance.CageArray[0].availableHarvestSlotNum = reader.Read<ScInt>("Cage.availableHarvestSlotNum");
        CageManager.instance.CageArray[0].availableLandScapeSlotNum = reader.Read<ScInt>("Cage.availableLandScapeSlotNum");

        TimeChecker.instance.alamTime = DateTime.FromBinary(reader.Read<long>("TimeChecker.alamTime"));
        TimeChecker.instance.SetLastSavedTime(DateTime.FromBinary(reader.Read<long>("TimeChecker.SetLastSavedTime")));



        TicketManager.instance.Init();
        int scheduleTicketDataNum = reader.Read<int>("TicketManager.scheduleTicketDataNum");
        for (int i = 0; i < scheduleTicketDataNum; i++)
        {
            string loadedKey = reader.Read<string>("TicketManager.scheduleTicketData." + i + ".Key");
            if (TicketManager.instance.scheduleTicketData.ContainsKey(loadedKey))
            {
                TicketManager.instance.scheduleTicketData[loadedKey].isEnable = reader.Read<bool>("TicketManager.scheduleTicketData." + i + ".isEnable");
                TicketManager.instance.scheduleTicketData[loadedKey].currentRemainTicket = reader.Read<ScInt>("TicketManager.scheduleTicketData." + i + ".currentRemainTicket");
                TicketManager.instance.scheduleTicketData[loadedKey].nextRegenTimeDesc = reader.Read<TicketData.RegenTimeDescription>("TicketManager.scheduleTicketData." + i + ".nextRegenTimeDesc");
                TicketManager.instance.scheduleTicketData[loadedKey].nextTicketOpenTime = reader.Read<DateTime>("TicketManager.scheduleTicketData." + i + ".nextTicketOpenTime");
                TicketManager.instance.scheduleTicketData[loadedKey].nextTicketRegenTime = reader.Read<DateTime>("TicketManager.scheduleTicketData." + i + ".nextTicketRegenTime");
            }
        }
        int adsTicketDataNum = reader.Read<int>("TicketManager.adsTicketDataNum");
        for (int i = 0; i < adsTicketDataNum; i++)
        {
            string loadedKey = reader.Read<string>("TicketManager.adsTicketData." + i + ".Key");
            if (TicketManager.instance.adsTicketData.ContainsKey(loadedKey))
            {
                TicketManager.instance.adsTicketData[loadedKey].isEnable = reader.Read<bool>("TicketManager.adsTicketData." + i + ".isEnable");
                TicketManager.instance.adsTicketData[loadedKey].currentRemainTicket = reader.Read<ScInt>("TicketManager.adsTicketData." + i + ".currentRemainTicket");
                TicketManager.instance.adsTicketData[loadedKey].nextRegenTimeDesc = reader.Read<TicketData.RegenTimeDescription>("TicketManager.adsTicketData." + i + ".nextRegenTimeDesc");
                TicketManager.instance.adsTicketData[loadedKey].nextTicketOpenTime = reader.Read<DateTime>("TicketManager.adsTicketData." + i + ".nextTicketOpenTime");
                TicketManager.instance.adsTicketData[loadedKey].nextTicketRegenTime = reader.Read<DateTime>("TicketManager.adsTicketData." + i + ".nextTicketRegenTime");
            }
        }

        SettingMenuUIController.instance.alamOn = reader.Read<bool>("SettingMenuUIController.alamOn");
        SettingMenuUIController.instance.alamOn_morning = reader.Read<bool>("SettingMenuUIController.alamOn_morning");

        ShopManager.instance.bought_startpackage = reader.Read<bool>("ShopManager.bought_startpackage");
        if (ES2.Exists(filename + "?tag=ShopManager.bought_event_panda"))
        {
            ShopManager.instance.bought_event_panda = reader.Read<bool>("ShopManager.bought_event_panda");
        }

        ShopManager.instance.news = reader.Read<string>("ShopManager.news");
        NoticeUIController.instance.bNoMoreNoticeToday = reader.Read<bool>("NoticeUIController.bNoMoreNoticeToday");

        if (reader.TagExists("GraduationDataManager.graduationDataList.Count"))
        {
            GraduationDataManager.instance.graduationDataList.Clear();
            int count = reader.Read<int>("GraduationDataManager.graduationDataList.Count");
            for (int i = 0; i < count; i++)
            {
                GraduationData g = new GraduationData();
                g.graduationYear = reader.Read<int>("graduationDataList." + i + ".graduationYear");
                g.graduationMonth = reader.Read<int>("graduationDataList." + i + ".graduationMonth");
                int graduationAnimalDataListCount = reader.Read<int>("graduationDataList." + i + ".graduationAnimalDataList.Count");
                for (int u = 0; u < graduationAnimalDataListCount; u++)
                {
                    string tagPrefix = "graduationDataList." + i;
                    AnimalSaveData data = LoadAnimalSaveData(reader, u, filename, tagPrefix);
                    g.graduationAnimalDataList.Add(data);
                }
                GraduationDataManager.instance.graduationDataList.Add(g);
            }
        }
        else
        {
            GraduationDataManager.instance.LoadFromLocal();
        }

        if (reader.TagExists("contestResultDataArray"))
        {
            ContestManager.instance.contestResultDataArray = reader.Read2DArray<ContestResultData>("contestResultDataArray");
        }
        else
        {
            ContestManager.instance.LoadContestResultData();
        }

        if (CheckSaveDataError())
        {
            return false;
        }

        return true;
    }
    public static void LoadAnimals(ES2Reader reader, int animalNum, string filename, AnimalInviteType inviteType)
    {
        string tagPrefix;
        if (inviteType == AnimalInviteType.normal)
        {
            tagPrefix = "AnimalSaveData.";
        }
        else
        {
            tagPrefix = "InvitedAnimalSaveData.";
        }
        for (int i = 0; i < animalNum; i++)
        {
            AnimalSaveData data = LoadAnimalSaveData(reader, i, filename, tagPrefix);
            GameObject animalGO = CageManager.instance.SpawnAnimalWithCageIndex(0, data.animalType, inviteType);
            AnimalStat animalStat = animalGO.GetComponent<AnimalStat>();
            animalStat.data = data;

            CostumeSet costumeSet = animalGO.GetComponent<CostumeSet>();
            if (costumeSet != null)
            {
                animalGO.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalStat.data.costumeParts);
            }
        }
    }
    public static AnimalSaveData LoadAnimalSaveData(ES2Reader reader, int i, string filename, string tagPrefix)
    {
        AnimalSaveData data = new AnimalSaveData();

        data.animalType = reader.Read<AnimalType>(tagPrefix + i + ".animalType");
        data.totalSmilePoint = reader.Read<ScInt>(tagPrefix + i + ".totalSmilePoint");

        data.animalName = reader.Read<string>(tagPrefix + i + ".animalName");
        data.animalLevel = reader.Read<ScInt>(tagPrefix + i + ".animalLevel");
        data.animalExp = reader.Read<ScInt>(tagPrefix + i + ".animalExp");
        data.weight = reader.Read<ScFloat>(tagPrefix + i + ".weight");
        data.gagScore = reader.Read<ScFloat>(tagPrefix + i + ".gagScore");
        data.loveScore = reader.Read<ScFloat>(tagPrefix + i + ".loveScore");
        data.inventScore = reader.Read<ScFloat>(tagPrefix + i + ".inventScore");
        data.animalRecord = reader.Read<AnimalRecord>(tagPrefix + i + ".animalRecord");


        data.petRemainTime = reader.Read<ScFloat>(tagPrefix + i + ".petRemainTime");
        data.remainSnackTime = reader.Read<ScFloat>(tagPrefix + i + ".remainSnackTime");
        data.lastMealTime = reader.Read<DateTime>(tagPrefix + i + ".lastMealTime");
        data.bSnackEat = reader.ReadArray<bool>(tagPrefix + i + ".bSnackEat");
        data.currentSnackSetIndex = reader.Read<ScInt>(tagPrefix + i + ".currentSnackSetIndex");
        data.petGuageAmount = reader.Read<ScFloat>(tagPrefix + i + ".petGuageAmount");
        data.remainExpTime = reader.Read<ScInt>(tagPrefix + i + ".remainExpTime");

        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".getLetterToday"))
        {
            data.getLetterToday = reader.Read<bool>(tagPrefix + i + ".getLetterToday");
        }
        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".remainHappyTime"))
        {
            data.remainHappyTime = reader.Read<ScFloat>(tagPrefix + i + ".remainHappyTime");
        }
        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".remainUnHappyTime"))
        {
            data.remainUnHappyTime = reader.Read<ScFloat>(tagPrefix + i + ".remainUnHappyTime");
        }
        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".remainInviteTime"))
        {
            data.remainInviteTime = reader.Read<float>(tagPrefix + i + ".remainInviteTime");
        }

        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".costumeSetName"))
        {
            data.costumeSetName = reader.Read<ScString>(tagPrefix + i + ".costumeSetName");
        }

        if (ES2.Exists(filename + "?tag=" + tagPrefix + i + ".costumeParts"))
        {
            data.costumeParts = reader.ReadList<CostumePartSaveData>(tagPrefix + i + ".costumeParts");
        }
        return data;
    }

    static bool CheckSaveDataError()
    {
        bool bSaveError = false;

        int savedNormalAnimalNum = CageManager.instance.CageArray[0].GetNormalAnimalNum();
        if (savedNormalAnimalNum < 1 && ResourceManager.instance.accountLevel < 2)
        {
            bSaveError = true;
        }

        return bSaveError;
    }
    public static void OpenLoadErrorPopup()
    {

#if UNITY_EDITOR
        Debug.LogError("assertDuringLoadFail");
#endif
        Debug.LogError("OpenLoadErrorPopup()");
        if (!Application.isEditor)
        {
            SettingMenuUIController.instance.ReportCorruptSaveFile();
        }
        msgPopupUIController.instance.open(TextHelper.GetText("Error_restart"));
    }
    static void Restart()
    {
        msgPopupUIController.instance.ClosePanel();
        GameManager.instance.StartFromFirstInstall();
    }

}
