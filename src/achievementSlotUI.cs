/*
 * Shows one achievement row and lets the player claim its reward. Set stores the data, fills the
 * texts and gauge from AchievementManager's record for the goal type, and wires the button to
 * ReceiveReward. ReceiveReward checks the current state again, builds a RewardBox that carries one
 * kind of resource, marks the record as rewarded, then redraws the achievement UI and its alarm.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One achievement in the list: its progress, its reward, and the claim button while the reward
/// is ready.
/// </summary>
public class achievementSlotUI : MonoBehaviour
{
    public Text title;
    public Text description;
    public Text progressText;
    public Image progressGauge;
    public Image rewardIcon;
    public Text rewardAmount;
    public ScriptableObjectSpriteList rewardIconList;
    public Button rewardBtn;
    public GameObject completeMark;

    AchievementData data;

    public void Set(AchievementData data, AchievementState state)
    {
        this.data = data;
        title.text = TextHelper.GetText(data.title);
        description.text = TextHelper.GetText(data.description, (int)data.goalCount);
        // The record is capped at the goal, so record 12 with goal 10 shows "10/10" and a full
        // gauge.
        int count = Mathf.Min((int)AchievementManager.instance.achievementRecord[data.goalType], (int)data.goalCount);
        // An achievement that is no longer ongoing is drawn as finished, whatever the record
        // holds.
        if (state != AchievementState.onGoing)
            count = data.goalCount;
        progressText.text = count + "/" + (int)data.goalCount;
        progressGauge.fillAmount = (float)count / data.goalCount;
        rewardIcon.sprite = rewardIconList.get(data.rewardType.ToString());
        rewardAmount.text = data.rewardAmount.ToString();
        completeMark.SetActive(state == AchievementState.complete_gotReward);
        rewardBtn.interactable = state == AchievementState.complete_readyReward;
        // Clearing listeners first means a slot set again adds only one ReceiveReward.
        rewardBtn.onClick.RemoveAllListeners();
        rewardBtn.onClick.AddListener(ReceiveReward);
    }

    void ReceiveReward()
    {
        // The state is read again at click time, since it can change after Set ran.
        if (AchievementManager.instance.achievementResultDictionary[data.id] != AchievementState.complete_readyReward)
            return;
        RewardBox rewardBox = new RewardBox();
        rewardBox.key = data.id;
        if (data.rewardType == ResourceType.gem)
            rewardBox.gem = data.rewardAmount;
        else if (data.rewardType == ResourceType.gold)
            rewardBox.gold = data.rewardAmount;
        else if (data.rewardType == ResourceType.userExp)
            rewardBox.accountExp = data.rewardAmount;
        // The record is updated before the redraw below, so the redraw can show the claimed state.
        AchievementManager.instance.UpdateAchievementRecordToGotReward(data);
        RewardBoxRenderUIController.instance.StartRenderReward(rewardBox, null);
        AchievementUIController.instance.RenderAchievementUI();
        AchievementUIController.instance.UpdateAlam();
    }
}
