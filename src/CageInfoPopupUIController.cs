/*
 * Shows the garden info popup and lets the player move between cages. UpdateInfo rebuilds every
 * animal, teacher and environment slot list from the current cage each time it runs. Slots past
 * the filled ones appear as level-locked, empty or for sale. A purchase goes through a yes/no
 * popup, is checked again against resources, and is then animated by LockOpenSequence, which
 * refreshes the lists partway through. Switching cages fades a vignette in, changes cage,
 * refreshes, and fades the vignette out. UpdateInfo caches currentCage, and the buy and
 * move-to-inventory paths read that cache, so UpdateInfo must run before them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CageInfoPopupUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. A second instance destroys its own component instead of replacing this one.
    /// </summary>
    public static CageInfoPopupUIController instance;

    /// <summary>
    /// Root panel of the popup. open, Close and the thumbnail and book handlers switch it on and
    /// off.
    /// </summary>
    public GameObject CageInfoPopupUI;

    [Header("GardenInfo")]
    public Text gardenName;
    public Image gardenImage;
    public ScriptableObjectSpriteList gardenImageSprites;

    [Header("Locked")]
    public GameObject mainInfoGO;
    public GameObject lockedInfoGO;
    public Text lockedDescription;
    public Text gardenPrice;

    [Header("AnimalInfo")]
    public GameObject animalThumnailPrefab;
    public Transform animalListTransform;
    public Transform teacherAnimalListTransform;
    public Image happyGauge;
    public Text happyPercentText;

    [Header("EnvInfo")]
    public GameObject envObjectSlotPrefab;
    public Transform envHarvestListTransform;
    public Transform envLandScapeListTransform;
    public Text totalEnvPoint;
    public Text[] envPointTexts;
    public GameObject buyEnvObjSlotAlam;

    public GameObject leftBtn;
    public GameObject rightBtn;

    EnvObject envObjectToInven;

    /// <summary>
    /// Cached by UpdateInfo. buyEnvObject and the Buy* methods read this field, so they see the
    /// cage shown at the last refresh.
    /// </summary>
    Cage currentCage;

    public Transform envObjectSlotListTrans;
    public GameObject ui_lockOpenFX_Prefab;

    [Header("worldPositionLeftRightBtn")]
    public Camera mainCamera;
    public GameObject world_leftBtnPrefab;
    public GameObject world_rightBtnPrefab;

    /// <summary>
    /// Local offsets for the world-space left arrow at a 4:3 aspect and at a 2463:1125 aspect.
    /// Start blends only their x and takes y and z from the 4:3 vector.
    /// </summary>
    public Vector3 leftBtn_worldPosition_4_3;
    public Vector3 leftBtn_worldPosition_2463_1125;

    void Awake()
    {
        // Keeps the first instance. Destroy(this) removes only the duplicate component, not its
        // GameObject. The lock-open listener hookup below needs CageManager.instance to be
        // assigned already.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }

        //LockOpenButton
        lockedInfoGO.GetComponentInChildren<Button>().onClick.AddListener(CageManager.instance.Onclick_cageBuyBtn);
    }

    // Use this for initialization
    void Start()
    {
        // The popup arrows and the world-space arrows made below share these handlers.
        leftBtn.GetComponentInChildren<Button>().onClick.AddListener(OnClicked_Left);
        rightBtn.GetComponentInChildren<Button>().onClick.AddListener(OnClicked_Right);

        float ratio4_3d_Screen = 1.3333334f;
        float ratio2463_1125d_Screen = 2.1893334f;
        float aspect = mainCamera.aspect;
        // t = (aspect − 4/3) / (2463/1125 − 4/3), and Mathf.Lerp clamps t to 0..1. For example, a
        // 16:9 camera (about 1.778) gives t ≈ 0.519, so x lands roughly halfway between the two
        // preset x values.
        float adjustLeftBtnWorldPosition = Mathf.Lerp(leftBtn_worldPosition_4_3.x, leftBtn_worldPosition_2463_1125.x, (aspect - ratio4_3d_Screen) / (ratio2463_1125d_Screen - ratio4_3d_Screen));

        for (int i = 0; i < CageManager.instance.CageArray.Length; i++)
        {
            Vector3 tempV3_left = new Vector3(adjustLeftBtnWorldPosition, leftBtn_worldPosition_4_3.y, leftBtn_worldPosition_4_3.z);
            // The right arrow mirrors the left one across x = 0 in the cage's uiParent space.
            Vector3 tempV3_right = new Vector3(-adjustLeftBtnWorldPosition, leftBtn_worldPosition_4_3.y, leftBtn_worldPosition_4_3.z);

            // The first cage gets no left arrow and the last cage no right arrow, the same rule
            // UpdateBtn applies to the popup arrows.
            if (i != 0)
            {
                GameObject temp_worldLeftBtnGO = Instantiate(world_leftBtnPrefab, CageManager.instance.CageArray[i].uiParent);

                temp_worldLeftBtnGO.transform.localPosition = tempV3_left;
                temp_worldLeftBtnGO.GetComponentInChildren<Button>().onClick.AddListener(OnClicked_Left);
            }
            if (i != CageManager.instance.CageArray.Length - 1)
            {
                GameObject temp_worldRightBtnGO = Instantiate(world_rightBtnPrefab, CageManager.instance.CageArray[i].uiParent);

                temp_worldRightBtnGO.transform.localPosition = tempV3_right;
                // The negative x scale flips the prefab horizontally.
                temp_worldRightBtnGO.transform.localScale = new Vector3(-0.01f, 0.01f, 0.01f);
                temp_worldRightBtnGO.GetComponentInChildren<Button>().onClick.AddListener(OnClicked_Right);

                
            }
        }

    }

    void UpdateBtn()
    {
        // For example, with three cages, index 0 hides the left arrow and index 2 hides the right
        // one.
        if (CageManager.instance.currentCageIndex <= 0) leftBtn.SetActive(false);
        else leftBtn.SetActive(true);

        if (CageManager.instance.currentCageIndex >= (CageManager.instance.CageArray.Length - 1)) rightBtn.SetActive(false);
        else rightBtn.SetActive(true);
    }

    public void OnClicked_Right()
    {
        // The target index is fixed at click time. The cage itself changes only after the
        // coroutine's one-second fade-out, so the two refreshes below still see the old index.
        StartCoroutine(ChangeCurrentCageEffect(CageManager.instance.currentCageIndex + 1));
        UpdateBtn();
        UpdateInfo();
    }

    public void OnClicked_Left()
    {
        // Relies only on the coroutine's refresh after the switch.
        StartCoroutine(ChangeCurrentCageEffect(CageManager.instance.currentCageIndex - 1));
    }

    /// <summary>
    /// Takes about two seconds. Vignette intensity rises from 0 to 1 over one second, then the cage
    /// changes and the popup refreshes at full vignette, then intensity falls back to 0.
    /// </summary>
    System.Collections.IEnumerator ChangeCurrentCageEffect(int cageIndex)
    {
        float elapsedTime = 0;
        float ChangeEffectTime = 1f;

        //Fade Out Blur
        while (elapsedTime < ChangeEffectTime)
        {
            CameraController.instance.SetVignetteAndChromaticAberration(Mathf.Lerp(0f, 1f, elapsedTime / ChangeEffectTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        //ChangeCage
        CageManager.instance.ChangeCurrentCage(cageIndex);
        // Season effects and the popup contents are refreshed after the index changes, while the
        // screen is fully vignetted.
        BG_FX_Manager.instance.PlayCurrentCageSeasonPersistantFX();
        UpdateBtn();
        UpdateInfo();

        //FadeIn Blur
        elapsedTime = 0;
        while (elapsedTime < ChangeEffectTime)
        {
            CameraController.instance.SetVignetteAndChromaticAberration(Mathf.Lerp(0f, 1f, 1 - (elapsedTime / ChangeEffectTime)));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // elapsedTime is read before it is advanced, so the last frame can leave intensity
        // slightly above 0. Switching the component off ends the effect outright.
        CameraController.instance.OffVignetteAndChromaticAberration();
    }

    public void Close()
    {
        CageInfoPopupUI.SetActive(false);
    }

    public void buyEnvObject()
    {
        // Passes the cage from the last UpdateInfo to the book, then hides this popup.
        EnvObjectBookUIController.instance.openFromCage(currentCage);
        CageInfoPopupUI.SetActive(false);
    }

    public void SetBuyEnvObjSlotAlam(bool show)
    {
        buyEnvObjSlotAlam.SetActive(show);
    }

    /// <summary>
    /// Each open rebuilds every slot list from the current cage.
    /// </summary>
    public void open()
    {
        CageInfoPopupUI.SetActive(true);

        UpdateInfo();
        UpdateBtn();
    }

    public void OnClickedAnimalThumnail(AnimalStat animalStat)
    {
        // Each navigation handler closes this popup before opening its target screen.
        Close();
        AnimalInfoUIController.instance.open(animalStat, AnimalInfoUIController.AnimalInfoUIMode.happiness);
    }

    public void OnClicked_EmptyAnimalThumnail()
    {
        Close();
        AnimalBookUIController.instance.open();
    }

    public void OnClicked_EmptyTeacherAnimalThumnail()
    {
        Close();
        AnimalBookUIController.instance.openAtLastPage();
    }

    public void OnClickedAnimalLockButton(int slotIndex)
    {
        // The level text comes from animalSlotLock[slot, cage]. The tooltip is anchored at list
        // child slotIndex; UpdateInfo adds filled entries first and placeholders after them.
        LockConditionUIController.instance.OpenLockMode(CheckCondition.GetConditionText(CheckType.accountLevel, CageManager.animalSlotLock[slotIndex, CageManager.instance.currentCageIndex].ToString()), animalListTransform.GetChild(slotIndex).transform.position);
    }

    public void OnClickedEnvHavestLockButton(int slotIndex)
    {
        LockConditionUIController.instance.OpenLockMode(CheckCondition.GetConditionText(CheckType.accountLevel, CageManager.envHarvestSlotLock[slotIndex, CageManager.instance.currentCageIndex].ToString()), envHarvestListTransform.GetChild(slotIndex).transform.position);
    }

    public void OnClickedEnvLandScapeLockButton(int slotIndex)
    {
        LockConditionUIController.instance.OpenLockMode(CheckCondition.GetConditionText(CheckType.accountLevel, CageManager.envLandScapeSlotLock[slotIndex, CageManager.instance.currentCageIndex].ToString()), envLandScapeListTransform.GetChild(slotIndex).transform.position);
    }

    public void OnClickedEnvHavestSlotBuyButton(int slotIndex)
    {
        // The price is CageManager's price for the next harvest slot, in gems. BuyHarvestSlot is
        // passed as the confirm callback.
        msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("BuyEnvObjectSlot"), ResourceType.gem, CageManager.instance.GetNextHarvestSlotPrice(), BuyHarvestSlot);
    }

    public void OnClickedEnvLandScpaeSlotBuyButton(int slotIndex)
    {
        // Landscape slots cost gold. The flow is otherwise the same as the harvest slot.
        msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("BuyEnvObjectSlot"), ResourceType.gold, CageManager.instance.GetNextLandscapeSlotPrice(), BuyLandScapeSlot);
    }

    public void OnClickedAnimalSlotBuyButton(int slotIndex)
    {
        msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("BuyAnimalSlot"), ResourceType.gem, CageManager.instance.GetNextAnimalSlotPrice(), BuyAnimalSlot);
    }

    void BuyHarvestSlot()
    {
        // Resources are checked again here, because the popup only displayed the price. After the
        // purchase, availableHarvestSlotNum − 1 points at the last available slot, where the
        // effect plays; for example, 3 available slots put it at child 2. This path also makes an
        // autosave.
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gem, CageManager.instance.GetNextHarvestSlotPrice()))
        {
            CageManager.instance.BuyHarvestSlot();
            Vector3 slotPosition = envHarvestListTransform.GetChild((int)currentCage.availableHarvestSlotNum - 1).position;

            IEnumerator lockOpenSeqnc = LockOpenSequence(slotPosition);
            StartCoroutine(lockOpenSeqnc);

            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gem"));
        }
    }

    void BuyLandScapeSlot()
    {
        // Same flow as BuyHarvestSlot, but paid in gold, using the landscape list, and with no
        // BackUpSave call.
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gold, CageManager.instance.GetNextLandscapeSlotPrice()))
        {
            CageManager.instance.BuyLandScapeSlot();
            Vector3 slotPosition = envLandScapeListTransform.GetChild((int)currentCage.availableLandScapeSlotNum - 1).position;

            IEnumerator lockOpenSeqnc = LockOpenSequence(slotPosition);
            StartCoroutine(lockOpenSeqnc);

        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gold"));
        }
    }

    void BuyAnimalSlot()
    {
        // Same flow for animal slots, paid in gems. The effect plays at animalListTransform's
        // child at availableAnimalSlotNum − 1.
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gem, CageManager.instance.GetNextAnimalSlotPrice()))
        {
            CageManager.instance.BuyAnimalSlot();
            Vector3 slotPosition = animalListTransform.GetChild((int)currentCage.availableAnimalSlotNum - 1).position;

            IEnumerator lockOpenSeqnc = LockOpenSequence(slotPosition);
            StartCoroutine(lockOpenSeqnc);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gem"));
        }
    }

    /// <summary>
    /// Plays the sound and spawns the effect at the slot. At 2.1 s it rebuilds the popup, so the
    /// new slot state appears under the effect. It destroys the effect 3.9 s after the start.
    /// </summary>
    System.Collections.IEnumerator LockOpenSequence(Vector3 position)
    {
        SoundManager.instance.PlayFx("fx_levelup");
        GameObject FX = Instantiate(ui_lockOpenFX_Prefab);
        FX.transform.position = position;

        yield return new WaitForSeconds(2.1f);

        UpdateInfo();

        yield return new WaitForSeconds(1.8f);

        Destroy(FX);
    }

    /// <summary>
    /// Every list is cleared and refilled: occupied entries first, then placeholders up to this
    /// cage's maximum. A placeholder is level-locked if the account level check fails, empty if its
    /// index is below the purchased count, and for sale otherwise. The level check is tested first,
    /// so it overrides purchased slots. Limits, lock levels and prices come from CageManager tables
    /// indexed [slot, cage].
    /// </summary>
    public void UpdateInfo()
    {
        currentCage = CageManager.instance.GetCurrentCage();

        //Locked or Not
        mainInfoGO.SetActive(currentCage.isActiveCage);
        lockedInfoGO.SetActive(!currentCage.isActiveCage);
        lockedDescription.text = TextHelper.GetText("BuyNewGarden");

        gardenPrice.text = CageManager.instance.GetCurrentCagePrice().ToString();

        //GardenInfo
        string gardenTextKeyString = "gardenName" + CageManager.instance.currentCageIndex.ToString();
        // One key serves for both the localized name and the sprite; for example, index 2 gives
        // "gardenName2".
        gardenName.text = TextHelper.GetText(gardenTextKeyString);
        gardenImage.sprite = gardenImageSprites.get(gardenTextKeyString);

        TransformHelper.RemoveAllChild(animalListTransform);

        // Current and maximum smile points, summed over the normal animals, drive the happiness
        // gauge.
        int animalPointTotal = 0;
        int animalPointTotalMax = 0;

        foreach (AnimalStat animalStat in currentCage.GetNormalAnimalStats())
        {
            GameObject animalThumnailGo = Instantiate(animalThumnailPrefab);
            animalThumnailGo.transform.SetParent(animalListTransform);
            animalThumnailGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetSlot(animalStat);
            animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetThumnailSlotBtn(OnClickedAnimalThumnail, animalStat);

            animalPointTotalMax += animalStat.GetMaxSmilePoint();
            animalPointTotal += animalStat.GetTotalSmilePoint();
        }
        // With no animals, or a maximum of 0, the ratio is 0 rather than a division by zero. For
        // example, 30 of 40 points gives 0.75, which "P0" shows as a whole percent.
        float happyRatio = animalPointTotalMax > 0 ? (float)animalPointTotal / (float)animalPointTotalMax : 0f;
        happyGauge.fillAmount = happyRatio;
        happyPercentText.text = happyRatio.ToString("P0");

        //set lock animal
        for (int i = (currentCage.animalParent.childCount); i < CageManager.AnimalNumMax[CageManager.instance.currentCageIndex]; i++)
        {
            // Placeholders run from the child count under the cage's animalParent up to
            // AnimalNumMax for this cage. For example, 2 children and a maximum of 5 give slots 2,
            // 3 and 4.
            GameObject animalThumnailGo = Instantiate(animalThumnailPrefab);
            animalThumnailGo.transform.SetParent(animalListTransform);
            animalThumnailGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            //check Codictional Lock
            if (!CheckCondition.Check(CheckType.accountLevel, CageManager.animalSlotLock[i, CageManager.instance.currentCageIndex].ToString()))
            {
                animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetLockSlot(OnClickedAnimalLockButton, i);
            }
            else if (i < currentCage.availableAnimalSlotNum)
            {
                animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetEmptySlot(OnClicked_EmptyAnimalThumnail);
            }
            else
            {
                // The price is read per slot from animalSlotPrice and cast to int for display.
                animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetBuySlot(ResourceType.gem, (int)CageManager.animalSlotPrice[i, CageManager.instance.currentCageIndex], OnClickedAnimalSlotBuyButton, i);
            }
        }

        // Teacher slots have no lock or buy state. Filled slots open animal info, and each
        // remaining slot up to teacherAnimalNumMax opens the animal book at its last page.
        TransformHelper.RemoveAllChild(teacherAnimalListTransform);
        foreach (AnimalStat teacherAnimalStat in currentCage.GetTeacherAnimalStats())
        {
            GameObject animalThumnailGo = Instantiate(animalThumnailPrefab);
            animalThumnailGo.transform.SetParent(teacherAnimalListTransform);
            animalThumnailGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetSlot(teacherAnimalStat);
            animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetThumnailSlotBtn(OnClickedAnimalThumnail, teacherAnimalStat);
        }

        //set lock teacher animal
        for (int i = (currentCage.GetTeacherAnimalNum()); i < CageManager.teacherAnimalNumMax[CageManager.instance.currentCageIndex]; i++)
        {
            GameObject animalThumnailGo = Instantiate(animalThumnailPrefab);
            animalThumnailGo.transform.SetParent(teacherAnimalListTransform);
            animalThumnailGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            //set Empty Slot
            animalThumnailGo.GetComponent<AnimalThumnailSlotUI>().SetEmptySlot(OnClicked_EmptyTeacherAnimalThumnail);
        }

        // Each child is detached before Destroy because Destroy takes effect only at the end of
        // the frame. Without SetParent(null), childCount would never drop, this loop would not
        // end, and later GetChild lookups would reach dying slots.
        while (envHarvestListTransform.childCount > 0)
        {
            var tr = envHarvestListTransform.GetChild(0);
            tr.SetParent(null);
            Destroy(tr.gameObject);
        }

        // By default GetComponentsInChildren skips inactive objects. One array serves both the
        // harvest pass and the landscape pass.
        EnvObject[] envObjectArray = currentCage.GetComponentsInChildren<EnvObject>();
        int EnvObjChildNum_harvest = 0;

        foreach (EnvObject envObject in envObjectArray)
        {
            if (envObject.data.objType == EnvObjType.harvest)
            {
                GameObject envObjectSlotGo = Instantiate(envObjectSlotPrefab);
                envObjectSlotGo.transform.SetParent(envHarvestListTransform);
                envObjectSlotGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetEnvObjSlot(envObject, OnMoveToInvenBtnClicked);

                // Counting harvest objects makes placeholders start right after them, so each
                // placeholder's child index equals its slot index.
                EnvObjChildNum_harvest++;
            }
        }

        //// set lock slot
        for (int i = EnvObjChildNum_harvest; i < CageManager.EnvObjectHarvestNumMax[CageManager.instance.currentCageIndex]; i++)
        {
            // For example, 1 harvest object and an EnvObjectHarvestNumMax of 4 give placeholders
            // for slots 1 to 3.
            GameObject envObjectSlotGo = Instantiate(envObjectSlotPrefab);
            envObjectSlotGo.transform.SetParent(envHarvestListTransform);
            envObjectSlotGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            //Check Condtional Lock
            if (!CheckCondition.Check(CheckType.accountLevel, CageManager.envHarvestSlotLock[i, CageManager.instance.currentCageIndex].ToString()))
            {
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetLockSlot(OnClickedEnvHavestLockButton, i);
            }
            else if (i < currentCage.availableHarvestSlotNum)
            {
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetEmptySlot(EnvObjType.harvest, OpenEnvBookUI);
            }
            else
            {
                // Harvest slots are sold for gems; the landscape slots below are sold for gold.
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetBuySlot(ResourceType.gem, (int)CageManager.envHarvestSlotPrice[i, CageManager.instance.currentCageIndex], OnClickedEnvHavestSlotBuyButton, i);
            }
        }

        // Cleared the same way as the harvest list, by detaching each child before destroying it.
        while (envLandScapeListTransform.childCount > 0)
        {
            var tr = envLandScapeListTransform.GetChild(0);
            tr.SetParent(null);
            Destroy(tr.gameObject);
        }

        int EnvObjChildNum_landscape = 0;

        foreach (EnvObject envObject in envObjectArray)
        {
            if (envObject.data.objType == EnvObjType.landscape)
            {
                GameObject envObjectSlotGo = Instantiate(envObjectSlotPrefab);
                envObjectSlotGo.transform.SetParent(envLandScapeListTransform);
                envObjectSlotGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetEnvObjSlot(envObject, OnMoveToInvenBtnClicked);

                EnvObjChildNum_landscape++;
            }
        }

        //// set lock slot
        for (int i = EnvObjChildNum_landscape; i < CageManager.EnvObjectLandScapeNumMax[CageManager.instance.currentCageIndex]; i++)
        {
            GameObject envObjectSlotGo = Instantiate(envObjectSlotPrefab);
            envObjectSlotGo.transform.SetParent(envLandScapeListTransform);
            envObjectSlotGo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            //Check Condtional Lock
            if (!CheckCondition.Check(CheckType.accountLevel, CageManager.envLandScapeSlotLock[i, CageManager.instance.currentCageIndex].ToString()))
            {
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetLockSlot(OnClickedEnvLandScapeLockButton, i);
            }
            else if (i < currentCage.availableLandScapeSlotNum)
            {
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetEmptySlot(EnvObjType.landscape, OpenEnvBookUI);
            }
            else
            {
                envObjectSlotGo.GetComponent<EnvObjectSlot>().SetBuySlot(ResourceType.gold, (int)CageManager.envLandScapeSlotPrice[i, CageManager.instance.currentCageIndex], OnClickedEnvLandScpaeSlotBuyButton, i);
            }
        }

        // The total is read from currentCage only after this CageManager call, so the order
        // matters.
        CageManager.instance.UpdateEnvPoint();
        totalEnvPoint.text = currentCage.envPoint.ToString();

    }

    public void OnMoveToInvenBtnClicked(EnvObject envObject)
    {
        // The object is kept in a field because the yes/no callback takes no arguments;
        // MoveToInven reads it.
        envObjectToInven = envObject;
        msgPopupUIController.instance.openYesNoPopup(TextHelper.GetText("MoveToInven_Message"), MoveToInven);
    }

    void MoveToInven()
    {
        // Closes the popup without rebuilding it, so the next open shows the updated lists.
        CageManager.instance.KeepInven_EnvObject(envObjectToInven);

        Close();
    }

    void cancleSell()
    {
        // Closes the message panel and this popup together.
        msgPopupUIController.instance.ClosePanel();

        Close();
    }

    void OpenEnvBookUI()
    {
        Close();
        // Opens the general env object book, unlike buyEnvObject, which passes the current cage.
        EnvObjectBookUIController.instance.open();
    }
}
