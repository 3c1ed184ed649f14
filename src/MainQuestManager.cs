/*
 * Runs the main quest chain as a small state machine: close, then onGoing, then achieved, then
 * back to close. OnEnable subscribes to static action events, and each event adds progress through
 * AddProgress, but only while the open quest's goal type matches. Update ticks once per second. A
 * closed phase counts remainTime down and then opens the quest at currentQuestIndex. An ongoing
 * phase polls goals that come from game state. ReceiveReward pays the reward, moves the index to
 * nextId and restarts the wait. Render redraws the panel after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chain of main quests (GameData.questDictionary): the open quest counts the player's
/// actions toward its goal, pays its reward box when claimed, and the next quest opens after the
/// quest's wait time.
/// </summary>
public class MainQuestManager : MonoBehaviour
{
    public static MainQuestManager Instance;

    /// <summary>
    /// This is the key into questDictionary. After the last quest it can hold an id that has no
    /// entry, and GetCurrentQuest then returns null.
    /// </summary>
    public ScInt currentQuestIndex = 0;
    /// <summary>Progress toward the current quest's goalCount.</summary>
    public int goalCount1;
    /// <summary>Seconds of play left before the next quest opens.</summary>
    public int remainTime;
    public MainQuestPhase questPhase = MainQuestPhase.close;
    /// <summary>
    /// These flags keep each one-time dialog or action to a single run per quest. ReceiveReward
    /// resets the open flags, and OpenQuest resets the achieved flag.
    /// </summary>
    public bool playedOpenEventDialog;
    public bool playedOpenAfterFunc;
    public bool playedAchievedAfterFunc;
    /// <summary>True until the first quest of the chain has been opened.</summary>
    public bool isFirstOpen = true;

    public GameObject questUI;
    public Text titleText;
    public Text goalText;
    public Text messageText;
    public Text progressText;
    public GameObject rewardBtnGO;

    /// <summary>
    /// Collects frame time so that Update acts about once per second.
    /// </summary>
    float tickTime;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
            Destroy(this);
    }

    void OnEnable()
    {
        AnimalStat.AnimalPetAdd += OnPet;
        AnimalStat.AnimalEatAdd += OnEat;
        AnimalStat.AnimalEatSnackSet += OnEatSnackSet;
        AnimalController.AnimalSimpleTouchEvent += OnSimpleTouch;
        AnimalController.EatActivitiesCandyEvent += OnEatActivitiesCandy;
        AnimalQuest.AnimalQeustSusscessEvent += OnAnimalQuestSuccess;
        ContestManager.graduate_animal_event += OnGraduation;
        PlatformScreenshot.screenShotEvent += OnScreenShot;
    }

    void OnDisable()
    {
        AnimalStat.AnimalPetAdd -= OnPet;
        AnimalStat.AnimalEatAdd -= OnEat;
        AnimalStat.AnimalEatSnackSet -= OnEatSnackSet;
        AnimalController.AnimalSimpleTouchEvent -= OnSimpleTouch;
        AnimalController.EatActivitiesCandyEvent -= OnEatActivitiesCandy;
        AnimalQuest.AnimalQeustSusscessEvent -= OnAnimalQuestSuccess;
        ContestManager.graduate_animal_event -= OnGraduation;
        PlatformScreenshot.screenShotEvent -= OnScreenShot;
    }

    void Start()
    {
        // This runs only for a chain that has never opened and is closed. The first key seeds the
        // minimum. For example, keys 3, 1, 2 give 3 and then 1.
        if (isFirstOpen && questPhase == MainQuestPhase.close)
        {
            // A new game starts the chain at the lowest quest id.
            bool found = false;
            foreach (var item in GameDataManager.Instance.gameData.questDictionary)
            {
                if (!found || item.Key < currentQuestIndex)
                    currentQuestIndex = item.Key;
                found = true;
            }
        }
        Render();
    }

    public QuestData GetCurrentQuest()
    {
        QuestData quest;
        // TryGetValue leaves quest null when no quest has this id. Update, Render and
        // loadcurrentQuest check for that.
        GameDataManager.Instance.gameData.questDictionary.TryGetValue(currentQuestIndex, out quest);
        return quest;
    }

    /// <summary>
    /// After a load: the open quest's repeatable action runs again and its screen is redrawn.
    /// </summary>
    public void loadcurrentQuest()
    {
        QuestData quest = GetCurrentQuest();
        // Only an onGoing or achieved quest repeats its action. The one-time open action and
        // dialog are not replayed.
        if (quest != null && questPhase != MainQuestPhase.close)
            RunAfterAction(quest.repeatableOpenAfterAction);
        Render();
    }

    void Update()
    {
        // Nothing opens over the load-error popup while no game is loaded.
        if (!GameManager.instance.dataReady) return;
        tickTime += Time.deltaTime;
        if (tickTime < 1f)
            return;
        // The leftover time is kept, so a late frame does not drift the count. After a long frame,
        // only one tick runs.
        tickTime -= 1f;

        if (questPhase == MainQuestPhase.close)
        {
            // The wait ends on the tick after the count reaches zero. For example, remainTime 3
            // opens the quest on the fourth tick.
            if (remainTime > 0)
                remainTime--;
            else if (GetCurrentQuest() != null)
                OpenQuest();
        }
        else if (questPhase == MainQuestPhase.onGoing)
        {
            // Goals based on game state have no event, so they are polled on every tick.
            CheckCountedGoals();
        }
    }

    void OpenQuest()
    {
        QuestData quest = GetCurrentQuest();
        questPhase = MainQuestPhase.onGoing;
        goalCount1 = 0;
        isFirstOpen = false;
        playedAchievedAfterFunc = false;
        if (!playedOpenEventDialog)
        {
            ShowEventDialog(quest.questOpenEvent);
            playedOpenEventDialog = true;
        }
        if (!playedOpenAfterFunc)
        {
            RunAfterAction(quest.openAfterAction);
            playedOpenAfterFunc = true;
        }
        RunAfterAction(quest.repeatableOpenAfterAction);
        Debug.Log("Main quest opened: " + (int)currentQuestIndex);
        // A goal already met when the quest opens is achieved at once. For example, an
        // account-level goal of 5 with the level at 7 sets progress to 7 and achieves the quest.
        CheckCountedGoals();
        Render();
    }

    /// <summary>
    /// Goals that have no action event are read from the game state: the account level, the costume
    /// sets given so far and the finished tutorial.
    /// </summary>
    void CheckCountedGoals()
    {
        QuestData quest = GetCurrentQuest();
        if (quest.questGoalType == QuestGoalType.accountLevel)
        {
            // Progress is the current level itself, not the levels gained since the quest opened.
            SetProgress((int)ResourceManager.instance.accountLevel);
        }
        else if (quest.questGoalType == QuestGoalType.give_costumeset)
        {
            int given = 0;
            foreach (var item in AchievementManager.instance.giftedCostumesetDic)
                given += item.Value;
            SetProgress(given);
        }
        else if (quest.questGoalType == QuestGoalType.finishTutorial)
        {
            SetProgress(TutorialManager.instance.finished_wholeTutorial ? 1 : 0);
        }
    }

    void SetProgress(int count)
    {
        // CheckAchieved and Render run only when the polled count changes, not every second.
        if (count != goalCount1)
        {
            goalCount1 = count;
            CheckAchieved();
        }
    }

    void AddProgress(QuestGoalType goalType, int num)
    {
        // Events of another goal type are dropped. So are events that arrive after the quest is
        // achieved, so progress stops at that point.
        if (questPhase != MainQuestPhase.onGoing || GetCurrentQuest().questGoalType != goalType)
            return;
        goalCount1 += num;
        CheckAchieved();
    }

    void CheckAchieved()
    {
        QuestData quest = GetCurrentQuest();
        // The test is >=, so an overshoot such as a graduation of several animals still achieves
        // the quest.
        if (goalCount1 >= quest.goalCount)
        {
            questPhase = MainQuestPhase.achieved;
            if (!playedAchievedAfterFunc)
            {
                ShowEventDialog(quest.questAchievedEvent);
                playedAchievedAfterFunc = true;
            }
            Debug.Log("Main quest achieved: " + (int)currentQuestIndex);
        }
        Render();
    }

    /// <summary>
    /// The reward button: pays the quest's reward box and moves on to the next quest, which opens
    /// after nextQuestWaitTime seconds.
    /// </summary>
    public void ReceiveReward()
    {
        // The phase check pays the reward only once. After this method the phase is close, so a
        // second tap returns here.
        if (questPhase != MainQuestPhase.achieved)
            return;
        QuestData quest = GetCurrentQuest();
        // A rewardKey missing from rewardBoxTable pays nothing, but the chain still advances.
        if (GameDataManager.Instance.gameData.rewardBoxTable.ContainsKey(quest.rewardKey))
            RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable[quest.rewardKey], null);
        RunAfterAction(quest.closeAfterAction);

        questPhase = MainQuestPhase.close;
        // quest was read before this line, so the close action and reward used the finished quest.
        // From here on, GetCurrentQuest gives the next quest, or null.
        currentQuestIndex = quest.nextId;
        remainTime = quest.nextQuestWaitTime;
        goalCount1 = 0;
        playedOpenEventDialog = false;
        playedOpenAfterFunc = false;
        // TutorialManager receives the finished quest and the next one, which may be null.
        TutorialManager.instance.OnMainQuestFinished(quest, GetCurrentQuest());
        Render();
    }

    /// <summary>
    /// An after-action names a menu that the quest unlocks; "none" or empty does nothing.
    /// </summary>
    void RunAfterAction(string action)
    {
        // "none" and empty both mean the quest unlocks no menu.
        if (!string.IsNullOrEmpty(action) && action != "none")
            TutorialManager.instance.UnlockMenu(action);
    }

    void ShowEventDialog(int eventId)
    {
        // An eventId of zero or less means the quest has no dialog.
        if (eventId <= 0)
            return;
        List<string> lines = new List<string>();
        // Every row with this id is shown in list order as one popup, with its lines joined by
        // newlines.
        foreach (EventDialogData dialog in GameDataManager.Instance.gameData.EventDialogList)
        {
            if (dialog.id == eventId)
                lines.Add(TextHelper.GetText(dialog.message));
        }
        if (lines.Count > 0)
            msgPopupUIController.instance.open(string.Join("\n", lines));
    }

    void Render()
    {
        QuestData quest = GetCurrentQuest();
        // The panel is hidden while the phase is close or when no quest exists.
        bool open = quest != null && questPhase != MainQuestPhase.close;
        questUI.SetActive(open);
        if (!open)
            return;
        titleText.text = TextHelper.GetText(quest.title);
        goalText.text = TextHelper.GetText(quest.goalText);
        messageText.text = TextHelper.GetText(quest.message);
        // Progress is capped for display. For example, 12 actions toward a goal of 10 show
        // "10/10".
        progressText.text = Mathf.Min(goalCount1, (int)quest.goalCount) + "/" + (int)quest.goalCount;
        rewardBtnGO.SetActive(questPhase == MainQuestPhase.achieved);
    }

    void OnPet(AnimalStat animalStat) { AddProgress(QuestGoalType.pet_animal, 1); }
    void OnEat(AnimalStat animalStat, string food) { AddProgress(QuestGoalType.eat_animal, 1); }
    void OnEatSnackSet(AnimalStat animalStat, string snackSet) { AddProgress(QuestGoalType.eat_snackset, 1); }
    void OnSimpleTouch(AnimalStat animalStat) { AddProgress(QuestGoalType.simpleTouch, 1); }
    void OnEatActivitiesCandy(AnimalStat animalStat) { AddProgress(QuestGoalType.eat_activitiesCandy, 1); }
    void OnAnimalQuestSuccess(AnimalStat animalStat) { AddProgress(QuestGoalType.success_animalQuest, 1); }
    /// <summary>
    /// A graduation event can carry several animals, so it adds num instead of 1.
    /// </summary>
    void OnGraduation(int num) { AddProgress(QuestGoalType.graduate_animal, num); }
    void OnScreenShot() { AddProgress(QuestGoalType.share_screenshot, 1); }
}
