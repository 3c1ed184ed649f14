/// <summary>
/// Kind of animal event. love and fight are pinned to 0 and 1: AnimalBaseStat.ratio is read by
/// casting 0..Count-1. skill is the same value as love, as startEvent's love branch is the one
/// that starts an animal's skill event.
/// </summary>
public enum AnimalEventType
{
    love = 0,
    fight = 1,
    skill = love
}
