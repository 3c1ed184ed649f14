/*
 * Owns the array of gardens (cages) and the index of the one on screen, and routes most calls to
 * the Cage at that index. Static tables hold per-cage caps, starting slot counts and slot prices.
 * The two-dimensional price tables are read as [slot count the cage already has, cage index], so
 * each next slot's price follows from the current count. Cage and slot purchases spend gems or
 * gold, update the Cage's counters, and most then autosave. ChangeCurrentCage moves the camera and
 * turns on desaturation when the shown cage is locked. Aggregate getters gather animals, event
 * makers and environment objects across every cage.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

public class CageManager : MonoBehaviour
{
    #region Data

    /// <summary>
    /// Indexed by cage; the per-cage static tables below have two entries, and Start and Reset read
    /// them with the same index i.
    /// </summary>
    public Cage[] CageArray;

    
    [SerializeField]
    public static float GREETING_POSITION_RADIUS=1.5f;

    public static float ANIMAL_SPAWN_RADIUS=3.5f;
    public static float ENV_SPAWN_RADIUS=3.5f;

    /// <summary>
    /// One entry per cage index: the highest animal-slot count BuyAnimalSlot can raise that cage
    /// to.
    /// </summary>
    public static ScInt[] AnimalNumMax = new ScInt[] {6,6};

   /// <summary>
   /// Per-cage cap on teacher animals, checked in CheckAndStartSpawnEvent instead of the cage's own
   /// allowed slot count.
   /// </summary>
   public static ScInt[] teacherAnimalNumMax = new ScInt[] {4,4 };

    /// <summary>
    /// Per-cage caps that BuyHarvestSlot and BuyLandScapeSlot compare the cage's slot counts
    /// against.
    /// </summary>
    public static ScInt[] EnvObjectHarvestNumMax= new ScInt[] { 5 , 5 };
    public static ScInt[] EnvObjectLandScapeNumMax = new ScInt[] { 16, 16 };

    public static ScInt[,] animalSlotLock = new ScInt[,]{ { 1, 20 }, { 1, 20 } ,
                                                      { 1, 20 }, { 1, 26 } ,
                                                            { 10, 30 },  { 14, 34 },
                                                            { 20, 38 } };
   /// <summary>
   /// Read as [slots owned, cage index] by GetNextAnimalSlotPrice; cage 0 starts with 4 slots, so
   /// its first purchase costs animalSlotPrice[4, 0] = 50, while cage 1, starting with 2, pays
   /// animalSlotPrice[2, 1] = 200.
   /// </summary>
   public static ScInt[,] animalSlotPrice = new ScInt[,]{ { 50, 50 }, { 50, 100 },
                                                       { 50, 200 }, { 50, 320 },
                                                             { 50, 400 },  { 160, 500 },
                                                             { 320, 600 } , { 500, 700 } };

    /// <summary>
    /// Starting slot counts per cage, written back by Reset.
    /// </summary>
    static ScInt[] START_ANIMALTSLOT = new ScInt[] { 4, 2 };



    public static ScInt[,] envHarvestSlotLock = new ScInt[,]{ { 1, 20 }, { 2, 24 } ,
                                                              { 4, 28 }, { 9, 32 } ,
                                                            { 11, 36 },  { 13, 40 },
                                                            { 15, 44 } };
    /// <summary>
    /// Same [slots owned, cage index] layout: cage 0 starts with 3 harvest slots and pays
    /// envHarvestSlotPrice[3, 0] = 110 for the next, cage 1 starts with 1 and pays
    /// envHarvestSlotPrice[1, 1] = 200.
    /// </summary>
    public static ScInt[,] envHarvestSlotPrice = new ScInt[,]{ { 10, 100 }, { 20, 200 },
                                                       { 40, 300 }, { 110, 400 },
                                                             { 300, 600 },  { 500, 800 },
                                                             { 700, 1000 } };

    static ScInt[] START_HARVESTSLOT = new ScInt[] { 3, 1 };
    public static ScInt[,] envLandScapeSlotLock = new ScInt[,]{           { 1, 10 }, { 1, 10 }, { 1, 10 }, { 1, 20 },
                                                              { 7, 20 },  { 11, 20 }, { 16, 22 },  { 22, 26 } ,
                                                              { 27, 31 }, { 32, 36 }, { 37, 41 }, { 42, 46 } ,
                                                              { 47, 51 }, { 52, 56 }, { 57, 61 }, { 62, 66 } ,
                                                              { 67, 71 } 
                                                            };
    /// <summary>
    /// Same layout: cage 0 starts with 3 landscape slots, so its next costs 500 gold; cage 1 starts
    /// with 1 and pays 5000. With the cap of 16, the highest row read is 15.
    /// </summary>
    public static ScInt[,] envLandScapeSlotPrice = new ScInt[,]{ { 500, 3000 }, { 500, 5000 }, { 500, 6000 }, { 500,7000 },
                                                       { 4000, 8000 }, { 8000, 12000 },
                                                       { 16000, 20000 }, {32000, 45000 },
                                                             { 50000, 70000 },  { 80000,100000 },
                                                             { 120000, 150000 },  {170000 ,200000},
                                                             { 230000, 260000 },  {300000 ,340000},
                                                             { 380000, 420000 },  {470000 ,510000},
                                                              { 570000, 610000 }
                                                            };


    static ScInt[] START_ENVSLOT = new ScInt[] { 3, 1 };
    /// <summary>
    /// Indexed by cage: the account level required and the gem price to unlock it, used with
    /// currentCageIndex by Onclick_cageBuyBtn and BuyCage.
    /// </summary>
    public static ScInt[] cageSlotLock = new ScInt[] {1, 20 };
    public static ScInt[] cageSlotPrice = new ScInt[] { 100, 800 };

    #endregion Data

    /// <summary>
    /// Singleton set in Awake; other managers reach the cages through it, as AnimalQuestManager
    /// does for the current cage's animals.
    /// </summary>
    public static CageManager instance;

   

    /// <summary>
    /// Raised by KeepInven_EnvObject after the object has been stored and despawned.
    /// </summary>
    public static event Action<EnvObject> OutEnvObjectEvent;

    public static event Action<SlotType> buySlotEvent;
    /// <summary>
    /// Raised after a cage purchase and after every change of the current cage.
    /// </summary>
    public static event Action CageMoveGuideEvent;

    /// <summary>
    /// Index into CageArray of the garden on screen; ChangeCurrentCage clamps it into range and
    /// Reset returns it to 0.
    /// </summary>
    public int currentCageIndex;
     

    public static float DESATUATION_INACTIVE = 0.8f;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        
    }
    private void OnEnable()
    {
    }
    private void Start()
    {
        // Cage 0 is marked active before the camera effect is chosen, so with currentCageIndex at
        // 0 the first view starts without desaturation.
        CageArray[0].isActiveCage = true;
        SetCageInactiveCameraEffect();
        for (int i = 0; i < CageArray.Length; i++)
        {
            // Each cage's buy button gets its gem price by index, so CageArray may not be longer
            // than cageSlotPrice.
            CageArray[i].SetCageBtnPrice(cageSlotPrice[i]);
        }
    }

    public void Init()
    {
        ScheduleManager.instance.SetSeason(ScheduleManager.GetSeasonType(ScheduleManager.instance.currentMonthIndex + 1));
    }
    

    #region Action
    public void Onclick_cageBuyBtn()
    {
        // Level and price both use the cage being viewed, so a locked cage is bought while it is
        // on screen; too low a level only opens the lock text.
        if (CheckCondition.Check(CheckType.accountLevel, cageSlotLock[currentCageIndex].ToString()))
        {
            msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("BuyNewGarden"),
                                                                 ResourceType.gem
                                                                 , cageSlotPrice[currentCageIndex],
                                                                 (UnityAction)BuyCage);

        }

        else
        {
            LockConditionUIController.instance.OpenLockMode(
                CheckCondition.GetConditionText(CheckType.accountLevel, cageSlotLock[currentCageIndex].ToString()));

        }
    }
    public void BuyCage()
    {
        // The gem balance is checked only here, when the player confirms the popup, not when the
        // popup opens.
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gem, cageSlotPrice[currentCageIndex]))
        {
            CageInfoPopupUIController.instance.Close();
            CageArray[currentCageIndex].BuyCage_complete();
            ResourceManager.instance.SpendGem(cageSlotPrice[currentCageIndex]);
            StartCoroutine(ScreenEffectManager.instance.BuyCageDesatuarionEffect());
            
            CageMoveGuideEvent?.Invoke();
            // Saved last, so the backup holds both the unlocked cage and the reduced gems.
            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
            
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gem"));
        }
    }

    public int GetCurrentCagePrice()
    {
        return cageSlotPrice[currentCageIndex];
    }

    #endregion Action

    //reset cage setting
    public void Reset()
    {
        for (int i = 0; i < CageArray.Length; i++)
        {
            CageArray[i].Reset();
            // Starting slot counts are written after each Cage.Reset call, so these values replace
            // whatever that call leaves.
            CageArray[i].availableHarvestSlotNum = START_HARVESTSLOT[i];
            CageArray[i].availableLandScapeSlotNum = START_ENVSLOT[i];
             CageArray[i].availableAnimalSlotNum = START_ANIMALTSLOT[i];
        }
        currentCageIndex = 0;
        // Set after the loop so cage 0 ends active regardless of what the per-cage reset did.
        CageArray[0].isActiveCage = true;
    }

    public void ChangeCurrentCage(int cageIndex)
    {

        // Clamp example: with two cages, 5 becomes 1 and -1 becomes 0, keeping the index valid for
        // every later array read.
        cageIndex = Mathf.Clamp(cageIndex, 0, CageArray.Length-1);

        currentCageIndex = cageIndex;

        CameraController.instance.MoveCameraToCage(currentCageIndex);
        // Re-evaluated on every move because the desaturation depends on whether the newly shown
        // cage is active.
        SetCageInactiveCameraEffect();


        CageMoveGuideEvent?.Invoke();

    }
    public void SetCageInactiveCameraEffect()
    {
        // Active cage: effect disabled at ratio 0; locked cage: effect enabled at ratio 1.
        if(CageArray[currentCageIndex].isActiveCage)
        {
            CameraController.instance.desatuation_Lerp.enabled = false;
            CameraController.instance.desatuation_Lerp.Set_desatuationRatio(0f);

        }
        else

        {
            CameraController.instance.desatuation_Lerp.enabled = true;
            CameraController.instance.desatuation_Lerp.Set_desatuationRatio(1f);
        }
    }


    #region interface

    public Cage GetCurrentCage()
    {
        return CageArray[currentCageIndex];
    }

    public Cage GetCurrentCageWithAimalGameObject(GameObject go)
    {
        //things happened in current cage
        return go.GetComponentInParent<Cage>();
    }

    public Transform GetCurrentCage_InviteStartPosition()
    {
       return CageArray[currentCageIndex].InvitedStartPosition;
    }

    public Transform GetCurrentCage_InvitedEndPosition()
    {
        return CageArray[currentCageIndex].InvitedEndPosition;
    }

    public Transform[] GetCurrentCage_GreetingPosition()
    {
        return CageArray[currentCageIndex].GreetingPosition;
    }

    public int GetActiveCageNum()
    {
        int num = 0;

        foreach(Cage cage in CageArray)
        {
            if(cage.isActiveCage)
            {
                num++;
            }
        }
        return num;
    }
    public int GetTotalAnimalNum()
    {
        // Sums normal animals only; invited animals are summed by GetTotalInvitedAnimalNum.
        int num = 0;

        foreach (Cage cage in CageArray)
        {
            num += cage.GetNormalAnimalNum();
        }
        return num;
    }

    public int GetTotalInvitedAnimalNum()
    {
        int num = 0;

        foreach (Cage cage in CageArray)
        {
            num += cage.GetInvitedAnimalNum();
        }
        return num;

    }

    public AnimalController[] GetAllAnimalControllers()
    {
        // Builds a new array on each call by concatenating every cage's controllers in CageArray
        // order.
        List<AnimalController> list = new List<AnimalController>();

        foreach(Cage cage in CageArray)
        {
            list.AddRange(cage.GetAllAnimalControllers());
        }

        return list.ToArray();
    }

    public AnimalController[] GetCurrentCageAnimalControllers()
    {
        return CageArray[currentCageIndex].GetAllAnimalControllers();
    }
    public AnimalStat[] GetAllCageAllAnimalStats()
    {
        List<AnimalStat> list = new List<AnimalStat>();

        foreach (Cage cage in CageArray)
        {
            list.AddRange(cage.GetAllAnimalStats());
        }

        return list.ToArray();
    }

    public AnimalStat[] GetAllCageNormalAnimalStats()
    {
        List<AnimalStat> list = new List<AnimalStat>();

        foreach (Cage cage in CageArray)
        {
            list.AddRange(cage.GetNormalAnimalStats());
        }

        return list.ToArray();
    }

    public AnimalStat[] GetAllCageTeacherAnimalStatsBySkill(SkillType type)
    {
        List<AnimalStat> list = new List<AnimalStat>();

        foreach (Cage cage in CageArray)
        {
            list.AddRange(cage.GetTeacerStatsBySkillType(type));
        }

        return list.ToArray();
    }

    public AnimalStat[] GetCurrentCageNormalAnimalStats()
    {
        // AnimalQuestManager.CheckReady draws its quest candidates from this, so automatic quests
        // only go to normal animals of the cage on screen.
        return CageArray[currentCageIndex].GetNormalAnimalStats();
    }



    public AnimalFXrender[] GetCurrentCageAnimalFXrenders()
    {
        return CageArray[currentCageIndex].GetAllAnimalFXrenders();
    }

    public AnimalEventMaker[] GetCurrentCageAnimalEventMakers()
    {
        return CageArray[currentCageIndex].GetNormalAnimalEventMakers();
    }
    public AnimalEventMaker[] GetAllCageAnimalEventMakers()
    {

        List<AnimalEventMaker> list = new List<AnimalEventMaker>();

        foreach (Cage cage in CageArray)
        {
            list.AddRange(cage.GetAllAnimalEventMakers());
        }

        return list.ToArray();
    }

    public EnvObject[] GetAllCageEnvObjects()
    {

        List<EnvObject> list = new List<EnvObject>();

        foreach (Cage cage in CageArray)
        {
            list.AddRange(cage.GetAllEnvObjects());
        }

        return list.ToArray();
    }




    #endregion interface

    #region Cheat

    public bool CheckAndStartSpawnEvent(AnimalType animaltype)
    {

        // Three refusals, each showing a popup and returning false: the cage is locked, the
        // teacher cap is reached, or no normal slot is free.
        if( GetCurrentCage().isActiveCage)
        {
            if (TeacherManager.instance.isTeacherAnimal(animaltype))
            {
                // Teacher animals are capped by the static per-cage table, normal animals by the
                // cage's own allowed slot count.
                if (CageArray[currentCageIndex].GetTeacherAnimalNum() < teacherAnimalNumMax[currentCageIndex])
                {
                    CageArray[currentCageIndex].SpawnAnimalAndStartSpawnEvent(animaltype);
                    return true;
                }
                else
                {
                    msgPopupUIController.instance.open(TextHelper.GetText("msg_fullTeacher"));
                    return false;
                }
            }
            else
            {
                if (CageArray[currentCageIndex].GetNormalAnimalNum() < CageArray[currentCageIndex].GetCurrentAllowedAnimalSlot())
                {
                    CageArray[currentCageIndex].SpawnAnimalAndStartSpawnEvent(animaltype);
                    return true;
                }
                else
                {
                    msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_animalSlot"));
                    return false;
                }

            }
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("thisGardenIsLocked"));
            return false;

        }

    }

    public void StartInviteGraduatedAnimalSpawnEvent(AnimalSaveData animalSaveData)
    {

      CageArray[currentCageIndex].StartInviteGraduatedAnimalSpawnEvent(animalSaveData);
      
    }

    #endregion Cheat

    //check graduation ,and load
    public bool CheckHasSameInvitedAnimal(AnimalSaveData animalSaveData)
    {
        foreach(Cage cage in CageArray)
        {
            // Stops at the first cage reporting the same invited animal.
            if(cage.CheckHasSameInvitedAnimal(animalSaveData))
            {
                return true;
            }
        }
        return false;
    }
    #region low-level method
    //random point pick
    //higher level class will try
    public Vector3 GetRandomGreetingPosition()
    {
        return CageArray[currentCageIndex].GetRandomGreetingPosition();
    }
    public Vector3 GetRandomAnimalPoint()
    {
        return CageArray[currentCageIndex].GetRandomAnimalPoint();
    }



    public GameObject SpawnAnimalWithCageIndex(int index,AnimalType animaltype, AnimalInviteType inviteType)
    {
       // Unlike most methods here, this targets the cage given by index rather than
       // currentCageIndex.
       return CageArray[index].SpawnAnimal( animaltype,  inviteType) ;
    }

    public void SpawnAnimalAndStartSpawnEventWithCageIndex(int index, AnimalType animaltype, AnimalInviteType inviteType)
    {
        CageArray[index].SpawnAnimalAndStartSpawnEvent(animaltype);
    }




    #endregion low-level method




    #region EnvObject

    #region CageControl

    public void UpdateEnvPoint()
    {
        CageArray[currentCageIndex].UpdateEnvPoint();
    }

    public int GetEnvObjectNum(EnvObjType type)
    {
        return CageArray[currentCageIndex].GetEnvObjectNum(type);
    }

    public int GetCurrentAllowedEnvSlot(EnvObjType type)
    {
        return CageArray[currentCageIndex].GetCurrentAllowedEnvSlot(type);
    }

    #endregion Cage

    public GameObject SpawnEnvObjectWithCageIndex(int cageindex,string objName,Vector3 spawnPoint)
    {
       return CageArray[cageindex].SpawnEnvObject(objName, spawnPoint);
    }


    /// <summary>
    /// this will check slot
    /// </summary>
    /// <param name="objName"></param>
    /// <param name="spawnPoint"></param>
    public GameObject BuyEnvObject(string objName, Vector3 spawnPoint, int level)
    {

       return  CageArray[currentCageIndex].BuyEnvObject(objName, spawnPoint, level);
    }

    public void KeepInven_EnvObject(EnvObject envObject)
    {
        // The object is stored in the inventory before Despawn, and the event fires last, after
        // Despawn has been called.
        ResourceManager.instance.AddETC_EnvObject(envObject);
        envObject.Despawn();
        OutEnvObjectEvent?.Invoke(envObject);

    }

    #region SlotControl




    public bool BuyHarvestSlot()
    {

        // The price is read from the slot count before it is incremented, so buying the fourth
        // harvest slot in cage 0 (count 3) costs envHarvestSlotPrice[3, 0] = 110.
        if (CageArray[currentCageIndex].availableHarvestSlotNum < EnvObjectHarvestNumMax[currentCageIndex])
        {
            ResourceManager.instance.SpendGem(GetNextHarvestSlotPrice());
            // Read again before the increment, so the log shows the same amount that was spent.
            Debug.Log("Gem_spend:BuyHarvestSlot " + GetNextHarvestSlotPrice());

            CageArray[currentCageIndex].availableHarvestSlotNum++;
            return true;
        }

        return false;
    }


    public int GetNextHarvestSlotPrice()
    {
       return envHarvestSlotPrice[CageArray[currentCageIndex].availableHarvestSlotNum , currentCageIndex];
    }


    public bool BuyLandScapeSlot()
    {
        if (CageArray[currentCageIndex].availableLandScapeSlotNum < EnvObjectLandScapeNumMax[currentCageIndex])
        {
            // Landscape slots cost gold, not gems; the count is raised only after the spend for
            // the same price-index reason as harvest slots.
            ResourceManager.instance.spendGold(GetNextLandscapeSlotPrice());
            CageArray[currentCageIndex].availableLandScapeSlotNum++;
            buySlotEvent?.Invoke(SlotType.LandScapeSlot);
            // After the count changes, the slot event fires, the slot alarm in the cage popup is
            // cleared, and the game is saved.
            CageInfoPopupUIController.instance.SetBuyEnvObjSlotAlam(false);


            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
            return true;
        }
        return false;
    }

    public int GetNextLandscapeSlotPrice()
    {
        return envLandScapeSlotPrice[CageArray[currentCageIndex].availableLandScapeSlotNum, currentCageIndex];
    }

    public bool BuyAnimalSlot()
    {

        if (CageArray[currentCageIndex].availableAnimalSlotNum < AnimalNumMax[currentCageIndex])
        {
            // Priced from the current count before the increment; cage 1 buying its third slot
            // (count 2) spends animalSlotPrice[2, 1] = 200 gems.
            ResourceManager.instance.SpendGem(GetNextAnimalSlotPrice());
            Debug.Log("Gem_spend:BuyAnimalSlot " + GetNextAnimalSlotPrice());

            CageArray[currentCageIndex].availableAnimalSlotNum++;

            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
            return true;
        }

        return false;
    }
    public int GetNextAnimalSlotPrice()
    {
        // The table has rows for counts 0 to 7, more than the cap of 6 lets BuyAnimalSlot reach.
        return animalSlotPrice[CageArray[currentCageIndex].availableAnimalSlotNum , currentCageIndex];

    }

    #endregion SlotControl

    #endregion EnvObject


}
