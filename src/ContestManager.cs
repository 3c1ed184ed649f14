/*
 * Runs a contest from the main scene into the contest scene and back, then pays out its results.
 * LoadContestScene stores the chosen animals and a schedule snapshot, sets loadContestPrefab and
 * writes it all to contestManager.gd before changing scene; Start in the contest scene then
 * instantiates the prefab that matches CurrentContest. LoadMainScene sets justFinishedContest and
 * saves again, so Start in the main scene raises ContestFinished and either records the result and
 * grants rewards or graduates the animals. During a contest the class also hands out NPC opponents
 * from per-class pools filled by InitContestNpcData, and it spawns NPC and user animals from
 * Resources prefabs. The flags and animal data that cross the scene change travel through the save
 * file, and Awake reads them back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

//날짜 및 간단한 정보들을 저장합니다.

public class ContestManager : MonoBehaviour
{
    
    /// <summary>
    /// Second dimension of contestResultDataArray, so valid contest levels are 0 to 49; every grid
    /// allocation in this class uses it.
    /// </summary>
    private static ScInt maxContestLevel = 50;
    public static ScInt[] contestLevelLock = {1,7, 16, 22, 26, 31, 37, 43, 49};
    /// <summary>
    /// Singleton reference claimed in Awake; LoadContestScene itself goes through it when it calls
    /// setcontestAnimals.
    /// </summary>
    public static ContestManager instance = null;
   

    /// <summary>
    /// Level being played. It is the second index into contestResultDataArray and part of the
    /// reward key, so it must stay below maxContestLevel.
    /// </summary>
    public
    ScInt CurrentContestLevel = 0;
    /// <summary>
    /// Placement from the last run, where lower is better: SaveContestResult keeps the smallest
    /// value as bestScore, and MakeContestRewardBox reads it as rank 1 to 3. Reset and the
    /// initializer set it to 100.
    /// </summary>
    public ScInt CurrentContestResult = 100;
    
    /// <summary>
    /// Four NPC pools indexed by NPC classLevel. They are created in Awake, filled by
    /// InitContestNpcData and drained by SelectNpcData; a classLevel outside 0 to 3 throws.
    /// </summary>
    private List<NPCAnimalData>[] NPCListArray = new List<NPCAnimalData>[4];
    
    /// <summary>
    /// Time scale that Start applies when autoMode is on, for every contest type except graduation.
    /// </summary>
    private static float AUTOMODE_TIMESCALE = 2.5f;
    
    public ContestManager() { }

    //테스트 세팅
    bool contestTestMode;//켜기전 Unity의 Hierachy에도 TestCode가 꺼져있는지 확인해주세요 (build에서는 ContestManager 뿐만 아니라 WeightContest,gagContest 도 영향을 받습니다.)
    /// <summary>
    /// SaveToLocal writes it together with hasTeacher and teacherType, and LoadFromLocal reads
    /// these three back only when their tags exist.
    /// </summary>
    public bool autoMode;
    public bool hasTeacher;
    public AnimalType teacherType;

    /// <summary>
    /// LoadContestScene sets it, and Start in the contest scene consumes it, which instantiates the
    /// contest prefab once and then clears it.
    /// </summary>
    public bool loadContestPrefab = false;
    /// <summary>
    /// LoadMainScene sets it, and the next main-scene Start then runs result recording and rewards.
    /// Both reward paths clear it before Start saves, so the same run is not processed again on a
    /// later load.
    /// </summary>
    public bool justFinishedContest = false;
    public ContestType CurrentContest = ContestType.weight;
    public bool winBoss = false;
    /// <summary>
    /// Year, month index and season copied from ScheduleManager when the contest scene is loaded,
    /// then saved with the rest of the run state.
    /// </summary>
    public ScInt currentYear;
    public ScInt currentMonthIndex;
    public SeasonType currentSeason;
    /// <summary>
    /// Save data of the animals entered in the current run, or null when none is pending.
    /// SaveToLocal writes its length as animalNum (0 for null), and LoadFromLocal turns 0 back into
    /// null.
    /// </summary>
    public AnimalSaveData[] contestAnimalDatas = null;

    /// <summary>
    /// Animal whose card receives the placement points in MakeContestRewardBox.
    /// </summary>
    public AnimalType userRewardSelectAnimal = AnimalType.pomeranian;


    /// <summary>
    /// Results per contest type and level, indexed as [(int)ContestType, level] and sized from the
    /// enum's name count and maxContestLevel. LoadContestResultData reads it from its own tag;
    /// SaveToLocal and LoadFromLocal do not touch it.
    /// </summary>
    public ContestResultData[,] contestResultDataArray;

    /// <summary>
    /// Static so it outlives the scene switch: LoadMainScene stamps it, and Start in the main scene
    /// logs the real time elapsed since then.
    /// </summary>
    static float loadingTime;

    /// <summary>
    /// Raised from the main-scene Start with the contest type, level and result, before any reward
    /// is granted.
    /// </summary>
    public static event Action<ContestType, int,int> ContestFinished;
    /// <summary>
    /// Raised after a graduation with the number of cage animals that graduated.
    /// </summary>
    public static event Action<int> graduate_animal_event;

    /// <summary>
    /// Claims the singleton, or destroys this duplicate object and stops so it never overwrites the
    /// first manager's state. After creating the empty NPC pools it rebuilds the run state. In test
    /// mode it starts from Reset with the contest prefab requested; otherwise it allocates a fresh
    /// result grid and loads contestManager.gd when that file exists, or calls Reset when it does
    /// not.
    /// </summary>
    void Awake()
    {
        contestAnimalDatas = null;

        // If the previous manager was destroyed along with its scene, Unity's null comparison is
        // true, and this new object takes over the static reference.
        if (instance == null) instance = this;
        else if(instance != this)
        {
            Destroy(gameObject);
            return;
        }

        for (int i = 0; i < 4; i++) NPCListArray[i] = new List<NPCAnimalData>();

        if (contestTestMode)
        {
            Reset();
            loadContestPrefab = true;
            justFinishedContest = false;
            contestAnimalDatas = null;

        }
        else
        {

            // Every cell gets its own ContestResultData, so SaveContestResult and
            // IsCurrentBossClear can index any type and level without meeting null.
            contestResultDataArray = new ContestResultData[Enum.GetNames(typeof(ContestType)).Length, maxContestLevel];

            for (int i = 0; i < Enum.GetNames(typeof(ContestType)).Length; i++)
            {
                for (int j = 0; j < maxContestLevel; j++)
                {
                    contestResultDataArray[i, j] = new ContestResultData();
                }
            }


            if (ES2.Exists("contestManager.gd"))
            {
                Debug.Log("ContestManager.gd load Start");              
                LoadFromLocal();
                Debug.Log("ContestManager.gd load End");
                // A pending finished run means the main scene is about to show contest rewards, so
                // DanceTimeManager is told not to open its bonus popup. DanceTimeManager.instance
                // must already exist when this Awake runs.
                if (justFinishedContest)
                {
                    DanceTimeManager.instance.doNotOpenBonusPopup = true;
                }
                
            }
            else
            {
                Reset();
            }

        }

        
    }

    // Start is called before the first frame update
    public void Start()
    {
        Debug.Log(SceneManager.GetActiveScene().name);
        // Clears any speed-up left by a previous auto-mode contest before the new scale is chosen
        // below.
        Time.timeScale = 1.0f;
        // Contest-scene half of the round trip. The prefab path is Contest/graduation for
        // graduation and Contest/<type>Contest for the other types, for example
        // Contest/weightContest.
        if (loadContestPrefab)
        {
            // Outside the contest scene the prefab flag stays set, and Start returns before
            // reaching the finished-run block.
            if (SceneManager.GetActiveScene().name != "contest") return;

          
            GameObject contestRoomChoredItem;
            string contestRoomChoredItemPath;
            if(CurrentContest == ContestType.graduation)
            {
                contestRoomChoredItemPath = "Contest/" + CurrentContest.ToString();
            }
            else
            {
                contestRoomChoredItemPath = "Contest/" + CurrentContest.ToString()+ "Contest";

            }

            contestRoomChoredItem = Resources.Load(contestRoomChoredItemPath) as GameObject;

            Instantiate(contestRoomChoredItem);

            // Both flags are cleared here, so the finished-run block below does not fire in the
            // contest scene.
            loadContestPrefab = false;
            justFinishedContest = false;

            if (autoMode && CurrentContest != ContestType.graduation)
                Time.timeScale = AUTOMODE_TIMESCALE;
            else
                Time.timeScale = 1.0f;

        }

        // Main-scene half of the round trip. The event fires first; graduation then goes through
        // GiveGraduationRewardAndUpdateMent, while other contests record the result on the
        // animals, update the grid and grant rewards. The closing SaveToLocal stores the cleared
        // flags.
        if (justFinishedContest)
        {
            Debug.Log("loadingTime2:"+(Time.realtimeSinceStartup-loadingTime));

            if (ContestFinished != null) ContestFinished(CurrentContest, CurrentContestLevel,CurrentContestResult);              
            
            if (CurrentContest == ContestType.graduation)
            {

                GiveGraduationRewardAndUpdateMent();              
              
            }
            else
            {
                // This order matters: UpdateAnimalRecord needs contestAnimalDatas, and
                // GiveContestReward sets it to null and clears justFinishedContest, so
                // GiveContestReward must run last.
                UpdateAnimalRecord();
                SaveContestResult(CurrentContest, CurrentContestLevel, CurrentContestResult, winBoss);
                GiveContestReward();

            }
            SaveToLocal();
            Debug.Log("loadingTime3:" + (Time.realtimeSinceStartup - loadingTime));



        }
    }

    /// <summary>
    /// Returns the run state to its defaults and replaces the result grid with fresh entries, so
    /// every stored result is dropped.
    /// </summary>
    public void Reset()
    {
        loadContestPrefab = false;
        justFinishedContest = false;
        CurrentContestLevel = 0;
        CurrentContestResult = 100;
        winBoss = false;
        contestAnimalDatas = null;
        
        
        contestResultDataArray = new ContestResultData[Enum.GetNames(typeof(ContestType)).Length, maxContestLevel];
        for (int i = 0; i < Enum.GetNames(typeof(ContestType)).Length; i++)
        {            
            for (int j = 0; j < maxContestLevel; j++)
            { 
                contestResultDataArray[i, j] = new ContestResultData();
               
            }
        }

    }

    /// <summary>
    /// Marks every type and level cell as entered with bestScore 1, the best rank. It needs a fully
    /// populated grid, as left by Awake, Reset or LoadContestResultData.
    /// </summary>
    public void UnlockAllRecord()
    {
        for (int i = 0; i < Enum.GetNames(typeof(ContestType)).Length; i++)
        {
            for (int j = 0; j < maxContestLevel; j++)
            {
                contestResultDataArray[i, j].bestScore = 1;
                contestResultDataArray[i, j].entered = true;

            }
        }
    }

    /// <summary>
    /// Replaces contestAnimalDatas with one entry per selected animal, taken from each AnimalStat's
    /// data in array order.
    /// </summary>
    public void setcontestAnimals(AnimalStat[] animalArray)
    {
        contestAnimalDatas = new AnimalSaveData[animalArray.Length];
        for(int i=0; i<animalArray.Length; i++)
        {
            if (animalArray[i] == null) Debug.LogError("SelectAnimalUIContorller의 AnimalArray에 null이 섞여 있습니다. 미리 null을 제거하거나 리스트로 교체하기를 추천");
            contestAnimalDatas[i] = animalArray[i].data;
        }
    }

    /// <summary>
    /// Reads the boss flag of the cell for CurrentContest and CurrentContestLevel; a level of
    /// maxContestLevel or more throws.
    /// </summary>
    public bool IsCurrentBossClear()
    {
        return contestResultDataArray[(int)CurrentContest, CurrentContestLevel].winBoss;
    }

    public void LoadContestScene()
    {
        
        // The global save runs first, even when the graduation check below refuses to start.
        SaveLoadManager.Save(SaveLoadManager.SaveReason.LoadContestScene);

        // A graduation may not take every animal in the cages. When the selection count equals the
        // cage total, a lock message is shown and the scene does not change.
        if (CurrentContest == ContestType.graduation && SelectAnimalUIController.instance.selectedAnimal.Length == CageManager.instance.GetTotalAnimalNum())
        {
            LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("CantGraduateAllAnimal"));
            return;
        }

            
        instance.setcontestAnimals(SelectAnimalUIController.instance.selectedAnimal);
        Debug.Log("LoadContestScene_selectedAnimal :" + SelectAnimalUIController.instance.selectedAnimal[0].data.animalName);
        Debug.Log("currentContest: " +CurrentContest.ToString());
        
        // Everything the contest scene needs (selected animals, contest type, prefab flag and
        // schedule snapshot) is written to contestManager.gd before LoadScene, because the next
        // scene's manager reads it back in Awake.
        loadContestPrefab = true;

        currentYear = ScheduleManager.instance.currentYear;
        currentMonthIndex = ScheduleManager.instance.currentMonthIndex;
        currentSeason = ScheduleManager.instance.GetCurrentSeason();

        SaveToLocal();

        CentralSystemMessageUIcontroller.instance.Open(TextHelper.GetText("platform_please_wait"), false);
        SceneManager.LoadScene("contest");

    }


    /// <summary>
    /// Lower results are better, so bestScore only ever drops: with a stored 2, a new 1 replaces it
    /// while a 3 does not. The entered flag is set, and winBoss is overwritten with this run's
    /// value on every call.
    /// </summary>
    public void SaveContestResult(ContestType contestType,int contestLevel, int result, bool winboss)
    {

        contestResultDataArray[(int)contestType, contestLevel].entered = true;
        if(contestResultDataArray[(int)contestType, contestLevel].bestScore > result)
        {
            contestResultDataArray[(int)contestType, contestLevel].bestScore = (ScInt)result;
        }
        contestResultDataArray[(int)contestType, contestLevel].winBoss = winboss;
        
    }

    /// <summary>
    /// Flags the run as finished and saves before switching scenes, so the main scene's manager
    /// finds justFinishedContest set and grants rewards in Start; loadingTime marks when the switch
    /// began.
    /// </summary>
    public void LoadMainScene()
    {      
        justFinishedContest = true;        
        loadingTime = Time.realtimeSinceStartup;
        TutorialTextUIcontroller.instance.Open(TextHelper.GetText("platform_please_wait"));

        SaveToLocal();

        SceneManager.LoadScene("main");
        


    }

    /// <summary>
    /// Appends one ContestRecord with the current type, level and result to each cage animal whose
    /// type, name and level all equal a contest animal's. contestAnimalDatas must be non-null, and
    /// the cage array must hold at least GetTotalAnimalNum entries. If two cage animals share all
    /// three values, both get the record.
    /// </summary>
    public void UpdateAnimalRecord()
    {
        int updatedNum = 0;
        AnimalStat[] animals = CageManager.instance.GetAllCageNormalAnimalStats();
        foreach (AnimalSaveData animal in contestAnimalDatas)
        {
            for (int i = 0; i < CageManager.instance.GetTotalAnimalNum(); i++)
            {
                AnimalStat animalStat = animals[i];
                if (animalStat.data.animalType == animal.animalType && animalStat.data.animalName == animal.animalName && animalStat.data.animalLevel == animal.animalLevel)
                {
                    ContestRecord cr = new ContestRecord();
                    cr.contestType = CurrentContest;
                    cr.contestLevel = CurrentContestLevel;
                    cr.record = CurrentContestResult;
                    animalStat.data.animalRecord.contestRecords.Add(cr);
                    
                    updatedNum++;
                }
            }
        }
        
    }
    /// <summary>
    /// Shows the reward built by MakeContestRewardBox, spends one schedule ticket of this contest's
    /// kind, and clears the pending run.
    /// </summary>
    public void GiveContestReward()
    {
        RewardBox rewardBox;
        if (!GameDataManager.Instance.gameData.rewardBoxTable.TryGetValue(CurrentContest.ToString() + "_" + CurrentContestLevel + "_" + CurrentContestResult, out rewardBox))
        {         
            rewardBox = new RewardBox(CurrentContest.ToString() + "_" + CurrentContestLevel + "_" + CurrentContestResult, 0, 0, 0, 0, 0);
        }

        RewardBoxRenderUIController.instance.StartRenderReward(MakeContestRewardBox(userRewardSelectAnimal, CurrentContest, CurrentContestLevel, CurrentContestResult, winBoss), null);

        // The ticket table is keyed by the contest type's name, for example weight; a type with no
        // entry throws.
        TicketManager.instance.scheduleTicketData[CurrentContest.ToString()].UseTicket();
       

        justFinishedContest = false;
        contestAnimalDatas = null;
    }

    /// <summary>
    /// Finds the cage animals that match the contest animals by type, name and level, and records
    /// the graduation under the current year and month. For each match it adds the animal's
    /// graduation gems and destroys its GameObject. The gem amounts go to the reward renderer
    /// together with contestAnimalDatas before that array is cleared; then the event fires, the
    /// month is marked as graduated and the game is saved.
    /// </summary>
    public void GiveGraduationRewardAndUpdateMent()
    {
        Debug.Log("GiveGraduationRewardAndUpdateMent_start");

        List<AnimalStat> graduationList = new List<AnimalStat>();

        AnimalStat[] animals = CageManager.instance.GetAllCageNormalAnimalStats();
        foreach (AnimalSaveData animal in contestAnimalDatas)
        {
            for (int i = 0; i < CageManager.instance.GetTotalAnimalNum(); i++)
            {
                AnimalStat animalStat = animals[i];
                if (animalStat.data.animalType == animal.animalType && animalStat.data.animalName == animal.animalName && animalStat.data.animalLevel == animal.animalLevel)
                {
                    graduationList.Add(animalStat);
                }
            }
        }
        // A count mismatch is only logged. Gems are paid for the matched animals only, while
        // AddGraduationData and the renderer still receive the full contestAnimalDatas.
        if (graduationList.Count != contestAnimalDatas.Length)
        {
            Debug.LogError("contestAnimal과 (" + contestAnimalDatas.Length + ")   graduationList의 숫자" + graduationList.Count +"가 다릅니다.");
        }

        // currentMonthIndex is 0-based, so +1 stores a 1-based month: index 0 becomes month 1.
        GraduationDataManager.instance.AddGraduationData((int)ScheduleManager.instance.currentYear, (int)ScheduleManager.instance.currentMonthIndex + 1, contestAnimalDatas);

        Debug.Log("GiveGraduationRewardAndUpdateMent_AddGraduationData");
        int[] gradGemAmounts = new int[graduationList.Count];
        for(int i=0; i< graduationList.Count; i++)
        { 
            int gradGemAmount = graduationList[i].GetGraduationGemAmount();
            gradGemAmounts[i] = gradGemAmount;

            ResourceManager.instance.AddGem(gradGemAmount);
            Debug.Log("Gem_add:Graduation " + gradGemAmount);

            Destroy(graduationList[i].gameObject);
            Debug.Log("GiveGraduationRewardAndUpdateMent_DestroyAnimal");

        }

        justFinishedContest = false;

        // gradGemAmounts[i] belongs to graduationList[i], which lines up with
        // contestAnimalDatas[i] only when every contest animal matched exactly once.
        RewardBoxRenderUIController.instance.StartRenderGraduationReward(contestAnimalDatas, gradGemAmounts, null);

        contestAnimalDatas = null;

        Debug.Log("GiveGraduationRewardAndUpdateMent_end");

        if (graduate_animal_event != null) graduate_animal_event(graduationList.Count);

        ScheduleManager.instance.currentMonthGraduationFinished = true;
        SaveLoadManager.Save(SaveLoadManager.SaveReason.graduation);
        Debug.Log("GiveGraduationRewardAndUpdateMent_save");



    }

    /// <summary>
    /// Graduates the first two cage animals without running a contest. The first animal gets three
    /// invent records for levels 0 to 2 with result 1, then the graduation steps run with two
    /// extras: the graduation ment and face are copied, and the months spent in the garden are
    /// stored. This path neither raises graduate_animal_event nor sets the month flag.
    /// </summary>
    public void Admin_GiveGraduationRewardAndUpdateMent()//testcode
    {
        contestAnimalDatas = new AnimalSaveData[2];

        //현재 졸업하지 않은 2마리 동물을 졸업시킵니다.
        AnimalStat[] animals = CageManager.instance.GetAllCageNormalAnimalStats();

        if (animals.Length < 2) return;

        contestAnimalDatas[0] = animals[0].data;
        contestAnimalDatas[1] = animals[1].data;


        for (int i = 0; i < 3; i++)
        {
            ContestRecord cr = new ContestRecord();
            cr.contestType = ContestType.invent;
            cr.contestLevel = i;
            cr.record = 1;
            contestAnimalDatas[0].animalRecord.contestRecords.Add(cr);
        }



        List<AnimalStat> graduationList = new List<AnimalStat>();

        foreach (AnimalSaveData animal in contestAnimalDatas)
        {
            for (int i = 0; i < CageManager.instance.GetTotalAnimalNum(); i++)
            {
                AnimalStat animalStat = animals[i];
                if (animalStat.data.animalType == animal.animalType && animalStat.data.animalName == animal.animalName && animalStat.data.animalLevel == animal.animalLevel)
                {
                    animalStat.data.animalRecord.gradurationMent = animal.animalRecord.gradurationMent;
                    animalStat.data.animalRecord.graduationPictureFace = animal.animalRecord.graduationPictureFace;

                    int numberOfMonth = 0;
                    // Months in garden equal (currentYear − entered_year) × MONTH_NUM +
                    // (currentMonthIndex + 1 − entered_month). For example, an animal that entered
                    // in year 1, month 5, with the clock now at year 2, index 2, gets MONTH_NUM −
                    // 2.
                    numberOfMonth += (ScheduleManager.instance.currentYear - animalStat.data.animalRecord.entered_year) * ScheduleManager.MONTH_NUM;
                    numberOfMonth += ScheduleManager.instance.currentMonthIndex + 1 - animalStat.data.animalRecord.entered_month;
                    animalStat.data.animalRecord.inGardenDuarion = numberOfMonth;

                    graduationList.Add(animalStat);
                }
            }
        }
        if (graduationList.Count != contestAnimalDatas.Length)
        {
            Debug.LogError("contestAnimal과 (" + contestAnimalDatas.Length + ")   graduationList의 숫자" + graduationList.Count + "가 다릅니다.");
        }

        GraduationDataManager.instance.AddGraduationData((int)ScheduleManager.instance.currentYear, (int)ScheduleManager.instance.currentMonthIndex + 1, contestAnimalDatas);

        int[] gemAmounts = new int[graduationList.Count];
        for (int i = 0; i < graduationList.Count; i++)
        {
            int graduationGemAmount = graduationList[i].GetGraduationGemAmount();
            gemAmounts[i] = graduationGemAmount;
            ResourceManager.instance.AddGem(graduationGemAmount);
            Destroy(graduationList[i].gameObject);
        }

        justFinishedContest = false;

        RewardBoxRenderUIController.instance.StartRenderGraduationReward(contestAnimalDatas, gemAmounts, null);

        contestAnimalDatas = null;


        SaveLoadManager.Save(SaveLoadManager.SaveReason.graduation);

    }

    //새로운 CH는 스크립트를 부착하지않고 AnimalStat과 Animaldata만 가지고 있는다.
    //이는 여기서 NPC 혹은 User동물을 선택하고 스폰 시켜준다.

    public void InitContestNpcData(ContestType contestType, int contestLevel)
    {
        // Picks the NPC table for the contest type, keeps the entries whose contestLevel matches,
        // and appends each to the pool for its classLevel. Pools are not cleared here, so a second
        // call for the same level adds the entries again. Types other than weight, love, gag and
        // invent, such as graduation, log an error and add nothing.
        List<NPCAnimalData> contestNPCData = new List<NPCAnimalData>();
        if (contestType == ContestType.weight)
        {
            contestNPCData = GameDataManager.Instance.gameData.weightContestAnimalList;
        }else if(contestType == ContestType.love)
        {
            contestNPCData = GameDataManager.Instance.gameData.loveContestAnimalList;
        }else if (contestType == ContestType.gag)
        {
            contestNPCData = GameDataManager.Instance.gameData.gagContestAnimalList;
        }else if (contestType == ContestType.invent)
        {
            contestNPCData = GameDataManager.Instance.gameData.inventContestAnimalList;
        }
        else
        {
            Debug.LogError("InitContestNpcData: 해당 contestType 없음  , contestType:" + contestType);
        }


        // Deferred query; it is evaluated once, by the loop below.
        var searchingNPCDatas = from npc in contestNPCData
                                where npc.contestLevel == contestLevel
                                select npc;

        foreach (var npcData in searchingNPCDatas)
        {
            int classLevel = npcData.classLevel;
            // classLevel must be 0 to 3 to fit the four pools.
            NPCListArray[classLevel].Add(npcData);
        }
    }

    //Wrapping 직접적으로 특정한 콘테스트 매니저에 접근하는 코드는 지양해주세요
    public void Touched()
    {
        // Only the weight contest receives taps; for any other type this call does nothing.
        if (CurrentContest == ContestType.weight)
        {
            WeightContestManager.instance.Touched();
        }
    }

    public void MoveNextTouched()
    {
        // The move-next UI closes for every contest type, but only the weight contest is told to
        // advance.
        MoveNextUIController.instance.Close();
        
        if (CurrentContest == ContestType.weight)
        {
            WeightContestManager.instance.MoveNextTouched();
        }
    }

    /// <summary>
    /// Draws without replacement: a random entry of the class pool is removed and returned, so an
    /// NPC entry is handed out at most once per fill. Integer Random.Range excludes its upper bound
    /// and gives 0 to Count − 1. An empty pool logs an error and returns null.
    /// </summary>
    public NPCAnimalData SelectNpcData(int classlevel)
    {
        if (NPCListArray[classlevel].Count > 0)
        {
            int randomPickIndex = UnityEngine.Random.Range(0, NPCListArray[classlevel].Count);
            NPCAnimalData npcData = NPCListArray[classlevel][randomPickIndex];
            NPCListArray[classlevel].Remove(npcData);
            return npcData;
        }
        else
        {
            Debug.LogError("NPCListArray에 더이상 남는 NPC데이터가 없습니다. 더 많은 NPC데이터를 넣거나, 너무 많이 NPC를 뽑지 않는지 확인해주세요.");
            return null;
        }
    }


    /// <summary>
    /// Instantiates the Resources prefab CH/&lt;type&gt; at the given position with its
    /// AnimalController disabled. It then parents a CH/animalCommonPrefab instance at the animal's
    /// local origin and registers its holder with AnimalFXrender. The prefab must carry both of
    /// these components.
    /// </summary>
    GameObject SpawnAnimal(AnimalType animaltype, Vector3 position)
    {

        //AnimalSaveData를 기준으로 CH 생성
        string animalResourcePath = "CH/" + animaltype.ToString();
        GameObject animalPrefab = Resources.Load(animalResourcePath) as GameObject;

        GameObject animalObject = Instantiate(animalPrefab, position, Quaternion.identity);
        animalObject.GetComponent<AnimalController>().enabled = false;

        GameObject animalCommonPrefab = Resources.Load("CH/animalCommonPrefab") as GameObject;
        GameObject animalCommonInstance = Instantiate(animalCommonPrefab, Vector3.zero, Quaternion.identity);
        animalCommonInstance.transform.SetParent(animalObject.transform);
        animalCommonInstance.transform.localPosition = Vector3.zero;

        animalObject.GetComponent<AnimalFXrender>().SetAnimalCommonObjectHolder(animalCommonInstance.GetComponent<AnimalCommonObjectHolder>());


        return animalObject;

    }


    /// <summary>
    /// Takes one NPC from the class pool and spawns its prefab. The name comes from
    /// NPCNameDictionary by strKey, and SetNPCLevelAndStatWithMainSkill sets the level. The NPC's
    /// weight, gag, love and invent values are then added on top, so they must come after the level
    /// call.
    /// </summary>
    public GameObject SpawnNPCAnimal(int classlevel, Vector3 position)
    {
        NPCAnimalData npcAniamlData = SelectNpcData(classlevel);

        GameObject animalObject = SpawnAnimal(npcAniamlData.animalType, position);
        AnimalStat animalStat = animalObject.GetComponent<AnimalStat>();

        animalStat.data.animalName = GameDataManager.Instance.gameData.NPCNameDictionary[npcAniamlData.strKey].GetString();
        animalStat.data.animalType = npcAniamlData.animalType;
        animalStat.SetNPCLevelAndStatWithMainSkill(npcAniamlData.level);

        animalStat.data.weight += npcAniamlData.weight;
        animalStat.data.gagScore += npcAniamlData.gagScore;
        animalStat.data.loveScore += npcAniamlData.loveScore;
        animalStat.data.inventScore += npcAniamlData.inventScore;
        Debug.Log(npcAniamlData.strKey + ":weight: " + animalStat.data.weight+ "   gag:"+ animalStat.data.gagScore+ "  love:" + animalStat.data.loveScore + "  invent:" + animalStat.data.inventScore); 



        if (animalObject.GetComponent<CostumeSet>()!=null)
        {

            // The chance of a second costume rises with class: 0.2, 0.5 and 0.8 for classes 0 to
            // 2, and 1.1 for class 3. Contest level 0 forces it to 0.
            float secondCostumeProbabilty = 0.2f + classlevel * 0.3f;
            if (CurrentContestLevel == 0) secondCostumeProbabilty = 0.0f;
            animalObject.GetComponent<CostumeSet>().SetRandomNPCCostume(animalStat.data.animalType, secondCostumeProbabilty);
        }

        return animalObject;
    }


    /// <summary>
    /// Spawns the user's animal, assigns its saved data to the AnimalStat, and dresses it from the
    /// saved costume parts.
    /// </summary>
    public GameObject SpawnUserAnimal(AnimalSaveData animalSaveData, Vector3 position)
    {
        GameObject animalObject = SpawnAnimal(animalSaveData.animalType, position);
        AnimalStat animalStat = animalObject.GetComponent<AnimalStat>();

        animalStat.data = animalSaveData;

        if (animalObject.GetComponent<CostumeSet>() != null) animalObject.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalSaveData.costumeParts);

        return animalObject;
    }

    /// <summary>
    /// Builds a new box from the table entry keyed type_level_result, or from an all-zero box when
    /// the key is missing, then adds the boss bonus, card points, candy, experience and gold.
    /// contestResult serves as a 1-based rank into three-element arrays. It must therefore be 1, 2
    /// or 3 for the four scoring contests, and whenever the activities slot is unlocked.
    /// </summary>
    public static RewardBox MakeContestRewardBox(AnimalType userSelectAnimal,ContestType type, int contestLevel, int contestResult, bool winBoss)
    {
        RewardBox originRewardBox;
        if (!GameDataManager.Instance.gameData.rewardBoxTable.TryGetValue(type.ToString() + "_" + contestLevel + "_" + contestResult, out originRewardBox))
        {
            originRewardBox = new RewardBox(type.ToString() + "_" + contestLevel + "_" + contestResult, 0, 0, 0, 0, 0); ;
        }

        RewardBox rewardBox = new RewardBox("new", 0, 0, 0, 0, 0);

        //원초 보상
        rewardBox.accountExp = originRewardBox.accountExp;
        rewardBox.candy = originRewardBox.candy;
        // Table cards are merged into the new box's card dictionary; an amount is added when that
        // animal type is already present.
        foreach(KeyValuePair<AnimalType,ScInt> kvPair in originRewardBox.card)
        {
            if (rewardBox.card.ContainsKey(kvPair.Key))
            {
                rewardBox.card[kvPair.Key] += originRewardBox.card[kvPair.Key];
            }
            else
            {
                rewardBox.card.Add(kvPair.Key, originRewardBox.card[kvPair.Key]);
            }
        }
        
        rewardBox.gold += originRewardBox.gold;
        rewardBox.sandglass += originRewardBox.sandglass;
        rewardBox.gem += originRewardBox.gem;

        //보스 승리 보너스
        if (winBoss)
        {
            // The boss bonus grows by 10 gems per level: level 0 gives 10, level 4 gives 50.
            rewardBox.gem += 10 + contestLevel * 10;
        }
        //결과 보상


        int[] candies = { 1, 1, 1 };
        int[] scores = { 3, 2, 1 };
        // Exp and gold scale with level and add 10% and 15% for each place above third. Level 2,
        // rank 1 gives round(200 × 1.2) = 240 exp and round(1200 × 1.3) = 1560 gold; rank 3 gives
        // 200 and 1200.
        int expUp = Mathf.RoundToInt((100+50 * contestLevel) * (1 + (3-contestResult) * 0.1f));
        int goldUp = Mathf.RoundToInt((600 + 300 * contestLevel) * (1 + (3-contestResult) * 0.15f));

        // Each of the four scoring types adds 3, 2 or 1 card points for ranks 1, 2 and 3 to
        // userSelectAnimal; any other type gets no card points.
        if (type == ContestType.weight)
        {
            candies = new int[] { 1, 1, 1 };
            if (rewardBox.card.ContainsKey(userSelectAnimal))
            {
                rewardBox.card[userSelectAnimal] += scores[contestResult-1];
            }
            else
            {
                rewardBox.card.Add(userSelectAnimal, scores[contestResult-1]);
            }
        }
        else if (type == ContestType.love)
        {
            candies = new int[] { 1, 1, 1 };
            if (rewardBox.card.ContainsKey(userSelectAnimal))
            {
                rewardBox.card[userSelectAnimal] += scores[contestResult-1];
            }
            else
            {
                rewardBox.card.Add(userSelectAnimal, scores[contestResult-1]);
            }
        }
        else if (type == ContestType.invent)
        {
            candies = new int[] { 1, 1, 1 };
            if (rewardBox.card.ContainsKey(userSelectAnimal))
            {
                rewardBox.card[userSelectAnimal] += scores[contestResult - 1];
            }
            else
            {
                rewardBox.card.Add(userSelectAnimal, scores[contestResult - 1]);
            }
        }
        else if (type == ContestType.gag)
        {
            candies = new int[] { 1, 1, 1 };
      
            if (rewardBox.card.ContainsKey(userSelectAnimal))
            {
                rewardBox.card[userSelectAnimal] += scores[contestResult - 1];
            }
            else
            {
                rewardBox.card.Add(userSelectAnimal, scores[contestResult - 1]);
            }

            
        }

        // While the activities slot is locked, the candy total is set to 0, including the table's
        // candy; otherwise one candy is added for any rank.
        if (TutorialManager.instance.MenuOpenDataDictionary["activitiesSlot"].isLocked)
            rewardBox.candy = 0;
        else
            rewardBox.candy += candies[contestResult - 1];
        rewardBox.accountExp += expUp;
        rewardBox.gold += goldUp;
       
        return rewardBox;
    }

    /// <summary>
    /// Writes the run state to contestManager.gd under ES2 tags, and LoadFromLocal reads the same
    /// tag names, so a tag renamed or added here must change there too. animalNum comes first and
    /// says how many animals follow. Each animal's fields use the tag
    /// AnimalSaveData.&lt;i&gt;.&lt;field&gt;, for example AnimalSaveData.1.weight.
    /// </summary>
    public void SaveToLocal()
    {

        string dataPath = "contestManager.gd";
        using ES2Writer writer = ES2Writer.Create(dataPath);

        writer.Write(userRewardSelectAnimal, "userRewardSelectAnimal");

        writer.Write(loadContestPrefab, "loadContestPrefab");
        writer.Write(justFinishedContest, "justFinishedContest");
        writer.Write(CurrentContest, "CurrentContest");
        writer.Write(CurrentContestLevel, "CurrentContestLevel");
        writer.Write(CurrentContestResult, "CurrentContestResult");
        writer.Write(winBoss, "winBoss");
        writer.Write(currentYear, "currentYear");
        writer.Write(currentMonthIndex, "currentMonthIndex");
        writer.Write(currentSeason, "currentSeason");

        int contestAnimalNum;
        if (contestAnimalDatas != null)
            contestAnimalNum = contestAnimalDatas.Length;
        else
            contestAnimalNum = 0;
        writer.Write(contestAnimalNum, "animalNum");

        //ES2 Writer의 Write 과정에서 ES2Type.Get(value.GetType()).Write(value, settings.Tag, this)라는 코드의 사용으로 인해
        //석세스 스위치를 확실히 기입해두어야 한다.
        //animalSaveData는 함부로 변경하지 않기 때문에 강제적으로 변경하도록 함.
        string animalSaveDataTag = "AnimalSaveData.";

        for (int i = 0; i < contestAnimalNum; i++)
        {
            AnimalSaveData data = contestAnimalDatas[i];
            writer.Write(data.animalType, animalSaveDataTag + i + ".animalType");
            writer.Write(data.totalSmilePoint,animalSaveDataTag + i + ".totalSmilePoint" );
            writer.Write(data.animalName, animalSaveDataTag + i + ".animalName");
            writer.Write(data.animalLevel,animalSaveDataTag + i + ".animalLevel" );
            writer.Write(data.animalExp,animalSaveDataTag + i + ".animalExp" );
            writer.Write(data.weight,animalSaveDataTag + i + ".weight" );
            writer.Write(data.gagScore,animalSaveDataTag + i + ".gagScore" );
            writer.Write(data.loveScore,animalSaveDataTag + i + ".loveScore" );
            writer.Write(data.inventScore,animalSaveDataTag + i + ".inventScore" );
            writer.Write(data.animalRecord,animalSaveDataTag + i + ".animalRecord" );
            writer.Write(data.petRemainTime,animalSaveDataTag + i + ".petRemainTime" );
            writer.Write(data.remainSnackTime,animalSaveDataTag + i + ".remainSnackTime" );
            writer.Write(data.lastMealTime,animalSaveDataTag + i + ".lastMealTime" );
            writer.Write(data.bSnackEat, animalSaveDataTag + i + ".bSnackEat");
            writer.Write(data.currentSnackSetIndex,animalSaveDataTag + i + ".currentSnackSetIndex" );
            writer.Write(data.petGuageAmount,animalSaveDataTag + i + ".petGuageAmount" );
            writer.Write(data.remainExpTime,animalSaveDataTag + i + ".remainExpTime" );
            writer.Write(data.getLetterToday,animalSaveDataTag + i + ".getLetterToday" );
            writer.Write(data.remainHappyTime,animalSaveDataTag + i + ".remainHappyTime" );
            writer.Write(data.remainUnHappyTime,animalSaveDataTag + i + ".remainUnHappyTime" );
            writer.Write(data.remainInviteTime,animalSaveDataTag + i + ".remainInviteTime" );               
            writer.Write(data.costumeSetName, animalSaveDataTag + i + ".costumeSetName");
            writer.Write(data.costumeParts,animalSaveDataTag + i + ".costumeParts" );
        }


        writer.Write(autoMode, "autoMode");
        writer.Write(hasTeacher, "hasTeacher");
        writer.Write(teacherType, "teacherType");

        writer.Save(false);

        Debug.Log("contestResult Saved");

    }

    /// <summary>
    /// Reads back what SaveToLocal wrote. The flags, contest fields, schedule snapshot, animalNum
    /// and the first block of animal fields are read unconditionally. Tags checked with ES2.Exists
    /// on "path?tag=name" are optional and keep their current or default values when absent.
    /// </summary>
    public void LoadFromLocal()
    {
        String festivalStatsPath = "contestManager.gd";

        using ES2Reader reader = ES2Reader.Create(festivalStatsPath);

        if (ES2.Exists(festivalStatsPath+"?tag=userRewardSelectAnimal"))
        {
            userRewardSelectAnimal = reader.Read<AnimalType>("userRewardSelectAnimal");
        }


        loadContestPrefab = reader.Read<bool>("loadContestPrefab");
        justFinishedContest = reader.Read<bool>("justFinishedContest");
        CurrentContest = reader.Read<ContestType>("CurrentContest");
        CurrentContestLevel = reader.Read<ScInt>("CurrentContestLevel");
        CurrentContestResult = reader.Read<ScInt>("CurrentContestResult");
        winBoss = reader.Read<bool>("winBoss");
        currentYear = reader.Read<ScInt>("currentYear");
        currentMonthIndex = reader.Read<ScInt>("currentMonthIndex");
        currentSeason = reader.Read<SeasonType>("currentSeason");

        int contestAnimalNum = reader.Read<int>("animalNum");

        // An animalNum of 0 sets contestAnimalDatas back to null, mirroring SaveToLocal, which
        // writes 0 for a null array.
        if (contestAnimalNum > 0)
        {

            string animalSaveDataTag = "AnimalSaveData.";
        
            contestAnimalDatas = new AnimalSaveData[contestAnimalNum];

            for (int i = 0; i < contestAnimalNum; i++)
            {
                AnimalSaveData data = new AnimalSaveData();

                data.animalType = reader.Read<AnimalType>(("AnimalSaveData."+i+".animalType"));
                data.totalSmilePoint = reader.Read<ScInt>(("AnimalSaveData.")+ i + ".totalSmilePoint");
                data.animalName = reader.Read<string>(("AnimalSaveData.") + i + ".animalName");
                data.animalLevel = reader.Read<ScInt>(("AnimalSaveData.") + i + ".animalLevel");
                data.animalExp = reader.Read<ScInt>(("AnimalSaveData.") + i + ".animalExp");
                data.weight = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".weight");
                data.gagScore = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".gagScore");
                data.loveScore = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".loveScore");
                data.inventScore = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".inventScore");
                data.animalRecord = reader.Read<AnimalRecord>(("AnimalSaveData.") + i + ".animalRecord");
                data.petRemainTime = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".petRemainTime");
                data.remainSnackTime = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".remainSnackTime");
                data.lastMealTime = reader.Read<DateTime>(("AnimalSaveData.") + i + ".lastMealTime");
                data.bSnackEat = reader.ReadArray<bool>(("AnimalSaveData.") + i + ".bSnackEat");
                data.currentSnackSetIndex = reader.Read<ScInt>(("AnimalSaveData.") + i + ".currentSnackSetIndex");
                data.petGuageAmount = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".petGuageAmount");
                data.remainExpTime = reader.Read<ScInt>(("AnimalSaveData.") + i + ".remainExpTime");

                // From getLetterToday on, each animal field is read only if its tag exists, so a
                // file saved without those fields still loads with AnimalSaveData defaults.
                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".getLetterToday"))
                {
                    data.getLetterToday = reader.Read<bool>(("AnimalSaveData.") + i + ".getLetterToday");
                }

                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".remainHappyTime"))
                {
                    data.remainHappyTime = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".remainHappyTime");
                }

                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".remainUnHappyTime"))
                {
                    data.remainUnHappyTime = reader.Read<ScFloat>(("AnimalSaveData.") + i + ".remainUnHappyTime");
                }

                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".remainInviteTime"))
                {
                    data.remainInviteTime = reader.Read<float>(("AnimalSaveData.") + i + ".remainInviteTime");
                }


                
                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".costumeSetName"))
                {
                    data.costumeSetName = reader.Read<ScString>(animalSaveDataTag + i + ".costumeSetName");
                }
                if (ES2.Exists(festivalStatsPath + "?tag=" + ("AnimalSaveData.") + i + ".costumeParts"))
                {
                    data.costumeParts = reader.ReadList<CostumePartSaveData>(animalSaveDataTag + i + ".costumeParts");
                }
                contestAnimalDatas[i] = data;
            }
        }
        else
        {
            contestAnimalDatas = null;
        }


        if (ES2.Exists(festivalStatsPath + "?tag=autoMode"))
        {
            autoMode = reader.Read<bool>("autoMode");
        }

        if (ES2.Exists(festivalStatsPath + "?tag=hasTeacher"))
        {
            hasTeacher = reader.Read<bool>("hasTeacher");
        }

        if (ES2.Exists(festivalStatsPath + "?tag=teacherType"))
        {
            teacherType = reader.Read<AnimalType>("teacherType"); ;
        }


    }
    /// <summary>
    /// Replaces the result grid with the 2D array stored under the contestResultDataArray tag in
    /// the same file. When that tag is absent, it builds a freshly filled grid of the standard size
    /// instead.
    /// </summary>
    public void LoadContestResultData()
    {
        String festivalStatsPath = "contestManager.gd";

        using ES2Reader reader = ES2Reader.Create(festivalStatsPath);


        if (ES2.Exists(festivalStatsPath + "?tag=contestResultDataArray"))
        {
            contestResultDataArray = reader.Read2DArray<ContestResultData>("contestResultDataArray");
        }
        else
        {
            contestResultDataArray = new ContestResultData[Enum.GetNames(typeof(ContestType)).Length, maxContestLevel];
            for (int i = 0; i < Enum.GetNames(typeof(ContestType)).Length; i++)
            {
                for (int j = 0; j < maxContestLevel; j++)
                {
                    contestResultDataArray[i, j] = new ContestResultData();

                }
            }
        }
    }


}
