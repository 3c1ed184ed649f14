/*
 * Shows one level of one contest type as a selectable slot, greys it out when the account level or
 * the previous level's win condition is not met, and on click either shows the lock message or
 * starts the pet selection for that contest. Set fills the icon, background, title, record badge
 * and lock state, and rebinds the button to BtnClicked. BtnClicked later reads the lock flag and
 * lockMent. Each start path writes the contest type and level into the ContestManager instance
 * before opening pet selection with LoadContestScene as the callback, so the scene load sees the
 * chosen contest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ContestLevelSelectSlot : MonoBehaviour {
    public ScriptableObjectSpriteList statSpriteList;
    public ScriptableObjectSpriteList selectContestSpriteList;

    public Image contestIconImage;
    public Image bg;
    /// <summary>
    /// Greyed by SetLock and set back to normal at the start of every Set.
    /// </summary>
    public GrayImageUI[] disabledGrayImages;
    public Text title;
    public Button btn;


    public Image contestRecordBadgeImage;
    public ScriptableObjectSpriteList badgeImageSprite;

    private ContestType contestType;
    private int contestLevel;

    private bool isLock = false;
    /// <summary>
    /// Holds the text of the first failed condition; it is written only when the slot locks and is
    /// shown by the lock popup on click.
    /// </summary>
    private string lockMent = string.Empty;
    public void Set(ContestType contestType, int level) {
        this.contestType = contestType;
        contestLevel = level;
        contestIconImage.sprite = statSpriteList.get("stat_" + contestType.ToString());
        bg.sprite = selectContestSpriteList.get("selectContest_" + contestType.ToString());
        title.text = TextHelper.GetText("enterContest", TextHelper.GetText("CONTEST_LEVEL_" + level.ToString()) + " " + TextHelper.GetText(contestType.ToString()) + " " + TextHelper.GetText("contest"));
        // Clearing listeners first keeps a slot that is Set again from running BtnClicked more
        // than once per click.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(BtnClicked);
        // A reused slot starts unlocked; the checks below lock it again if needed.
        isLock = false;
        foreach (GrayImageUI grayImage in disabledGrayImages) {
            grayImage.setNormal();
        }
        //계정 레벨 체크
        if (level > 0) {
            // Level 0 is never checked. For higher levels, the account level stored in
            // contestLevelLock[level] is checked first, and only if it passes is a win at level -
            // 1 of the same contest checked; level 2, for example, needs a win at level 1. Only
            // the first failing check's text goes into lockMent.
            if (!CheckCondition.Check(CheckType.accountLevel, ContestManager.contestLevelLock[level].ToString(), null)) {
                lockMent = CheckCondition.GetConditionText(CheckType.accountLevel, ContestManager.contestLevelLock[level].ToString(), null);
                SetLock();
            } else if (!CheckCondition.Check(CheckType.win_contest, contestType.ToString(), (level - 1).ToString())) {
                lockMent = CheckCondition.GetConditionText(CheckType.win_contest, contestType.ToString(), (level - 1).ToString());
                SetLock();
            }
        }

        // The best score is read by contest type and level and cast to int. Values of 3 or lower
        // pick the badge sprite named by the number, so 2 loads sprite "2", while 4 or more hides
        // the badge.
        int num = (int)ContestManager.instance.contestResultDataArray[(int)contestType, level].bestScore;
        if (num <= 3) {
            contestRecordBadgeImage.sprite = badgeImageSprite.get(num.ToString());
            contestRecordBadgeImage.enabled = true;
        } else contestRecordBadgeImage.enabled = false;
    }


    /// <summary>
    /// SetLock does not set lockMent itself, so a caller should write the text first, as Set does.
    /// </summary>
    public void SetLock() {
        //잠김 표시
        isLock = true;
        foreach (GrayImageUI grayImage in disabledGrayImages) {
            grayImage.setGray();
        }
    }

    /// <summary>
    /// A locked slot opens the popup at the slot's world position. A contest type not listed in the
    /// switch does nothing on click.
    /// </summary>
    public void BtnClicked() {
        if (isLock) {
            //잠금 팝업
            LockConditionUIController.instance.OpenLockMode(lockMent, transform.position);
        } else {
            //대회별 다른 시작설정
            switch (contestType) {
                case ContestType.weight:
                    OpenSelectAnimalUI_WeightContest();
                    break;
                case ContestType.love:
                    OpenSelectAnimalUI_LoveContest();
                    break;
                case ContestType.gag:
                    OpenSelectAnimalUI_GagContest();
                    break;
                case ContestType.invent:
                    OpenSelectAnimalUI_InventContest();
                    break;
            }
        }
    }

    /// <summary>
    /// Invent sorts candidates by invent skill, not reversed. The shared window is closed before
    /// the contest state is stored, and the stored values are passed back to OpenContestMode.
    /// </summary>
    private void OpenSelectAnimalUI_InventContest() {
        ExploreAndContestSelectUIController.instance.close();
        ContestManager.instance.CurrentContest = ContestType.invent;
        ContestManager.instance.CurrentContestLevel = contestLevel;
        SelectAnimalUIController.instance.OpenContestMode(1,
            ContestManager.instance.LoadContestScene,
            AnimalSortingType.inventSkill, reverse: false,
            ContestManager.instance.CurrentContest, ContestManager.instance.CurrentContestLevel);
    }
    /// <summary>
    /// Weight is the only path that passes 2 as the first argument. It sorts by weight, reversed,
    /// and closes the selection window once more after opening pet selection.
    /// </summary>
    private void OpenSelectAnimalUI_WeightContest() {

        ExploreAndContestSelectUIController.instance.close();
        ContestManager.instance.CurrentContest = ContestType.weight;
        ContestManager.instance.CurrentContestLevel = contestLevel;
        SelectAnimalUIController.instance.OpenContestMode(2,
            ContestManager.instance.LoadContestScene,
            AnimalSortingType.weight, true,
            ContestManager.instance.CurrentContest, ContestManager.instance.CurrentContestLevel);
        ExploreAndContestSelectUIController.instance.close();
    }
    /// <summary>
    /// Love sorts candidates by date score, reversed.
    /// </summary>
    private void OpenSelectAnimalUI_LoveContest() {
        ExploreAndContestSelectUIController.instance.close();
        ContestManager.instance.CurrentContest = ContestType.love;
        ContestManager.instance.CurrentContestLevel = contestLevel;
        SelectAnimalUIController.instance.OpenContestMode(1,
            ContestManager.instance.LoadContestScene,
            AnimalSortingType.dateScore, true,
            ContestManager.instance.CurrentContest, ContestManager.instance.CurrentContestLevel);
    }
    /// <summary>
    /// Gag sorts candidates by gag skill, not reversed.
    /// </summary>
    private void OpenSelectAnimalUI_GagContest() {
        ExploreAndContestSelectUIController.instance.close();
        ContestManager.instance.CurrentContest = ContestType.gag;
        ContestManager.instance.CurrentContestLevel = contestLevel;
        SelectAnimalUIController.instance.OpenContestMode(1,
            ContestManager.instance.LoadContestScene,
            AnimalSortingType.gagSkill, reverse: false,
            ContestManager.instance.CurrentContest, ContestManager.instance.CurrentContestLevel);
    }
}
