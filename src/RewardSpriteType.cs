/// <summary>
/// Which icon a floating reward (WorldRewardUI, AnimalFXrender) shows.
/// </summary>
public enum RewardSpriteType
{
    exp,
    gold,
    food,
    animalExp,
    weight,
    gagScore,
    dateScore,
    inventScore
}
