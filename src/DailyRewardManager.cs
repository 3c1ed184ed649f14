using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward a day over a seven-day week: the reward of the day is rewardBoxTable
/// "dailyReward_1".."dailyReward_7"; the next day starts at the 6 AM alarm once today's reward was
/// taken. The screen opens when the main scene starts while today's reward waits, and at the 6 AM alarm.
/// </summary>
public class DailyRewardManager : MonoBehaviour
{
    public static DailyRewardManager instance;

    public static int DAYS_IN_WEEK = 7;

    /// <summary>Day of the week, 0 to 6.</summary>
    public int currentDay;
    /// <summary>Weeks completed so far.</summary>
    public int currentWeek;
    public bool recievedDailyReward;

    public GameObject dailyRewardUI;
    public Text dayText;
    public GameObject receiveBtnGO;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    void OnEnable()
    {
        TimeChecker.am6Event += OnNewDay;
    }

    void OnDisable()
    {
        TimeChecker.am6Event -= OnNewDay;
    }

    void Start()
    {
        if (!recievedDailyReward)
            open();
    }

    void OnNewDay()
    {
        if (recievedDailyReward)
        {
            recievedDailyReward = false;
            currentDay++;
            if (currentDay >= DAYS_IN_WEEK)
            {
                currentDay = 0;
                currentWeek++;
            }
        }
        open();
    }

    public void open()
    {
        dailyRewardUI.SetActive(true);
        Render();
    }

    public void close()
    {
        dailyRewardUI.SetActive(false);
    }

    public void ReceiveDailyReward()
    {
        if (recievedDailyReward)
            return;
        recievedDailyReward = true;
        RewardBoxRenderUIController.instance.StartRenderReward(GameDataManager.Instance.gameData.rewardBoxTable["dailyReward_" + (currentDay + 1)], null);
        Render();
    }

    void Render()
    {
        dayText.text = TextHelper.GetText("dailyRewardDay", currentDay + 1);
        receiveBtnGO.SetActive(!recievedDailyReward);
    }
}
