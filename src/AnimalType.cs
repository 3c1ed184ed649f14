/// <summary>
/// Kind of animal. The name is also its prefab under Resources/CH/; saves store the number.
/// </summary>
public enum AnimalType
{
    pomeranian,
    owl,
    rabbit,
    raccoon
}
