/// <summary>
/// Serializable record describing one achievement: its goal type and count, display text, platform
/// ids, and reward type and amount.
/// </summary>
[System.Serializable]
public class AchievementData {
    public ScString id;
    public QuestType questType;
    public QuestGoalType goalType;
    public ScInt goalCount;
    public string[] goalValue;
    public string title;
    public string description;
    public string androidId;
    public ResourceType rewardType = ResourceType.gem;
    public ScInt rewardAmount = 0;
}
