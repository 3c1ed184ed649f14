/// <summary>
/// How an animal came into the garden. Base stat rows are compared with Normal and teacher, spawned
/// animals with normal and the others.
/// </summary>
public enum AnimalInviteType
{
    normal,
    Normal,
    teacher,
    spontaneous,
    graduatedAnimalInvite,
    hatchedAnimal,
    active,
    UI
}
