/// <summary>
/// Tabs of the achievement screen, in tab order: the first value is the first tab.
/// </summary>
public enum AchievementTabType
{
    achievementTab,
    trophyTab
}
