/// <summary>
/// An animal's main skill, one per contest kind.
/// </summary>
public enum SkillType
{
    weight,
    gag,
    love,
    invent
}
