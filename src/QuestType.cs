/// <summary>
/// Kind of quest of a QuestData or AchievementData row. src names no member.
/// </summary>
public enum QuestType
{
}
