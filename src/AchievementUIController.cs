/*
 * Drives the achievement window, which has two tabs: a paged trophy board for Normal animals and a
 * list of achievement slots. Open resets the page, builds the tab toggles and renders the panel
 * that selectedTabType names. Choosing a tab later re-renders through TabSelected and
 * RenderPannel. Trophy pages show MAX_VIEW_NUM animals at a time, and the left and right buttons
 * are hidden at the ends. Achievement slots come from AchievementManager results, while UpdateAlam
 * keeps the main and tab notice markers in step with whether any reward is waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExcelToObject;
using System.Linq;
using System;

public class AchievementUIController : MonoBehaviour
{
    [Header("TabMenu")]
    public Transform tabMenuTransform;
    public GameObject tabMenuPrefab;
    public TabUI tabTypeTabUI;

    public ScriptableObjectSpriteList achievementTabSpriteList;

    public GameObject tabNoticeAlamPrefab;
    /// <summary>
    /// Recreated by every RenderTab and null until the first one, which is why UpdateAlam checks it
    /// for null (Start calls UpdateAlam before any Open).
    /// </summary>
    GameObject tabNoticeAlam_achievement;

    /// <summary>
    /// Holds default(AchievementTabType) until TabSelected sets it; RenderPannel draws nothing for
    /// a value other than the two tabs.
    /// </summary>
    AchievementTabType selectedTabType;

    [Header("AchievementPannel")]
    public GameObject AchievementUIPannel;

    public static AchievementUIController instance;
    public GameObject achievementUI;
    public GameObject achievementSlotPrefab;
    public Transform achievementSlotParent;
    public GameObject noticeAlam;

    //QuestGoalType에 따라서는 하나의 슬롯만 표시하기 위함이다.
    Dictionary<QuestGoalType, bool> achievementSlotDisplayed;

    [Header("TrophyPannel")]
    public GameObject TrophyUIPannel;
    static int MAX_VIEW_NUM = 15; //한 페이지에 보여지는 최대 개수입니다.
    int currentPage; //자신이 보고있는 페이지
    public Transform animalNamePlateListTrans;
    public Transform trophyListTrans;
    public GameObject animalNamePlatePrefab;
    public GameObject trophyPrefab;

    int firstPage = 0;
    int lastPage;

    public GameObject leftBtn;
    public GameObject rightBtn;

    private void Awake()
    {
        // Singleton.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy(this) removes only this component, and the rest of Awake still runs.
            Destroy(this);
        }

        achievementSlotDisplayed = new Dictionary<QuestGoalType, bool>();
        // Casting each index assumes QuestGoalType values run from 0 to count-1 with no gaps;
        // RenderAchievementSlot indexes this dictionary by goal type and would throw on a key
        // never added.
        for (int i = 0; i < Enum.GetNames(typeof(QuestGoalType)).Length; i++)
        {
            achievementSlotDisplayed.Add((QuestGoalType)i, false);
        }
    }
    private void Start()
    {
        UpdateAlam();
    }
    public void Open()
    {
        currentPage = 0;
        // Only Normal animals are paged, 15 a page: 30 of them give (30 - 1) / 15 = 1, so pages 0 to 1.
        int normalNum = GameDataManager.Instance.gameData.animalBaseStatTable.Values.Count(a => a.animalInviteType == AnimalInviteType.Normal);
        lastPage = Mathf.FloorToInt(Mathf.Max(0, normalNum - 1) / MAX_VIEW_NUM);

        achievementUI.SetActive(true);

        RenderTab();

        RenderPannel();

        // Runs after RenderTab so the freshly created tab marker exists and gets the right state.
        UpdateAlam();
    }

    public void RenderPannel()
    {
        if (selectedTabType == AchievementTabType.trophyTab)
        {
            RenderTrophyUI();
        }
        else if (selectedTabType == AchievementTabType.achievementTab) 
        {
            RenderAchievementUI();
        }
    }

    public void RenderTab()
    {
        // Destroy is deferred to the end of the frame, so each child is detached first; otherwise
        // childCount never drops, and the old toggles would still be found by
        // GetComponentsInChildren below.
        while (tabMenuTransform.childCount > 0)
        {
            Transform child = tabMenuTransform.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }

        for (int i = 0; i < Enum.GetNames(typeof(AchievementTabType)).Length; i++)
        {
            GameObject tabSlot = Instantiate(tabMenuPrefab);
            tabSlot.transform.SetParent(tabMenuTransform);
            // SetParent keeps world scale by default, so local scale is reset to keep the prefab's
            // size under a scaled canvas.
            tabSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            // thumbnail
            tabSlot.transform.Find("thumbnail").GetComponent<Image>().sprite = achievementTabSpriteList.get(((AchievementTabType)i).ToString());

            // text
            tabSlot.GetComponentInChildren<Text>().text = TextHelper.GetText(((AchievementTabType)i).ToString());

            //AchievementTab 일 때는, TropyTab 에서는 발생하지 않는 더이상 Alam을 Enable해줄 스크립트가 필요하다
            if(i == (int)AchievementTabType.achievementTab)
            {
                // Only the achievement tab gets a notice marker, and its reference is kept so
                // UpdateAlam can switch it later.
                tabNoticeAlam_achievement = Instantiate(tabNoticeAlamPrefab);
                tabNoticeAlam_achievement.transform.SetParent(tabSlot.transform);
                tabNoticeAlam_achievement.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }

        // AddListener
        Toggle[] tabMenuToggles = tabMenuTransform.GetComponentsInChildren<Toggle>();
        ToggleGroup tabMenuToggleGroup = tabMenuTransform.GetComponent<ToggleGroup>();

        foreach (Toggle toggle in tabMenuToggles)
        {
            toggle.group = tabMenuToggleGroup;
            // Every tab shares one handler, and which tab was chosen is read back from
            // tabTypeTabUI, not from the toggle.
            toggle.onValueChanged.AddListener((value) =>
            {
                TabSelected(value);
            });
        }
        // Clearing the group first makes the isOn assignment below a real change, so the first
        // tab's listener fires and calls TabSelected.
        tabMenuToggleGroup.SetAllTogglesOff();
        tabMenuToggles[0].isOn = true;
    }

    public void TabSelected(bool value)
    {
        if (value)
        {
            // The slot index is cast straight to the enum, so tab slots must follow the order of
            // AchievementTabType values, as RenderTab creates them.
            selectedTabType = (AchievementTabType)tabTypeTabUI.getSelectedSlot();
            RenderPannel();
        }
    }

    public void RenderTrophyUI()
    {
        AchievementUIPannel.SetActive(false);
        TrophyUIPannel.SetActive(true);

        // Refreshed before reading, since each visible animal's count is looked up with the
        // indexer, which throws if the key is absent.
        GraduationDataManager.instance.UpdateGraduatedAnimalDic();

        TransformHelper.RemoveAllChild(animalNamePlateListTrans);
        TransformHelper.RemoveAllChild(trophyListTrans);

        // Page window over Normal animals only: page 1 gives beginNum 15 and endNum 30, so the
        // 16th through 30th Normal entries are drawn.
        int beginNum = (MAX_VIEW_NUM * currentPage);
        int endNum = beginNum + MAX_VIEW_NUM;

        int index = 0;
        foreach (var item in GameDataManager.Instance.gameData.animalBaseStatTable)
        {
            if (item.Value.animalInviteType == AnimalInviteType.Normal)
            {
                if (index >= beginNum && index < endNum)
                {
                    int graduateNum = GraduationDataManager.instance.graduatedAnimalDic[item.Key];

                    GameObject namePlateSlot = Instantiate(animalNamePlatePrefab);
                    namePlateSlot.transform.SetParent(animalNamePlateListTrans);
                    namePlateSlot.GetComponent<RectTransform>().localScale = Vector3.one;
                    namePlateSlot.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
                    namePlateSlot.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    namePlateSlot.GetComponent<GraduationTrophyNameTag>().Set(item.Key, graduateNum);


                    GameObject trophySlot = Instantiate(trophyPrefab);
                    trophySlot.transform.SetParent(trophyListTrans);
                    trophySlot.GetComponent<RectTransform>().localScale = Vector3.one;
                    trophySlot.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
                    trophySlot.GetComponent<RectTransform>().localPosition = Vector3.zero;
                    trophySlot.GetComponent<TrophySlot>().Set(item.Key, graduateNum, true);
                }
                // Counted only for Normal animals, so other invite types never take a place on a
                // page.
                index++;
            }
        }

        UpdateBtn();
    }

    /// <summary>
    /// With lastPage 1, page 0 hides left and shows right, and page 1 shows left and hides right;
    /// with lastPage 0 both stay hidden.
    /// </summary>
    void UpdateBtn()
    {
        if (currentPage <= firstPage)
        {
            leftBtn.SetActive(false);
        }
        else
        {
            leftBtn.SetActive(true);
        }

        if (currentPage >= lastPage)
        {
            rightBtn.SetActive(false);
        }
        else
        {
            rightBtn.SetActive(true);
        }
    }

    public void OnClicked_down()
    {
        // No bounds check here; paging relies on UpdateBtn hiding the button at the last and first
        // pages.
        currentPage++;
        RenderTrophyUI();
        UpdateBtn();
    }

    public void OnClicked_up()
    {
        currentPage--;
        RenderTrophyUI();
        UpdateBtn();
    }

    public void RenderAchievementUI()
    {
        AchievementUIPannel.SetActive(true);
        TrophyUIPannel.SetActive(false);

        // Flags are cleared on every render so the one-slot-per-goal limit starts afresh.
        for (int i = 0; i < Enum.GetNames(typeof(QuestGoalType)).Length; i++)
        {
            achievementSlotDisplayed[(QuestGoalType)i] = false;
        }

        TransformHelper.RemoveAllChild(achievementSlotParent);

        // The call order sets slot order in the list: claimable rewards first, then ongoing, then
        // claimed.
        RenderAchievementSlot(AchievementState.complete_readyReward);
        RenderAchievementSlot(AchievementState.onGoing);
        RenderAchievementSlot(AchievementState.complete_gotReward);
    }

    void RenderAchievementSlot(AchievementState achievementState)
    {
        // achievementState인 모든 achievementResult 들의 sequence key 값을 Enumerate 해낸다
        var result = AchievementManager.instance.achievementResultDictionary.Where(achievementResult => achievementResult.Value == achievementState);

        foreach (var keyValue in result)
        {
            if (GameDataManager.Instance.gameData.AchievementTable.ContainsKey(keyValue.Key))
            {
                AchievementData data = GameDataManager.Instance.gameData.AchievementTable[keyValue.Key];

                // Only claimable results are limited to one slot per goal type: two ready
                // achievements sharing a goal type show just the first one enumerated, while
                // ongoing and claimed ones each get a slot.
                if (achievementState == AchievementState.complete_readyReward)
                {
                    //해당 목표에 대한 결과가 보여진적 없다면, 표시하도록 한다
                    if (!achievementSlotDisplayed[data.goalType])
                    {
                        achievementSlotDisplayed[data.goalType] = true;

                        GameObject achievementSlot = Instantiate(achievementSlotPrefab, achievementSlotParent);
                        achievementSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        achievementSlot.GetComponent<achievementSlotUI>().Set(data, achievementState);
                    }
                }
                else
                {
                    GameObject achievementSlot = Instantiate(achievementSlotPrefab, achievementSlotParent);
                    achievementSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    achievementSlot.GetComponent<achievementSlotUI>().Set(data, achievementState);
                }
            }
            else
            {
                // Results whose key has no row in AchievementTable are skipped with a warning
                // instead of throwing.
                Debug.LogWarning((string)keyValue.Key + " 가 GameDataManager.Instance.gameData.AchievementTable에 없습니다. 기존 업적은 achievementResultDictionary에는 있고 더이상 표시하지는 않습니다. ");
            }
        }
    }

    public void close()
    {
        // Only hides the root; the next Open resets the page and rebuilds the tabs.
        achievementUI.SetActive(false);
    }

    public void UpdateAlam()
    {
        // The indexer throws if TutorialManager has no "achievement" entry; while that menu is
        // locked both markers stay hidden.
        if (!TutorialManager.instance.MenuOpenDataDictionary["achievement"].isLocked)
        {
            bool active = false;
            foreach (var item in AchievementManager.instance.achievementResultDictionary)
            {
                if (item.Value == AchievementState.complete_readyReward)
                {
                    active = true;
                }
            }

            if (active)
            {
                if(tabNoticeAlam_achievement != null)
                {
                    tabNoticeAlam_achievement.SetActive(true);
                }                
                noticeAlam.SetActive(true);
            }
            else
            {
                if (tabNoticeAlam_achievement != null)
                {
                    tabNoticeAlam_achievement.SetActive(false);
                }
                noticeAlam.SetActive(false);
            }
        }
        else
        {
            if (tabNoticeAlam_achievement != null)
            {
                tabNoticeAlam_achievement.SetActive(false);
            }
            noticeAlam.SetActive(false);
        }
    }
}
