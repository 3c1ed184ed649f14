/// <summary>Contents of one animal quest: goal, reward, time allowed and happy-buff time.</summary>
public class AnimalQuestData
{
    public AnimalQuestGoalType questGoalType;
    public string goalValue;
    public ResourceType rewardResourceType;
    public ScInt rewardAmount;
    public int questWaitTime;
    public float happyBufTime;
}
