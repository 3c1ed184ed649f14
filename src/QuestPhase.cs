/// <summary>Phase of an animal quest, in the order it runs.</summary>
public enum QuestPhase
{
    ready,
    open,
    achievedGoal,
    close
}
