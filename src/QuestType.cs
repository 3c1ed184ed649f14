/// <summary>
/// Kind of quest of a QuestData or AchievementData row; the main quests marked tutorial make up
/// the tutorial.
/// </summary>
public enum QuestType
{
    tutorial,
    normal
}
