/*
 * Runs one timed quest for a single animal, moving it through ready, open, achieved-goal and close
 * phases. InitQuest builds the quest data and starts a once-a-second countdown on remainTime,
 * which ReadyCurrentQuest and OpenCurrentQuest reset for each phase. Static game events are
 * subscribed while the component is enabled, and each Check_ handler marks the goal achieved when
 * its event matches the quest's goal type. CloseCurrentQuest is reached from the quest popup or
 * when the countdown runs out. It grants the reward only if the goal was achieved, then
 * unregisters the quest, saves and destroys the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalQuest : MonoBehaviour
{
    private AnimalStat animalStat;

    private AnimalQuestSlotUI animalQuestSlotUI;

    /// <summary>
    /// Seconds left in the current phase, lowered both by the timeChecker coroutine and by
    /// checkElapsedTime; the quest closes once it reaches zero or below.
    /// </summary>
    public float remainTime;

    public QuestPhase questPhase;
    public AnimalQuestData currentQuestData;

    /// <summary>
    /// Raised with the animal after a successful quest's rewards are granted in CloseCurrentQuest.
    /// </summary>
    public static event Action<AnimalStat> AnimalQeustSusscessEvent;
    /// <summary>
    /// Seconds the quest waits in the ready phase for the player to accept it before it closes
    /// without reward.
    /// </summary>
    private float waitTimeBeforeAccet = 60f;

    private void Awake()
    {
    }

    /// <summary>
    /// Handlers are attached to static events, so OnDisable must remove them or a disabled or
    /// destroyed quest would still react.
    /// </summary>
    private void OnEnable()
    {
        AnimalStat.AnimalEatSnackSet += Check_EatSnackSet;
        AnimalStat.AnimalPetAdd += Check_Pet;
        AnimalController.GetGiftEvent += Check_GetGift;
        MusicBoxUIController.musicChangeEvent += Check_Music;
        AnimalController.GetLetterEvent += Check_Letter;
        TimeChecker.elaspedTimeEvent += checkElapsedTime;
        PlatformScreenshot.screenShotEvent += Check_ScreenShotShare;
    }

    private void OnDisable()
    {
        AnimalStat.AnimalEatSnackSet -= Check_EatSnackSet;
        AnimalStat.AnimalPetAdd -= Check_Pet;
        AnimalController.GetGiftEvent -= Check_GetGift;
        MusicBoxUIController.musicChangeEvent -= Check_Music;
        AnimalController.GetLetterEvent -= Check_Letter;
        TimeChecker.elaspedTimeEvent -= checkElapsedTime;
        PlatformScreenshot.screenShotEvent -= Check_ScreenShotShare;
    }

    private void Start()
    {
        // Paired with RemoveOnGoingQuest in CloseCurrentQuest, which keeps the manager's count of
        // running quests balanced.
        AnimalQuestManager.Instance.AddOnGoingQuest();
    }

    void checkElapsedTime()
    {
        // Subtracts time reported by TimeChecker, on top of the per-second countdown in
        // timeChecker.
        remainTime -= TimeChecker.instance.elapsedTime;
    }

    /// <summary>
    /// The slot is initialised first because ReadyCurrentQuest updates it, and the countdown starts
    /// last, with the ready wait time already in remainTime.
    /// </summary>
    public void InitQuest(AnimalStat statData, AnimalQuestSlotUI slot, AnimalQuestGoalType questgoalType)
    {
        animalStat = statData;
        animalQuestSlotUI = slot;
        animalQuestSlotUI.Init(animalStat.data.animalType.ToString(), OpenAnimalQuestPopup, this, animalStat.data.animalName);
        MakeQuestContents(questgoalType);
        ReadyCurrentQuest();

        StartCoroutine("timeChecker");
    }

    /// <summary>
    /// Goal types share two tiers. Pet, letter and music use tier 0: 120 s to finish and a 90 s
    /// buff. Eat-snack-set and gift use tier 1: 180 s and a 120 s buff. Screenshot sharing pays a
    /// fixed 5 gems instead of experience. Any unlisted goal type keeps the new data's defaults.
    /// </summary>
    private void MakeQuestContents(AnimalQuestGoalType questgoalType)
    {
        currentQuestData = new AnimalQuestData();
        currentQuestData.questGoalType = questgoalType;

        if (currentQuestData.questGoalType == AnimalQuestGoalType.pet || currentQuestData.questGoalType == AnimalQuestGoalType.letter)
        {
            currentQuestData.rewardResourceType = ResourceType.userExp;
            currentQuestData.rewardAmount = SetRewardUserExp(0);
            currentQuestData.questWaitTime = 120;
            currentQuestData.happyBufTime = SetRewardAnimalBufTime(0);
        }

        else if (currentQuestData.questGoalType == AnimalQuestGoalType.eatSnackSet || currentQuestData.questGoalType == AnimalQuestGoalType.gift)
        {
            currentQuestData.rewardResourceType = ResourceType.userExp;
            currentQuestData.rewardAmount = SetRewardUserExp(1);
            currentQuestData.questWaitTime = 180;
            currentQuestData.happyBufTime = SetRewardAnimalBufTime(1);
        }

        else if (currentQuestData.questGoalType == AnimalQuestGoalType.music)
        {
            currentQuestData.rewardResourceType = ResourceType.userExp;
            // Music quests store a target title, which Check_Music compares against each music
            // change.
            currentQuestData.goalValue = MusicBoxManager.instance.GetRandomTitle();
            currentQuestData.rewardAmount = SetRewardUserExp(0);
            currentQuestData.questWaitTime = 120;
            currentQuestData.happyBufTime = SetRewardAnimalBufTime(0);
        }

        else if (currentQuestData.questGoalType == AnimalQuestGoalType.shareScreenShot)
        {
            currentQuestData.rewardResourceType = ResourceType.gem;
            currentQuestData.rewardAmount = 5;
            currentQuestData.questWaitTime = 180;
            currentQuestData.happyBufTime = SetRewardAnimalBufTime(1);
        }

    }

    /// <summary>
    /// Integer division of the animal's level-up experience. With 100, tier 0 gives 100 / 5 = 20
    /// and tier 1 gives 100 / 3 = 33. Any nonzero difficulty counts as tier 1.
    /// </summary>
    private int SetRewardUserExp(int difficulty)
    {
        int returnResult;

        if (difficulty == 0)
        {
            returnResult = animalStat.GetLevelUpSuccessUserEXP() / 5;
        }
        else
        {
            returnResult = animalStat.GetLevelUpSuccessUserEXP() / 3;
        }

        return returnResult;
    }

    /// <summary>
    /// Happy buff duration in seconds: 90 for tier 0, 120 for any other value.
    /// </summary>
    private float SetRewardAnimalBufTime(int difficulty)
    {
        float returnResult = 0;
        if (difficulty == 0)
        {
            returnResult = 90;
        }
        else
        {
            returnResult = 120;
        }

        return returnResult;
    }

    public void ReadyCurrentQuest()
    {
        questPhase = QuestPhase.ready;
        animalQuestSlotUI.SetReady(waitTimeBeforeAccet);
        remainTime = waitTimeBeforeAccet;
    }

    /// <summary>
    /// Accepting restarts remainTime with the goal's wait time and resets the animal state tied to
    /// snack, pet or letter goals.
    /// </summary>
    public void OpenCurrentQuest()
    {
        questPhase = QuestPhase.open;
        remainTime = currentQuestData.questWaitTime;
        animalQuestSlotUI.SetOpen(remainTime);
        if (currentQuestData.questGoalType == AnimalQuestGoalType.eatSnackSet)
            ResetEatSnackRemainTime();
        else if (currentQuestData.questGoalType == AnimalQuestGoalType.pet)
            ResetPetRemainTime();
        else if (currentQuestData.questGoalType == AnimalQuestGoalType.letter)
            ResetLetter();
    }

    public void AchievedCurrentQuest()
    {
        // Only an accepted (open) quest reaches its goal.
        if (questPhase != QuestPhase.open)
            return;
        questPhase = QuestPhase.achievedGoal;
        animalQuestSlotUI.SetAchievedGoal();
    }

    /// <summary>
    /// Called by the popup's close action or by timeChecker at timeout. The reward depends only on
    /// the achievedGoal phase. So a quest that reached its goal and then timed out is still
    /// rewarded, while ready or open quests close with nothing.
    /// </summary>
    public void CloseCurrentQuest()
    {
        if (questPhase == QuestPhase.achievedGoal)
        {
            RewardDropUIController.instance.RenderResourceDrop(currentQuestData.rewardResourceType, (int)currentQuestData.rewardAmount, animalStat.GetComponent<AnimalFXrender>().transform_fx_top.position, 0.2f);
            animalStat.GetComponent<AnimalController>().AnimalQuestSuccess();
            animalStat.StartHappyBuf(currentQuestData.happyBufTime);
            animalStat.data.animalRecord.animalQuestSuccess++;
            if (AnimalQeustSusscessEvent != null)
                AnimalQeustSusscessEvent(animalStat);
        }

        questPhase = QuestPhase.close;
        AnimalQuestUIController.instance.Close();
        animalStat.RemoveAnimalQuest();
        animalQuestSlotUI.PlayClose();

        AnimalQuestManager.Instance.RemoveOnGoingQuest();
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
        // Removes only this component, which also stops its timeChecker coroutine; the animal's
        // game object stays.
        Destroy(this);
    }


    /// <summary>
    /// The animal-based checks ignore events from other animals. Check_Music and
    /// Check_ScreenShotShare have no such filter, so any matching music change or any screenshot
    /// counts. AchievedCurrentQuest ignores all of these unless the quest is open.
    /// </summary>
    private void Check_EatSnackSet(AnimalStat stat, string key)
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.eatSnackSet && stat == animalStat)
            AchievedCurrentQuest();
    }

    private void Check_Pet(AnimalStat stat)
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.pet && stat == animalStat)
            AchievedCurrentQuest();
    }

    private void Check_GetGift(AnimalStat stat, string giftName)
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.gift && stat == animalStat)
            AchievedCurrentQuest();
    }

    private void Check_Music(string musicName)
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.music && musicName == currentQuestData.goalValue)
            AchievedCurrentQuest();
    }

    private void Check_Letter(AnimalStat stat)
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.letter && stat == animalStat)
            AchievedCurrentQuest();
    }

    private void Check_ScreenShotShare()
    {
        if (currentQuestData.questGoalType == AnimalQuestGoalType.shareScreenShot)
            AchievedCurrentQuest();
    }

    private void ResetEatSnackRemainTime()
    {
        animalStat.SetSnack_Eatable();
    }

    private void ResetPetRemainTime()
    {
        animalStat.data.petRemainTime = 0;

    }

    private void ResetLetter()
    {
        animalStat.data.getLetterToday = false;
    }

    /// <summary>
    /// Given to the slot as its click action. A click while ready accepts the quest, and the popup
    /// then receives the updated phase and CloseCurrentQuest as its close action.
    /// </summary>
    private void OpenAnimalQuestPopup()
    {
        if (questPhase == QuestPhase.ready)
        {
            OpenCurrentQuest();
        }
        AnimalQuestUIController.instance.open(animalStat, currentQuestData, questPhase, CloseCurrentQuest);
    }

    /// <summary>
    /// Checks, then subtracts one, then waits a second. Below float.Epsilon means zero or negative,
    /// which also catches larger drops from checkElapsedTime. For example, an unopened ready quest
    /// goes 60, 59, … 0 and closes about 60 seconds in.
    /// </summary>
    System.Collections.IEnumerator timeChecker()
    {
        while (true)
        {
            if (remainTime < float.Epsilon)
            {
                Debug.Log("closeQuest" + remainTime);
                CloseCurrentQuest();
            }

            remainTime--;
            yield return new WaitForSeconds(1f);
        }
    }
}
