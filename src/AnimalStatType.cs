/// <summary>
/// The four stats shown on the animal info panel, one slot each in this order; the index is the
/// slot number.
/// </summary>
public enum AnimalStatType
{
    weight,
    gag,
    love,
    invent
}
