/// <summary>
/// What a quest or achievement counts. The values must run 0..n-1 without gaps: the achievement
/// code walks them by casting the loop index.
/// </summary>
public enum QuestGoalType
{
    accountLevel,
    graduate_animal,
    pet_animal,
    eat_animal,
    eat_activitiesCandy,
    eat_snackset,
    success_animalQuest,
    simpleTouch,
    share_screenshot,
    give_costumeset,
    finishTutorial
}
