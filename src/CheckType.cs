/// <summary>
/// Kind of unlock condition that CheckCondition.Check tests. NONE comes first, so an unset
/// condition is none.
/// </summary>
public enum CheckType
{
    NONE,
    accountLevel,
    win_contest,
    gotEnvObject,
    got_animal,
    graduate01Tier,
    graduate02Tier,
    kitchenLevel,
    musicBoxLevel,
    CageSlotNum
}
