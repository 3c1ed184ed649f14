using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of one animal quest: who asks, what for, the reward and the happy-buff time. Once the goal
/// is reached its reward button closes the quest, which pays out.
/// </summary>
public class AnimalQuestUIController : MonoBehaviour
{
    public static AnimalQuestUIController instance;

    public GameObject AnimalQuestUI;
    public Text animalNameText;
    public Text questGoalText;
    public Text rewardAmountText;
    public Image rewardIcon;
    public ScriptableObjectSpriteList resourceSpriteList;
    public Text happyBufTimeText;
    public GameObject rewardBtn;

    Action closeQuestAction;

    void Awake()
    {
        instance = this;
    }

    public void open(AnimalStat animalStat, AnimalQuestData questData, QuestPhase questPhase, Action closeQuest)
    {
        AnimalQuestUI.SetActive(true);
        closeQuestAction = closeQuest;

        animalNameText.text = animalStat.data.animalName;
        if (questData.questGoalType == AnimalQuestGoalType.music)
        {
            questGoalText.text = TextHelper.GetText("animalQuestGoal_music", TextHelper.GetText(questData.goalValue));
        }
        else
        {
            questGoalText.text = TextHelper.GetText("animalQuestGoal_" + questData.questGoalType.ToString());
        }
        rewardAmountText.text = questData.rewardAmount.ToString();
        rewardIcon.sprite = resourceSpriteList.get(questData.rewardResourceType.ToString());
        happyBufTimeText.text = TimeHelper.SecondToColonMM_SS(questData.happyBufTime);
        rewardBtn.SetActive(questPhase == QuestPhase.achievedGoal);
    }

    /// <summary>Reward button: closes the quest, which pays the reward and closes this popup.</summary>
    public void OnClicked_Reward()
    {
        closeQuestAction();
    }

    public void Close()
    {
        AnimalQuestUI.SetActive(false);
        closeQuestAction = null;
    }
}
