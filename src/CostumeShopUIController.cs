/*
 * Runs the costume shop screen. Opening is gated on a finished tutorial quest and a one-day timer.
 * Once open, it builds the tab bar and fills either a costume-book panel or a buy panel, depending
 * on the selected tab. The buy panel's custom-made item starts a two-step flow: an inventory popup
 * where as many parts as the price are toggled, then a set-picker popup whose confirmed choice
 * spends those parts and grants a randomly coloured costume. An NPC portrait shows a talking pose
 * with a dialog line and returns to idle after a short countdown, while Update polls about once
 * per second to refresh ticket state, notice badges and the opening countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CostumeShopUIController : MonoBehaviour
{
    /// <summary>
    /// Set by the first object to run Awake; see Awake for what happens to duplicates.
    /// </summary>
    public static CostumeShopUIController instance;

    public GameObject costumeShopUI, npcDialogUI;

    public GameObject costumeBookPannel;

    [Header("CostumeBookPannel")]
    public ScrollRect listScrollRect;
    public Scrollbar listScrollBar;
    public Transform costumeSetListParentTransform;
    public GameObject costumeSetSlotPrefab;

    public GameObject costumeBuyPannel;

    [Header("CostumeBuyPannel")]
    public Transform costumeBuyListParentTransform;
    public GameObject freeCostumeItemPrefab;
    public GameObject costumeShopItemPrefab;
    public GameObject customMadeCostumeItemPrefab;

    [Header("MainMenuIcon")]
    public GameObject mainNoticeAlam;


    [Header("TabMenu")]
    public Transform tabMenuTransform;

    public GameObject tabMenuPrefab;
    public TabUI itemTypeTabUI;
    public ScriptableObjectSpriteList costuemTabTypeSpriteDic;
    public GameObject tabNoticeAlamPrefab;
    private GameObject tabNoticeAlam_freeCostume;

    private CostumeShopTabType selectedTabType;
    private TicketUI freeCostumeTicketUI;

    public Text openRemainTime;
    [Header("NPCdialogUI")]
    public Transform NPC_root;
    public Button NPCtouchArea;
    public Text dialogText;
    public GameObject NPC_talk, NPC_idle, NPC_shocked;

    private float talkingTime;
    private enum NPC_Type
    {
        idle,
        talk,
        shocked,
    }

    [Header("CustomCostume_InvenPopup")] 
    public GameObject customCostume_InvenPopup;

    public Transform customCostume_InvenPopup_list;
    public GameObject customCostume_InvenPopup_itemSlot_Prefab;
    public Text currentSelectedCostumeNum;
    public GrayDisableButton SelectFinishBtn;
    /// <summary>
    /// Number of costume parts a custom-made costume costs. It caps how many inventory toggles can
    /// be on at once and is the threshold that enables SelectFinishBtn.
    /// </summary>
    public static int customCostumePrice = 10;
    private MultyTabUI multyTabUI;
    /// <summary>
    /// Names of the currently toggled parts, one entry per toggled slot, so the same part name can
    /// appear several times; cleared each time the inventory popup opens.
    /// </summary>
    private List<string> selectedCostumeList;

    [Header("customCostume_SelectPopup")] 
    public GameObject customCostume_SelectPopup;
    public Transform customCostume_SelectPopup_list;
    public GameObject costumeItemSlot_SeleltPopupPrefab;
    private string customCostumeName;
    private string selectedItemName;
    private IEnumerator resetScrollCoroutine;

    void Awake()
    {
        // The first instance claims the singleton; any later one destroys its whole game object,
        // so only one controller drives the shop UI.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
                Destroy(gameObject);
        }

        selectedCostumeList = new List<string>();

        // The finish button moves from the inventory popup to the set-picker popup;
        // CheckSelectFinishBtn makes it interactable only once enough parts are selected.
        SelectFinishBtn.onClick.AddListener(OpenCustomCostume_SelectPopup);
    }

    /// <summary>
    /// True until the first greeting, so the intro line is shown once and random greetings follow;
    /// no code in this class sets it back to true.
    /// </summary>
    bool isFirstOpenToday = true;

    public void open()
    {
        // Nothing happens until the costume-open quest is finished. After that, the shop opens
        // only once GetCostumeShopOpenRemainTime has gone negative; otherwise a lock message is
        // shown.
        if (TutorialManager.instance.finished_costumeOpenQuest == true)
        {
            if (GetCostumeShopOpenRemainTime() < 0)
            {
                costumeShopUI.SetActive(true);
                npcDialogUI.SetActive(true);
                RenderTab();
                UpdateUI();
                // Listeners are cleared first so repeated opens do not stack several greeting
                // handlers on the touch area.
                NPCtouchArea.onClick.RemoveAllListeners();
                NPCtouchArea.onClick.AddListener(NPC_greeting);
                TutorialManager.instance.UpdateTutorialLocks();
            }
            else
            {
                LockConditionUIController.instance.OpenLockMode(TextHelper.GetText("costumeShopWillOpenLaterMsg"));
            }
        }
        else
        {
        }


    }

    public void OpenCustomCostume_InvenPopup()
    {
        costumeShopUI.SetActive(false);
        npcDialogUI.SetActive(false);

        customCostume_InvenPopup.SetActive(true);
        TransformHelper.RemoveAllChild(customCostume_InvenPopup_list);
        IEnumerable<KeyValuePair<ScString, ScInt>> listToShow =
            ResourceManager.instance.CostumePart_Inventory.Where(item => (int) item.Value > 0);

        // One slot is created per owned unit, each carrying a count of 1, so a part held three
        // times shows as three separately toggleable slots sharing the part name.
        foreach (var item in listToShow)
        {
            for (var i = 0; i < item.Value; ++i)
            {
                GameObject itemObj = Instantiate(customCostume_InvenPopup_itemSlot_Prefab);
                itemObj.transform.SetParent(customCostume_InvenPopup_list);
                itemObj.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 1f);
                InventoryItemSlotUI slotUi = itemObj.GetComponent<InventoryItemSlotUI>();

                slotUi.SetCostumePartsData(item.Key, 1);
                itemObj.name = item.Key;
                // The lambda reads the multyTabUI field when the toggle changes, not when it is
                // created, so the assignment below the loop is in place before any click reaches
                // it.
                itemObj.GetComponent<Toggle>().onValueChanged.AddListener(isOn => multyTabUI.OnValueChangedString(itemObj.name, isOn));
            }
        }

        multyTabUI = customCostume_InvenPopup_list.GetComponent<MultyTabUI>();
        multyTabUI.Initialize(OnToggleValueChanged);
        // Caps simultaneous toggles at the part price, e.g. 10 with the default value.
        multyTabUI.SetMaxToggleNum(customCostumePrice);
        // Any selection from an earlier visit is dropped, because the slots it referred to were
        // just destroyed and recreated.
        selectedCostumeList.Clear();
        CheckSelectFinishBtn();
    }


    public void OpenCustomCostume_SelectPopup()
    {
        customCostume_InvenPopup.SetActive(false);
        customCostume_SelectPopup.SetActive(true);
        TransformHelper.RemoveAllChild(customCostume_SelectPopup_list);

        // Offers every entry of the costume set table; picking one calls ConfirmMakeCostumePopup
        // with that set's key.
        foreach (var item in GameDataManager.Instance.gameData.costumeSetTable)
        {
            GameObject itemObj = Instantiate(costumeItemSlot_SeleltPopupPrefab);
            itemObj.transform.SetParent(customCostume_SelectPopup_list);
            itemObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            CostumeSetSlotUI slotUi = itemObj.GetComponent<CostumeSetSlotUI>();

            slotUi.SetAllCostumePart(item.Key, ConfirmMakeCostumePopup);
            itemObj.name = item.Key;
        }
    }

    public void ConfirmMakeCostumePopup(string costumeName)
    {
        // Kept in a field because the yes/no popup calls MakeCostume without arguments.
        customCostumeName = costumeName;
        msgPopupUIController.instance.openYesNoPopup(
            TextHelper.GetText("ConfirmMakeCustomCostume", TextHelper.GetText(costumeName)), MakeCostume);
    }

    private void MakeCostume()
    {
        // Removes one unit per list entry, so a part selected in two slots is removed twice.
        foreach (var item in selectedCostumeList)
        {
            ResourceManager.instance.Minus_CostumePart(item, 1);
        }
        RewardBox customCostume = new RewardBox();
        // Random.Range with int bounds excludes the upper bound, so with 4 colour codes the name
        // ends in #0 to #3; the set name is used as the key into the part table to get that count.
        string costumeName = customCostumeName + '#' + UnityEngine.Random.Range(0,
            GameDataManager.Instance.gameData.costumePartTable[customCostumeName].colorCode
                .Length);
        customCostume.costumeParts.Add(costumeName, 1);
        // Handed to the reward-box renderer as a single-item reward box; this method itself adds
        // nothing to the inventory.
        RewardBoxRenderUIController.instance.StartRenderReward(customCostume, null);
        
        customCostume_SelectPopup.SetActive(false);
    }

    public void OnToggleValueChanged(string name, bool value)
    {

        // Called through MultyTabUI for each toggle change. Remove drops only the first matching
        // name, which is enough because entries are bare names, so slots of the same part are
        // interchangeable.
        if (value == true)
        {
            selectedCostumeList.Add(name);
        }
        else
        {
            selectedCostumeList.Remove(name);
        }

        CheckSelectFinishBtn();


        Debug.Log(selectedCostumeList);
    }

    private void CheckSelectFinishBtn()
    {
        currentSelectedCostumeNum.text = $"{selectedCostumeList.Count} / {customCostumePrice.ToString()}";
        // The label reads e.g. "7 / 10", and the button becomes interactable at the price or
        // above.
        if (selectedCostumeList.Count >= customCostumePrice)
        {
            SelectFinishBtn.interactable = true;
        }
        else
        {
            SelectFinishBtn.interactable = false;
        }
    }

    public void UpdateUI()
    {
        RenderPannel();
        NPC_greeting();
    }

    private void NPC_greeting()
    {
        if (isFirstOpenToday)
        {
            NPC_ment(NPC_Type.talk, TextHelper.GetText("costumeNPC_Intro"));
            isFirstOpenToday = false;
        }
        else
        {
            NPC_ment(NPC_Type.talk, TextHelper.GetRandomText("costumeNPC_greeting"));
        }
    }

    /// <summary>
    /// Swaps the NPC portrait: existing children of NPC_root are removed, then the talk or shocked
    /// prefab is placed at the root with unit scale and zero offset. NPC_Type.idle only clears the
    /// root until ReturnToIdle runs.
    /// </summary>
    private void NPC_ment(NPC_Type type, string text)
    {
        dialogText.text = text;

        GameObject currentNPC_obj = null;
        TransformHelper.RemoveAllChild(NPC_root);
        if (type == NPC_Type.talk)
        {
            currentNPC_obj = Instantiate(NPC_talk);
            currentNPC_obj.transform.SetParent(NPC_root);
            currentNPC_obj.transform.localScale = Vector3.one;
            currentNPC_obj.transform.localPosition = Vector3.zero;
        }
        else if (type == NPC_Type.shocked)
        {
            currentNPC_obj = Instantiate(NPC_shocked);
            currentNPC_obj.transform.SetParent(NPC_root);
            currentNPC_obj.transform.localScale = Vector3.one;
            currentNPC_obj.transform.localPosition = Vector3.zero;
        }

        // Restarting the three-second countdown and stopping earlier coroutines keeps an older
        // countdown from switching to idle in the middle of the new line; StopAllCoroutines stops
        // every coroutine on this component.
        talkingTime = 3;
        StopAllCoroutines();
        StartCoroutine("ReturnToIdle");
    }

    IEnumerator ReturnToIdle()
    {
        // talkingTime counts whole seconds: starting from 3, the loop waits three one-second steps
        // before the idle pose replaces the talking one.
        while (talkingTime > 0)
        {
            talkingTime--;
            yield return new WaitForSeconds(1);
        }

        TransformHelper.RemoveAllChild(NPC_root);
        var GO = Instantiate(NPC_idle);
        GO.transform.SetParent(NPC_root);
        GO.transform.localScale = Vector3.one;
        GO.transform.localPosition = Vector3.zero;
    }

    public void Close()
    {
        costumeShopUI.SetActive(false);
        npcDialogUI.SetActive(false);
    }

    public void RenderTab()
    {
        TransformHelper.RemoveAllChild(tabMenuTransform);
        // Tabs are created in enum order, and Enum.GetName turns each index back into the name
        // used as both sprite key and text key. This relies on the enum values running from 0 to
        // the count minus 1.
        for (int i = 0; i < Enum.GetNames(typeof(CostumeShopTabType)).Length; i++)
        {
            GameObject tabObj = Instantiate(tabMenuPrefab);
            tabObj.transform.SetParent(tabMenuTransform);
            tabObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            tabObj.transform.Find("thumbnail").GetComponent<Image>().sprite =
                costuemTabTypeSpriteDic.get(Enum.GetName(typeof(CostumeShopTabType), i));
            tabObj.GetComponentInChildren<Text>().text =
                TextHelper.GetText(Enum.GetName(typeof(CostumeShopTabType), i));
            // Only the costumebuy tab gets a notice badge, kept in a field so UpdateMainAlam can
            // show or hide it.
            if (i == (int) CostumeShopTabType.costumebuy)
            {
                tabNoticeAlam_freeCostume = Instantiate(tabNoticeAlamPrefab);
                tabNoticeAlam_freeCostume.transform.SetParent(tabObj.transform);
                tabNoticeAlam_freeCostume.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            }
        }

        var toggles = tabMenuTransform.GetComponentsInChildren<Toggle>();
        var toggleGroup = tabMenuTransform.GetComponent<ToggleGroup>();
        foreach (var e in toggles)
        {
            e.group = toggleGroup;
            e.onValueChanged.RemoveAllListeners();
            e.onValueChanged.AddListener((value) => { TabSelected(value); });
        }

        // All toggles are turned off first so that switching the first one on is a real change,
        // which fires TabSelected and renders the first tab's panel.
        toggleGroup.SetAllTogglesOff();
        toggles[0].isOn = true;

        UpdateMainAlam();
    }

    public void TabSelected(bool value)
    {
        // The toggle group also reports the tab being switched off, with false; only the newly
        // selected tab triggers a render.
        if (value == true)
        {
            selectedTabType = (CostumeShopTabType) itemTypeTabUI.getSelectedSlot();
            RenderPannel();
        }
    }

    public void RenderPannel()
    {
        // Costume book: sets with totalCount above zero are listed first, then sets with zero, so
        // collected sets sit at the top. A negative count matches neither pass.
        if (selectedTabType == CostumeShopTabType.costumeBook)
        {
            costumeBookPannel.SetActive(true);
            costumeBuyPannel.SetActive(false);

            TransformHelper.RemoveAllChild(costumeSetListParentTransform);
            int i = 0;
            Dictionary<string, CostumeSetUIData> newDictionary = CostumeHelper.Get_OnCollectingCostumeSetDic();
            foreach (var data in newDictionary)
            {
                if (data.Value.totalCount > 0)
                {
                    GameObject GO = Instantiate(costumeSetSlotPrefab);
                    GO.transform.SetParent(costumeSetListParentTransform);
                    GO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    CostumeSetSlotUI slotUi = GO.GetComponent<CostumeSetSlotUI>();
                    slotUi.SetCostume(data.Key, data.Value);
                    GO.name = data.Key;
                    i++;
                }
            }

            foreach (var data in newDictionary)
            {
                if (data.Value.totalCount == 0)
                {
                    GameObject GO = Instantiate(costumeSetSlotPrefab);
                    GO.transform.SetParent(costumeSetListParentTransform);
                    GO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    CostumeSetSlotUI slotUi = GO.GetComponent<CostumeSetSlotUI>();
                    slotUi.SetCostume(data.Key, data.Value);
                    GO.name = data.Key;
                    i++;
                }
            }
        }
        else
        {
            // Buy panel order is fixed: the free ad-ticket item first, then one purchase slot per
            // costumeShopItemData entry, then the custom-made costume item.
            costumeBookPannel.SetActive(false);
            costumeBuyPannel.SetActive(true);
            TransformHelper.RemoveAllChild(costumeBuyListParentTransform);
            GameObject GO = Instantiate(freeCostumeItemPrefab);
            GO.transform.SetParent(costumeBuyListParentTransform);
            GO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            freeCostumeTicketUI = GO.GetComponent<TicketUI>();
            freeCostumeTicketUI.Set_AdsTicket(RewardedAdType.freeCostume.ToString(),
                ShopManager.instance.GiveFreeCostume);

            foreach (var item in GameDataManager.Instance.gameData.costumeShopItemData)
            {
                GO = Instantiate(costumeShopItemPrefab);
                GO.transform.SetParent(costumeBuyListParentTransform);
                GO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                GO.GetComponent<purchaseSlotUI>().Set(item.Value, ShopTabType.specialOffer);
            }

            GO = Instantiate(customMadeCostumeItemPrefab);
            GO.transform.SetParent(costumeBuyListParentTransform);
            GO.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // The custom-made item starts the inventory popup flow; the listener is added on each
            // render because the item is newly instantiated each time.
            GO.GetComponent<Button>().onClick.AddListener(OpenCustomCostume_InvenPopup);
        }
    }

    IEnumerator ResetScrollBar()
    {
        // Waiting for end of frame lets layout settle before the position is set; a y of 1 places
        // a vertical list at its top.
        yield return new WaitForEndOfFrame();
        listScrollRect.normalizedPosition = Vector2.one;
    }

    public void ItemSelected(string selectedObjName)
    {
        selectedItemName = selectedObjName;
    }

    int CheckMaxBuyableAmoun_Meal(MealData data)
    {
        // Whole units affordable, e.g. 250 gold at price 100 gives 2.
        int maxBuyAbleAmount = Mathf.FloorToInt(ResourceManager.instance.gold / data.price);
        return maxBuyAbleAmount;
    }

    private int CheckMaxBuyableAmoun_Snack(SnackData data)
    {
        int maxBuyAbleAmount;
        // Snacks priced in gold use the gold balance. Any other resource name is looked up in
        // FoodInventory, and that stock is divided by the price instead.
        if (data.resource == "gold")
        {
            maxBuyAbleAmount = Mathf.FloorToInt(ResourceManager.instance.gold / data.price);
        }
        else
        {
            maxBuyAbleAmount =
                Mathf.FloorToInt(ResourceManager.instance.FoodInventory[data.resource] / data.price);
        }

        return maxBuyAbleAmount;
    }


    public void AfterBuyItem()
    {
        // open re-renders the tabs, which selects the first tab and greets; the buy tab is then
        // forced and the greeting replaced by the purchase line.
        open();
        selectedTabType = CostumeShopTabType.costumebuy;
        RenderPannel();
        NPC_ment(NPC_Type.talk, TextHelper.GetText("costumeNPC_buyCostume"));
    }

    public void OnClickUpgrade_No()
    {
    }

    private void On_NoBtn()
    {
    }

    float updateTime = 2;

    private void Update()
    {
        // Throttles the refresh to roughly once per second; updateTime starts at 2, so the first
        // frame refreshes immediately.
        if (updateTime > 1)
        {
            updateTime = 0;
            UpdateTicketUIs();
            UpdateMainAlam();
            UpdateOpenRemainTime();
        }
        else
        {
            updateTime += Time.deltaTime;
        }
    }

    public void UpdateMainAlam()
    {
        // Badges show only while the shop menu is unlocked and the free-costume ad ticket is
        // usable. The tab badge is null-checked because it exists only after RenderTab.
        if (TutorialManager.instance.MenuOpenDataDictionary["costumeShopMenu"].isLocked == false)
        {
            if (TicketManager.instance.adsTicketData[RewardedAdType.freeCostume.ToString()].CheckEnableTicket())
            {
                if (tabNoticeAlam_freeCostume != null)
                    tabNoticeAlam_freeCostume.SetActive(true);
                mainNoticeAlam.SetActive(true);
            }
            else
            {
                if (tabNoticeAlam_freeCostume != null)
                    tabNoticeAlam_freeCostume.SetActive(false);
                mainNoticeAlam.SetActive(false);
            }
        }
        else
        {
            if (tabNoticeAlam_freeCostume != null)
                tabNoticeAlam_freeCostume.SetActive(false);
            mainNoticeAlam.SetActive(false);
        }
    }
    public void UpdateOpenRemainTime()
    {
        // Until the quest is finished, the countdown label is left untouched.
        if (TutorialManager.instance.finished_costumeOpenQuest == true)
        {
            float openRemainTimeNum = GetCostumeShopOpenRemainTime();
            if (openRemainTimeNum < 0)
            {
                openRemainTime.text = string.Empty;
                // 의상집 메뉴를 엶
                if (TutorialManager.instance.MenuOpenDataDictionary["costumeShopMenu"].isLocked == true)
                {
                    TutorialManager.instance.MenuOpenDataDictionary["costumeShopMenu"].isLocked = false;
                    TutorialManager.instance.UpdateTutorialLocks();
                }

                // 의상집 하부 메뉴를 캐시상점에서 엶
                if (TutorialManager.instance.MenuOpenDataDictionary.ContainsKey("submenu_costume") == true)
                {
                    if (TutorialManager.instance.MenuOpenDataDictionary["submenu_costume"].isLocked == true)
                    {
                        TutorialManager.instance.MenuOpenDataDictionary["submenu_costume"].isLocked = false;
                        TutorialManager.instance.UpdateTutorialLocks();
                    }
                }
                else
                {
                    TutorialManager.instance.MenuOpenDataDictionary.Add("submenu_costume", new MenuOpenData());
                    TutorialManager.instance.MenuOpenDataDictionary["submenu_costume"].isLocked = false;
                    TutorialManager.instance.UpdateTutorialLocks();
                    // 의상집 메뉴 추가
                }
            }
            else
            {
                // Positive remaining seconds are formatted by TimeHelper as a countdown.
                openRemainTime.text = TimeHelper.SecondToColonHH_MM_SS(openRemainTimeNum);
            }
        }
        else
        {
        }
    }

    public void UpdateTicketUIs()
    {
        // 현재 탭에 따라
        if (costumeBuyPannel.activeInHierarchy && freeCostumeTicketUI != null)
        {
            // Refreshed only while the buy panel is visible and its ticket item exists, since
            // RenderPannel creates the ticket UI.
            freeCostumeTicketUI.UpdateUI();
        }
    }

    public float GetCostumeShopOpenRemainTime()
    {
        float openRemainTimeNum = -1f;
        // A default DateTime means no quest start was recorded; -1 is returned, which open and
        // UpdateOpenRemainTime treat as already open.
        if (TutorialManager.instance.costumeOpenQuestStartTime == new DateTime())
        {
            openRemainTimeNum = -1;
        }
        else
        {
            // Seconds until one day after the quest start; e.g. a start 20 hours ago leaves 14400.
            // The value turns negative once the day has passed.
            openRemainTimeNum = (float) TutorialManager.instance.costumeOpenQuestStartTime.AddDays(1)
                .Subtract(DateTime.Now)
                .TotalSeconds;
        }

        return openRemainTimeNum;
    }
}
