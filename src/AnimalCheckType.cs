/// <summary>
/// Per-animal record that CheckCondition.CheckAnimal and the animal badges test.
/// </summary>
public enum AnimalCheckType
{
    animalQuestSuccessNum,
    snackSetEatNum,
    gotEnvObject,
    inGardenDuration,
    level,
    petNum,
    win_contest_gag,
    win_contest_invent,
    win_contest_love,
    win_contest_weight,
    letterNum
}
