/// <summary>
/// An animal's want of a meal: none once it has eaten since the last meal time, hungry when a
/// meal time has passed since its last meal (teachers feed it), full for a teacher, which takes
/// no meals.
/// </summary>
public enum MealCondition
{
    none,
    full,
    hungry
}
