/// <summary>
/// An animal's hunger by the time since its last meal: full just after eating, none in between,
/// hungry when a meal is overdue.
/// </summary>
public enum MealCondition
{
    none,
    full,
    hungry
}
