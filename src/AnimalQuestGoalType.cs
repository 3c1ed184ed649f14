/// <summary>
/// Goal of an animal quest. pet is 0, the only goal before the tutorial is finished; shareScreenShot
/// is last, left out of the random pick and given when a costume set is completed.
/// </summary>
public enum AnimalQuestGoalType
{
    pet = 0,
    letter = 1,
    eatSnackSet = 2,
    gift = 3,
    music = 4,
    shareScreenShot = 5
}
