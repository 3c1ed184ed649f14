/// <summary>
/// The value the animal picker sorts its list by.
/// </summary>
public enum AnimalSortingType
{
    level,
    weight,
    gagSkill,
    dateScore,
    inventSkill
}
