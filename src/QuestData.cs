/// <summary>
/// Row of questDictionary, which GameData keys by ScInt (the quest id).
/// </summary>
public class QuestData
{
    public ScInt id;
    public ScInt nextId;
    public QuestType questType;
    public string thumbnail;
    public QuestGoalType questGoalType;
    public ScInt goalCount;
    public string[] goalValue;
    public ScString rewardKey;
    public int nextQuestWaitTime;
    public int questOpenEvent;
    public int questAchievedEvent;
    public ScString openAfterAction;
    public ScString repeatableOpenAfterAction;
    public ScString closeAfterAction;
    public string title;
    public string goalText;
    public string message;
}
