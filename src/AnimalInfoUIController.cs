/*
 * Drives the animal detail window: open() fills it from an AnimalStat, builds the condition and
 * mood rows, picks a starting tab and starts a coroutine that calls UpdateUI every half second
 * until closeInfoUI stops it. The three tab handlers switch which panel is active, and UpdateUI
 * refreshes only the panels that are currently active. The costume panel rebuilds a
 * non-interactive preview of the animal and lists owned parts of its chosen set; equipping a part
 * or picking a set changes the animal's save data and redraws. Renaming, leaving the garden and
 * moving between gardens are chains of popups whose callbacks land back in this class. State
 * shared by these steps lives in the fields set by open(): animalstat, animalController and
 * myCage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimalInfoUIController : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake; other scripts reach the window through it.
    /// </summary>
    public static AnimalInfoUIController instance;

    public GameObject animalInfoUI;
    /// <summary>
    /// Cage that was current when open() ran; garden moves compare against it and send swapped
    /// animals back to it.
    /// </summary>
    Cage myCage;

    [HideInInspector]
    public AnimalStat animalstat;
    [HideInInspector]
    public AnimalController animalController;

    /// <summary>
    /// Gem price of a rename, used both in the prompt text and when the gems are spent.
    /// </summary>
    static int EDITNAME_GEM_COST = 10;

    public Button TabBtn_happiness;
    public Button TabBtn_info;
    public Button TabBtn_costume;

    [Header("SelectGardenPopup")]
    public GameObject SelectGardenPopup;
    public Transform gardenListParentTransform;
    public GameObject gardenSlotPrefab;


    [Header("SelectCostumeSetPopup")]
    public GameObject SelectCostumeSetPopup;
    public Transform costumeSetListParentTransform;
    public GameObject costumeSetShopSlotPrefab;

    [Header("AnimalCostumePannel")]
    public Transform animalPortraitTransform;
    public Transform costumeSetParentTransform;
    public Transform costumePartListParentTransform;
    public GameObject costumePartSlotUIPrefab;

    public GameObject animalInfo_costumeSetPrefab;
    public GameObject costumeStatGO;
    public Text costumeStatDescText;
    public ScriptableObjectSpriteList animalStatIconList;
    public Image costumStatIcon;
    public Text costumeStatNumText;

    public Text costumeSlotDescText;
    public GameObject availableCostumeSetGO;
    public Button availableCostumeSetBtn;



    [Header("AnimalPortrait")]
    public GameObject pannel_info;
    public GameObject pannel_info_teacher;
    public GameObject pannel_happiness;
    public GameObject pannel_costume;
    public GameObject animalLevelExpGO;
    public CounterSliderUI levelSlider;
    public Text animalLevel;
    public Text animalMent;
    public AnimalThumnailSlotUI animalThunnailSlot;
    public Text animalName;

    [Header("AnimalCondtionPannel")]
    public Transform conditionSliderParent;
    public GameObject animalConditionSlotPrefab;
    public Button animalExitGardenBtn;
    /// <summary>
    /// Created in open() only for non-teacher animals, so it is valid only after open() has run for
    /// such an animal.
    /// </summary>
    private ColorSliderUI envConditionSlider;
    private MoodSlotUI mealMoodSlotUI;
    private MoodSlotUI petMoodSlotUI;

    [Header("MoodUI")]
    public GameObject MoodSlotPrefab;
    public Transform MoodUIParent;

    [Header("AnimalStatPannel")]
    public Text gradeText;
    public Text enterTime;
    public Text animalSkillText;
    public Image animalSkillImage;
    public ScriptableObjectSpriteList animalStatSpriteImage;
    public Text smilePointText;
    public GameObject animalStatSlotPrefab;
    public Transform animalStatParent;
    public Text remainExpTime;
    public GameObject DropUIGO;
    public Transform LoveExpTransform;
    public Image snackImage1;
    public Image snackImage2;
    public ScriptableObjectSpriteList ItemIconList;

    [Header("AnimalStat_teacher_Pannel")]
    public Text add_happyPoint;
    public Text add_skillDescription;
    public Text add_skillPoint;
    public Image skillImage;
    public Text teacher_skilDescription_contest1;
    public Text teacher_skilDescription_contest2;




    //---------UpdateUI-----------------//
    IEnumerator updateInfo;






    /// <summary>
    /// Keeps one instance, creates the refresh enumerator and sets the default text of the costume
    /// bonus label.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        updateInfo = UpdateInfo();

        costumeStatDescText.text = TextHelper.GetText("costumeSetBonus");
    }






    /// <summary>
    /// Static event raised after a name change has been saved and the name plate redrawn.
    /// </summary>
    public static event Action Edit_AnimalNameEvent;


    /// <summary>
    /// Chooses which tab open() shows first. Teachers have no happiness tab, so any mode other than
    /// costume opens the info tab for them.
    /// </summary>
    public enum AnimalInfoUIMode
    {
        info,
        happiness,
        costume,
    }




    /// <summary>
    /// Shows the window for one animal. It stores the animal, its controller and the current cage,
    /// then fills the shared header, and after that either the teacher panel or the full normal
    /// panel set. Because the condition rows are rebuilt and the coroutine restarted on each call,
    /// calling it again for the same animal (as ApplyCostumeSet does) refreshes everything.
    /// </summary>
    public void open(AnimalStat animalstat, AnimalInfoUIMode openmode)
    {



        animalInfoUI.SetActive(true);

        this.animalstat = animalstat;
        animalController = animalstat.GetComponent<AnimalController>();

        myCage = CageManager.instance.GetCurrentCage();



        //-------------AnimalLabel and info-----------//

        animalThunnailSlot.SetSlot(animalstat);

        // Hatched animals and teachers share one line set and graduated visitors use another; any
        // other invite type leaves the previous text in place.
        if (animalstat.animalInviteType == AnimalInviteType.hatchedAnimal || animalstat.animalInviteType == AnimalInviteType.teacher)
        {
            animalMent.text = TextHelper.GetRandomText("conversation_" + animalstat.data.animalType.ToString());
        }
        else if (animalstat.animalInviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            animalMent.text = TextHelper.GetRandomText("conversation_graduated_" + animalstat.data.animalType.ToString());
        }






    //-------------Give mode---------------------//
     if (animalstat.animalInviteType == AnimalInviteType.teacher)
     {
     // Teachers have no level bar and no happiness tab, so both are hidden before the starting tab
     // is chosen.
     animalLevelExpGO.SetActive(false);
     TabBtn_happiness.gameObject.SetActive(false);

            if (openmode == AnimalInfoUIMode.costume)
            {
                OnClick_CostumeTab();
            }
            else
            {
                OnClick_InfoTab();
            }

        add_skillDescription.text = TextHelper.GetText("teacher_skilDescription_" + animalstat.baseStat.skillType);
        add_happyPoint.text = AnimalStat.teacher_add_HappyPoint.ToString();
        // The ratio is shown as a percentage, for example a ratio of 0.1 prints "+ 10%".
        add_skillPoint.text = "+ " + (AnimalStat.teacher_add_ration * 100) + "%";
        skillImage.sprite = animalStatSpriteImage.get("stat_" + animalstat.baseStat.skillType);
        teacher_skilDescription_contest1.text = TextHelper.GetText("teacher_skilDescription_contest1",TextHelper.GetText(animalstat.baseStat.skillType.ToString()));
        teacher_skilDescription_contest2.text = TextHelper.GetText("teacher_skilDescription_contest2",TextHelper.GetText(animalstat.baseStat.skillType.ToString()));

      }
     else
     {

     // Restores the level bar and happiness tab that a teacher opened earlier may have hidden.
     animalLevelExpGO.SetActive(true);
     TabBtn_happiness.gameObject.SetActive(true);

        animalSkillText.text = TextHelper.GetText("skillDest_" + GameDataManager.Instance.gameData.animalBaseStatTable[animalstat.data.animalType].skillType);
        animalSkillImage.sprite = animalStatSpriteImage.get("stat_" + GameDataManager.Instance.gameData.animalBaseStatTable[animalstat.data.animalType].skillType);

        // Integer division gives one school year per 12 units of time in the garden: a duration of
        // 25 gives 1 + 2 = 3, and 11 gives 1.
        int year = (1 + (animalstat.GetInGardenDuation() / 12));
        gradeText.text = TextHelper.GetText("schoolyear", year);

        enterTime.text = TextHelper.GetText("enteredTime", (string)animalstat.data.animalRecord.entered_year, (string)animalstat.data.animalRecord.entered_month);

        // Icon lookup in three steps: the animal's snack key selects a snack set, that set's first
        // snack1 entry selects a snack, and the snack's resource name selects the sprite.
        snackImage1.sprite = ItemIconList.get(GameDataManager.Instance.gameData.snackTable[GameDataManager.Instance.gameData.snackSetTable[animalstat.baseStat.snack[0]].snack1[0]].resource);
        snackImage2.sprite = ItemIconList.get(GameDataManager.Instance.gameData.snackTable[GameDataManager.Instance.gameData.snackSetTable[animalstat.baseStat.snack[1]].snack1[0]].resource);



        // The condition rows are destroyed and rebuilt on each open so they belong to the animal
        // just shown; UpdateUI later writes into the three slots kept below.
        TransformHelper.RemoveAllChild(conditionSliderParent);

        GameObject envConditionGO = Instantiate(animalConditionSlotPrefab);
        envConditionGO.transform.SetParent(conditionSliderParent);
        // Scale is reset to 1 after reparenting under the UI so the row keeps its prefab size.
        envConditionGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        envConditionSlider = envConditionGO.GetComponent<AnimalConditionInfoSlot>().InitSlot(AnimalConditionInfoSlot.AnimalConditionType.environment);

        GameObject mealSlotGO = Instantiate(MoodSlotPrefab);
        mealSlotGO.transform.SetParent(conditionSliderParent);
        mealSlotGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        mealMoodSlotUI = mealSlotGO.GetComponent<MoodSlotUI>();

        GameObject petSlotGO = Instantiate(MoodSlotPrefab);
        petSlotGO.transform.SetParent(conditionSliderParent);
        petSlotGO.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        petMoodSlotUI = petSlotGO.GetComponent<MoodSlotUI>();

        // Exit is blocked while one or fewer animals remain in total, so a garden can never be
        // emptied through this window.
        if (CageManager.instance.GetTotalAnimalNum() <= 1)
        {
            animalExitGardenBtn.interactable = false;

        }
        else
        {
            animalExitGardenBtn.interactable = true;
        }

      	// Any of the three modes selects its own tab here; the tab handler also runs UpdateUI once
      	// so the panel is filled before the first coroutine tick.
      	if (openmode == AnimalInfoUIMode.happiness)
      	{
        	OnClick_HappinessTab();
      	}
      	else if (openmode == AnimalInfoUIMode.info)
      	{
        	OnClick_InfoTab();
      	}
        else if (openmode == AnimalInfoUIMode.costume)
        {
            OnClick_CostumeTab();
        }




     }




        //----------UpdateInfo-------------//
        StartCoroutine(updateInfo);
    }





    /// <summary>
    /// Hides the window and stops the periodic refresh.
    /// </summary>
    public void closeInfoUI()
    {
        animalInfoUI.SetActive(false);
        StopCoroutine(updateInfo);
    }





    /// <summary>
    /// Each tab handler activates one panel and hides the others, raises its button to the last
    /// sibling so it draws over the other tab buttons, colors it white and tints the other two
    /// buttons grey.
    /// </summary>
    public void OnClick_HappinessTab()
    {
        pannel_info.SetActive(false);
        pannel_info_teacher.SetActive(false);
        pannel_happiness.SetActive(true);
        pannel_costume.SetActive(false);

        TabBtn_happiness.transform.SetAsLastSibling();
        TabBtn_happiness.GetComponent<Image>().color = Color.white;
        TabBtn_info.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);
        TabBtn_costume.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);

        UpdateUI();
    }




    /// <summary>
    /// Teachers get their own info panel; everyone else gets the normal one. UpdateUI only rebuilds
    /// stat rows when the normal panel is active.
    /// </summary>
    public void OnClick_InfoTab()
    {
        if (animalstat.animalInviteType == AnimalInviteType.teacher)
        {
            pannel_info_teacher.SetActive(true);
            pannel_info.SetActive(false);
        }
        else
        {
            pannel_info.SetActive(true);
            pannel_info_teacher.SetActive(false);
        }

        pannel_happiness.SetActive(false);
        pannel_costume.SetActive(false);

        TabBtn_info.transform.SetAsLastSibling();
        TabBtn_info.GetComponent<Image>().color = Color.white;
        TabBtn_happiness.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);
        TabBtn_costume.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);

        UpdateUI();
    }
    /// <summary>
    /// The costume panel is rebuilt in full each time the tab is chosen, then the shared fields are
    /// refreshed.
    /// </summary>
    public void OnClick_CostumeTab()
    {
        pannel_info.SetActive(false);
        pannel_info_teacher.SetActive(false);
        pannel_happiness.SetActive(false);
        pannel_costume.SetActive(true);

        TabBtn_costume.transform.SetAsLastSibling();
        TabBtn_costume.GetComponent<Image>().color = Color.white;
        TabBtn_happiness.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);
        TabBtn_info.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.6f);

        Update_costumePannel();
        UpdateUI();


    }

    /// <summary>
    /// Asks for confirmation only once the whole tutorial is finished; before that, a notice
    /// explains that leaving is not allowed.
    /// </summary>
    public void AnimalExitGarden()
    {
        if (TutorialManager.instance.finished_wholeTutorial)
        {
            msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("animalExitGarden"), DespawnAnimal, ClosePopup);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("animalExitNotAllowed"));
        }
    }

    /// <summary>
    /// Closes the window before destroying the animal so the refresh coroutine stops reading the
    /// destroyed stat.
    /// </summary>
    void DespawnAnimal()
    {
        closeInfoUI();


        Destroy(animalstat.gameObject);
    }

    void ClosePopup()
    {
        msgPopupUIController.instance.ClosePanel();
    }

    public void levelUp()
    {
        animalController.LevelUp();
    }


    /// <summary>
    /// Renaming is offered only to hatched animals and teachers; for graduated visitors this does
    /// nothing. Flow: gem-price prompt, then OpenEditNameUI, then EditNameConfirm.
    /// </summary>
    public void EditName()
    {
        if (animalstat.animalInviteType == AnimalInviteType.hatchedAnimal || animalstat.animalInviteType == AnimalInviteType.teacher)
        {
            string popupText = TextHelper.GetText("NewName_start", EDITNAME_GEM_COST.ToString());
            msgPopupUIController.instance.openYesNoResourcePopup(popupText, ResourceType.gem, EDITNAME_GEM_COST, OpenEditNameUI, DoNothing);
        }

        
    }

    /// <summary>
    /// Checks the gem balance again before showing the input popup, and shows a not-enough-gems
    /// message if it falls short.
    /// </summary>
    void OpenEditNameUI()
    {
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gem,EDITNAME_GEM_COST))
        {
            string popupText = TextHelper.GetText("NewName_edit");
            msgPopupUIController.instance.OpenInputFieldPopup(popupText,animalstat.data.animalName,8,EditNameConfirm,DoNothing);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gem"));
        }
    }

    /// <summary>
    /// Spends the gems, stores the text from the shared popup input field as the new name, redraws
    /// the name plate above the animal and raises the rename event.
    /// </summary>
    void EditNameConfirm()
    {
        ResourceManager.instance.SpendGem(EDITNAME_GEM_COST);
        Debug.Log("Gem_spend:EditAnimalName " + EDITNAME_GEM_COST);

        animalstat.data.animalName = msgPopupUIController.instance.inputField.text;
        animalstat.GetComponent<AnimalFXrender>().animalCommonObjectHolder.namePlateUI.UpdateInfo();


        if(Edit_AnimalNameEvent!=null)
            Edit_AnimalNameEvent();

    }

    /// <summary>
    /// Empty callback for the popups' cancel buttons.
    /// </summary>
    void DoNothing(){}




    /// <summary>
    /// Spawns a floating reward marker. Only animal experience rewards are placed under the
    /// love-exp anchor; other types are not reparented, and the world and local positions are both
    /// set to zero.
    /// </summary>
    public void renderRewardUI(ResourceType rewardType, int num)
    {
        GameObject go = Instantiate(DropUIGO);
        if (rewardType == ResourceType.animalExp)
        {
            go.transform.SetParent(LoveExpTransform);
        }
        go.transform.position = Vector3.zero;
        go.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        DropUI dropui = go.GetComponent<DropUI>();
        dropui.renderReword(rewardType, num);
    }    






    /// <summary>
    /// Rebuilds the costume tab in two parts: a 3D preview of the animal loaded from Resources at
    /// "CH/" plus the animal type, and either the equipped set with its part list or an invitation
    /// to pick a set.
    /// </summary>
    public void Update_costumePannel()
    {
        //animal Portrait
        TransformHelper.RemoveAllChild(animalPortraitTransform);
        string path = "CH/" + animalstat.data.animalType.ToString();
        GameObject animalPrefab = Resources.Load(path) as GameObject;
        if (animalPrefab != null)
        {
            GameObject animalGO = Instantiate(animalPrefab, animalPortraitTransform.position, Quaternion.identity);
            animalGO.transform.SetParent(animalPortraitTransform);
            animalGO.transform.localPosition = new Vector3(0, 0, 0);

            // Scales the preview by the height of its box collider, mapped linearly from 1.3 to
            // 2.6 onto a scale of 120 down to 90. A height of 1.95 gives (1.95 - 1.3) / 1.3 = 0.5
            // and a scale of 105; anything under 1.3 clamps to 120, anything over 2.6 to 90.
            float height = animalGO.GetComponentInChildren<BoxCollider>().size.y;
            float minHeight = 1.3f;
            float maxheight = 2.6f;
            float remapedHeight = (height - minHeight) / (maxheight - minHeight);
            remapedHeight = Mathf.Clamp01(remapedHeight);
            remapedHeight = Mathf.Lerp(120, 90, remapedHeight);

            animalGO.transform.localScale = new Vector3(remapedHeight, remapedHeight, remapedHeight);

            // 애니멀 콘트롤러 조료
            animalGO.GetComponent<AnimalController>().enabled = false;
            // Turns off the copy's behaviour scripts so the preview is shown but does not act,
            // then dresses it in the parts saved on the real animal.
            animalGO.GetComponent<AnimalStat>().enabled = false;
            CostumeSet costume = animalGO.GetComponent<CostumeSet>();
            if (costume != null)
            {
                animalGO.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalstat.data.costumeParts);
            }

            animalGO.GetComponent<AnimalMovement>().ToIdle();

            CameraBillboard[] camBillboards = animalGO.GetComponentsInChildren<CameraBillboard>();
            foreach (var camBillboard in camBillboards)
            {
                camBillboard.UImode = true;
            }
        }
        else
        {
            Debug.LogWarning("animalInstance가 없습니다" + animalstat.data.animalType.ToString());
        }


        // Both lists are cleared before either branch runs, so a later recursive call starts from
        // empty lists.
        TransformHelper.RemoveAllChild(costumeSetParentTransform);
        TransformHelper.RemoveAllChild(costumePartListParentTransform);



        //costume SetUI 
        if (animalstat.data.costumeSetName != "none")
        {
            GameObject go;
            go = Instantiate(animalInfo_costumeSetPrefab);
            go.transform.SetParent(costumeSetParentTransform);
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            CostumeSetSlotUI costumeSetSlotUI = go.GetComponent<CostumeSetSlotUI>();
            costumeSetSlotUI.SetEquippedCostumeSetSlot(animalstat);


            // Lists each owned inventory entry with a positive count whose part name belongs to
            // the equipped set. Keys look like "partName#colorIndex": "partA#2" matches the set
            // part "partA" and uses colorCode[2] of that part.
            foreach ( var ownedPart in ResourceManager.instance.CostumePart_Inventory)
            {
                if (ownedPart.Value > 0)
                {
                    string[] keyParts = ((string)ownedPart.Key).Split('#');
                    int colorCode;
                    // If the text after '#' does not parse, colorCode stays 0 and the first color
                    // is used. A key with no '#' throws on keyParts[1].
                    int.TryParse(keyParts[1], out colorCode);
                    foreach (var partName in GameDataManager.Instance.gameData.costumeSetTable[animalstat.data.costumeSetName].includedParts)
                    {
                        if (partName == keyParts[0])
                        {
                            go = Instantiate(costumePartSlotUIPrefab);
                            go.transform.SetParent(costumePartListParentTransform);
                            go.GetComponent<RectTransform>().localScale = Vector3.one;
                            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
                            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
                            CostumePartSlotUI costumePartSlot = go.GetComponent<CostumePartSlotUI>();
                            costumePartSlot.SetPartSlotUI(partName, ownedPart.Value, GameDataManager.Instance.gameData.costumePartTable[partName].colorCode[colorCode]);

                            // Equipped status is matched by part name only, so a worn part in any
                            // color counts; only parts not yet worn get an equip button.
                            bool isEquipped = false;
                            foreach (var equipedParts in animalstat.data.costumeParts)
                            {
                                if (equipedParts.partName == partName)
                                {
                                    isEquipped = true;
                                }
                            }

                            if (!isEquipped)
                            {
                                costumePartSlot.SetActionBtn(ownedPart.Key, OpenMsgPopup_equipParts);
                            }



                        }

                    }

                }



            }


            // "F1" prints one decimal place, for example a bonus of 2.5 prints "+2.5".
            costumeStatDescText.text = TextHelper.GetText("costumeSetBonus", animalstat.GetCostumeSetStatBonus().ToString("F1"));
            costumeStatGO.SetActive(true);
            costumStatIcon.sprite = animalStatIconList.get(animalstat.baseStat.skillType.ToString());
            costumeStatNumText.text = "+"+ animalstat.GetCostumeSetStatBonus().ToString("F1");


            // When the set has no owned parts left to list and none worn, the set choice is
            // dropped and the panel rebuilt. The second call takes the "none" branch, so the
            // recursion goes one level deep.
            if (costumePartListParentTransform.childCount == 0 && animalstat.data.costumeParts.Count == 0)
            {
                animalstat.data.costumeSetName = "none";
                Update_costumePannel();
            }

        }
        else // 코스튬이 없을 때
        {
            // The set picker is offered when at least one set being collected for this animal type
            // has a total count above zero.
            Dictionary<string, CostumeSetUIData> Costume_Lib = CostumeHelper.Get_OnCollectingCostumeSetDic(animalstat.data.animalType);
            bool isOwnedCostume = false;
            foreach (KeyValuePair<string, CostumeSetUIData> costumeSet in Costume_Lib)
            {
                if (costumeSet.Value.totalCount > 0)
                {
                    isOwnedCostume = true;
                }
            }
            if (isOwnedCostume)
            {
                costumeSlotDescText.text = TextHelper.GetText("availableCostumePart");
                availableCostumeSetGO.SetActive(true);
                // Listeners are cleared first so repeated rebuilds do not stack handlers on the
                // same button.
                availableCostumeSetBtn.onClick.RemoveAllListeners();
                availableCostumeSetBtn.onClick.AddListener(() => OpenCostumeSelectPopup(animalstat.data.animalType));
            }
            else
            {
                costumeSlotDescText.text = TextHelper.GetText("noCostumePart");
                availableCostumeSetGO.SetActive(false);
            }

            costumeStatGO.SetActive(false);

        }

      

    }







    /// <summary>
    /// Confirms an equip with the part's display name; the key is captured in the Yes callback, and
    /// No has no callback.
    /// </summary>
    public void OpenMsgPopup_equipParts(string CostumePartInventoryKey)
    {
        string popupText = TextHelper.GetText("EquipCostumePartMsg", CostumeHelper.GetCostumePartName(CostumePartInventoryKey));

        msgPopupUIController.instance.openYesNoPopup(popupText, delegate { EquipCostumePart(CostumePartInventoryKey); }, null);

    }
    /// <summary>
    /// Removes one of the part from inventory. Only if that succeeds is save data added and the
    /// per-part skill bonus granted; the live animal's costume and the panel are redrawn in either
    /// case.
    /// </summary>
    public void EquipCostumePart(string CostumePartInventoryKey)
    {
        if (ResourceManager.instance.Minus_CostumePart(CostumePartInventoryKey, 1))
        {
            animalstat.data.costumeParts.Add(CostumeHelper.GetCostumePartSaveData(CostumePartInventoryKey));
            animalstat.GiveMainSkillBonus(animalstat.GetCostumePartStatBonus());

        // The set bonus fires when this part brings the worn count to the set's part count.
        if (animalstat.data.costumeParts.Count == GameDataManager.Instance.gameData.costumeSetTable[animalstat.data.costumeSetName].includedParts.Length)
        {
            //completeSet
            animalstat.GiveMainSkillBonus(animalstat.GetCostumeSetStatBonus());
            // Completing a set also records an achievement and creates a screenshot-sharing quest
            // for this animal.
            AchievementManager.instance.CostumeSetGifted(animalstat.data.costumeSetName);
            AnimalQuestManager.Instance.MakeAnimalQuest(animalstat, AnimalQuestGoalType.shareScreenShot);

        }
        }


        animalstat.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalstat.data.costumeParts);
        Update_costumePannel();



    }

    #region 정원 이동 관련 함수들

    /// <summary>
    /// Closes the info window and lists one slot per cage; choosing a slot calls MoveToCage with
    /// that cage's index.
    /// </summary>
    public void OpenSelectGardenPopup()
    {
        closeInfoUI();
        SelectGardenPopup.SetActive(true);

        TransformHelper.RemoveAllChild(gardenListParentTransform);
        for (int i = 0; i < CageManager.instance.CageArray.Length; i++)
        {
            GameObject go = Instantiate(gardenSlotPrefab);
            go.transform.SetParent(gardenListParentTransform);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            go.GetComponent<GardenSelectSlot>().Set(i, MoveToCage);
        }
    }

    /// <summary>
    /// Leaves the popup open and does nothing if the chosen cage is the one the window was opened
    /// in or the animal is a graduated visitor. Otherwise it moves the animal at once when the
    /// target has room, or opens a switch picker whose callback swaps it with an animal there.
    /// </summary>
    public void MoveToCage(int CageIndex){
        if (CageManager.instance.CageArray[CageIndex] == myCage || animalstat.animalInviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            return;
        }

        if (animalstat.animalInviteType == AnimalInviteType.teacher)
        {
            // Teacher room is capped per cage index by a static table, for example a max of 1 at
            // that index means a cage with one teacher goes to the swap picker.
            if (CageManager.instance.CageArray[CageIndex].GetTeacherAnimalNum() < (int)CageManager.teacherAnimalNumMax[CageIndex])
            {
                animalstat.transform.SetParent(CageManager.instance.CageArray[CageIndex].teacherAnimalParent);
                animalstat.transform.position = CageManager.instance.CageArray[CageIndex].teacherAnimalParent.position;
            }
            else
            {
                SelectAnimalUIController.instance.openSwitchGardenMode(1, SwitchTeacher, AnimalSortingType.level, false,true, CageIndex);
            }
        }
        else if (animalstat.animalInviteType == AnimalInviteType.hatchedAnimal)
        {
            // Normal animals are limited by the target cage's currently allowed slot count.
            if (CageManager.instance.CageArray[CageIndex].GetNormalAnimalNum() < CageManager.instance.CageArray[CageIndex].GetCurrentAllowedAnimalSlot())
            {
                animalstat.transform.SetParent(CageManager.instance.CageArray[CageIndex].animalParent);
                animalstat.transform.position = CageManager.instance.CageArray[CageIndex].animalParent.position;
            }
            else
            {
                SelectAnimalUIController.instance.openSwitchGardenMode(1, SwitchAnimal, AnimalSortingType.level, false, false, CageIndex);
            }
        }




        // Hides the garden popup for the moved and swap cases; the swap itself finishes later in
        // SwitchAnimal or SwitchTeacher.
        SelectGardenPopup.SetActive(false);

    }

    /// <summary>
    /// Swap callback: reads the target index and the first selected animal from the picker, moves
    /// this animal into the target cage and the selected one back into myCage.
    /// </summary>
    public void SwitchAnimal()
    {
        animalstat.transform.SetParent(CageManager.instance.CageArray[SelectAnimalUIController.instance.targetCageIndex].animalParent);
        animalstat.transform.position = CageManager.instance.CageArray[SelectAnimalUIController.instance.targetCageIndex].animalParent.position;

        SelectAnimalUIController.instance.selectedAnimal[0].transform.SetParent(myCage.animalParent);
        SelectAnimalUIController.instance.selectedAnimal[0].transform.position = myCage.animalParent.position;
    }
    /// <summary>
    /// Same swap as SwitchAnimal but between the cages' teacher parents.
    /// </summary>
    public void SwitchTeacher()
    {
        animalstat.transform.SetParent(CageManager.instance.CageArray[SelectAnimalUIController.instance.targetCageIndex].teacherAnimalParent);
        animalstat.transform.position = CageManager.instance.CageArray[SelectAnimalUIController.instance.targetCageIndex].teacherAnimalParent.position;

        SelectAnimalUIController.instance.selectedAnimal[0].transform.SetParent(myCage.teacherAnimalParent);
        SelectAnimalUIController.instance.selectedAnimal[0].transform.position = myCage.teacherAnimalParent.position;
    }
    #endregion


    #region 코스튬 선택 관련 함수들
    /// <summary>
    /// Hides the info window and lists only sets with a positive total count for this animal type;
    /// each slot is named after its set key and reports clicks to OnCostumeSetClicked.
    /// </summary>
    public void OpenCostumeSelectPopup(AnimalType animaltype)
    {
        closeInfoUI();
        SelectCostumeSetPopup.SetActive(true);
        animalInfoUI.SetActive(false);

        TransformHelper.RemoveAllChild(costumeSetListParentTransform);
        int totalOwned = 0;


        Dictionary<string, CostumeSetUIData> Costume_Lib = CostumeHelper.Get_OnCollectingCostumeSetDic(animaltype);
        foreach (KeyValuePair<string, CostumeSetUIData> costumeSet in Costume_Lib)
        {
            if (costumeSet.Value.totalCount > 0)
            {
                GameObject go = Instantiate(costumeSetShopSlotPrefab);
                go.transform.SetParent(costumeSetListParentTransform);
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                var costumeSetShopSlot = go.GetComponent<CostumeSetSlotUI>();
                costumeSetShopSlot.SetCostume(costumeSet.Key, costumeSet.Value);
                costumeSetShopSlot.SetActionBtn(OnCostumeSetClicked);
                go.name = costumeSet.Key;

                totalOwned++;
            }


        }
    }


    /// <summary>
    /// Asks for confirmation with the translated set name; only Yes applies the set.
    /// </summary>
    public void OnCostumeSetClicked(string setName)
    {
        msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("applyCostumeSetMsg", TextHelper.GetText(setName)), delegate { ApplyCostumeSet(setName); }, null);
    }


    /// <summary>
    /// Stores the chosen set on the animal and reopens the window on the costume tab, which
    /// rebuilds the part list for that set.
    /// </summary>
    public void ApplyCostumeSet(string setName)
    {
        SelectCostumeSetPopup.SetActive(false);
        animalstat.data.costumeSetName = setName;
        open(animalstat, AnimalInfoUIMode.costume);
    }



    #endregion


    /// <summary>
    /// Refreshes what is visible; it returns at once while the window is hidden, so the coroutine
    /// costs little when the window is closed. Stat rows and mood rows are destroyed and recreated
    /// on each call.
    /// </summary>
    public void UpdateUI()
    {
        if (!animalInfoUI.activeInHierarchy)
            return;

        if (pannel_info.activeSelf)
        {
            TransformHelper.RemoveAllChild(animalStatParent);
            // One row per name in AnimalStatType, in enum order. Weight, gag and love have their
            // own fields; every other value, including any added later, shows the invent score.
            // "N1" gives one decimal, for example 12.34 shows "12.3 Kg".
            for (int i = 0; i < Enum.GetNames(typeof(AnimalStatType)).Length; i++)
            {
                GameObject go = Instantiate(animalStatSlotPrefab);
                go.transform.SetParent(animalStatParent);
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                string num;
                if (i == (int)AnimalStatType.weight)
                {
                    num = ((float)animalstat.data.weight).ToString("N1") + " Kg";
                }
                else if (i == (int)AnimalStatType.gag)
                {
                    num = ((float)animalstat.data.gagScore).ToString("N1");
                }
                else if (i == (int)AnimalStatType.love)
                {
                    num = ((float)animalstat.data.loveScore).ToString("N1");
                }
                else // 발명
                {
                    num = ((float)animalstat.data.inventScore).ToString("N1");
                }
                go.GetComponent<animalStatSlot>().SetSlot((AnimalStatType)i, num);

            }

        }

        if (pannel_happiness.activeSelf)
        {

            // The smile points come from where the cage's environment points fall between the
            // animal's current minimum and maximum.
            envConditionSlider.setSliderScore((int)myCage.envPoint, animalstat.GetCurrentEnvMin(),
                animalstat.GetCurrentEnvMax(),
                animalstat.GetEvnSmilePoint(animalstat.GetCurrentEnvMin(), animalstat.GetCurrentEnvMax(), (int)myCage.envPoint),
                ColorSliderUI.NumberMode.integer,
                ColorSliderUI.GaugeColorMode.RedGreen);


            MealCondition mealCondition = animalstat.GetCurrentMealCondition();
            mealMoodSlotUI.Set_staticPointSlot(("meal_"+ mealCondition), TextHelper.GetText(("mealCondition_" + mealCondition)), animalstat.GetMealSmilePoint());

            // A pet buff still running shows its remaining time; otherwise a waiting slot is
            // shown.
            if (animalstat.data.petRemainTime > 0f)
            {
                petMoodSlotUI.Set_BufSlot(MoodSlotUI.MoodType.buf_pet,animalstat.data.petRemainTime, TextHelper.GetText("MoodUI_happyBuf_pet"), animalstat.GetPetSmilePoint());
            }
            else
            {
                petMoodSlotUI.Set_staticPointSlot("petWait", TextHelper.GetText("MoodUI_petWait"), animalstat.GetPetSmilePoint());
            }



            //Gen Mood UI
            while (MoodUIParent.childCount > 0)
            {
                // Each child is detached before Destroy because Destroy waits until the end of the
                // frame; without the detach childCount would not fall and this loop would never
                // end.
                Transform child = MoodUIParent.GetChild(0);
                child.SetParent(null);
                Destroy(child.gameObject);

            }

			for (int i = 0; i < animalstat.baseStat.envObject.Length; i++)
			{
				// Entries equal to "none" get no slot; the text key depends on whether that
				// favorite object currently gives a positive smile point.
				if (animalstat.baseStat.envObject[i] != "none")
				{
					GameObject go = Instantiate(MoodSlotPrefab);
					go.transform.SetParent(MoodUIParent);
					go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
					if (animalstat.GetFavoriteEnvSmilePoint(i) > 0)
					{
						go.GetComponent<MoodSlotUI>().Set_EnvObjectSlot(animalstat.baseStat.envObject[i], TextHelper.GetText("MoodUI_haveEnvObject", TextHelper.GetText(animalstat.baseStat.envObject[i])), animalstat.GetFavoriteEnvSmilePoint(i));
					}
					else
					{
						go.GetComponent<MoodSlotUI>().Set_EnvObjectSlot(animalstat.baseStat.envObject[i], TextHelper.GetText("MoodUI_NotHaveEnvObject", TextHelper.GetText(animalstat.baseStat.envObject[i])), animalstat.GetFavoriteEnvSmilePoint(i));
					}

				}


			}

			// Only one status slot is added, in this order of priority: happy buff, then unhappy
			// buff, then a positive teacher bonus.
			if (animalstat.IsHappyBufTime())
			{
				GameObject go = Instantiate(MoodSlotPrefab);
				go.transform.SetParent(MoodUIParent);
				go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				go.GetComponent<MoodSlotUI>().Set_BufSlot(MoodSlotUI.MoodType.buf_happy, animalstat.GetRemainHappyTime(), TextHelper.GetText("MoodUI_happyBuf"), animalstat.GetHappyBufSmilePoint());

			}
			else if (animalstat.IsUnHappyBufTime())
			{
				GameObject go = Instantiate(MoodSlotPrefab);
				go.transform.SetParent(MoodUIParent);
				go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				go.GetComponent<MoodSlotUI>().Set_BufSlot(MoodSlotUI.MoodType.buf_unHappy, animalstat.GetRemainUnHappyTime(), TextHelper.GetText("MoodUI_unhappyBuf_hugry"), animalstat.GetUnHappyBufSmilePoint());
			}
			else if (animalstat.GetTeacherHappyPoint() > 0)
			{
				GameObject go = Instantiate(MoodSlotPrefab);
				go.transform.SetParent(MoodUIParent);
				go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				go.GetComponent<MoodSlotUI>().Set_staticPointSlot("teacherMark", TextHelper.GetText("MoodUI_teacherHappyPoint"), animalstat.GetTeacherHappyPoint());
			}
		}


        // Level, exp, smile points and exp timer are shown only for non-teachers, matching the
        // level bar that open() hides for teachers.
        if (animalstat.animalInviteType != AnimalInviteType.teacher)
        {
            levelSlider.setSliderCount((int)animalstat.data.animalExp, animalstat.getCurrentLevelExp((int)animalstat.data.animalLevel));
            animalLevel.text = animalstat.data.animalLevel.ToString();
            smilePointText.text = animalstat.data.totalSmilePoint.ToString();
            remainExpTime.text = TimeHelper.SecondToColonHH_MM_SS((int)animalstat.data.remainExpTime);
        }

        animalName.text = animalstat.data.animalName.ToString();
    }






    /// <summary>
    /// Refreshes the UI every 0.5 seconds for as long as it runs; closeInfoUI and OnDisable are
    /// what stop it.
    /// </summary>
    IEnumerator UpdateInfo()
    {
        while (true)
        {
            UpdateUI();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Stops the refresh when this component is disabled so it cannot keep reading an animal while
    /// inactive.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }



}
