/// <summary>
/// Progress of one achievement, stored per achievement id in the save.
/// </summary>
public enum AchievementState
{
    onGoing,
    complete_readyReward,
    complete_gotReward
}
