/// <summary>
/// What a meal or snack adds to an animal.
/// </summary>
public enum AnimalStatBonusType
{
    weight,
    animalExp,
    all
}
