/// <summary>
/// Row of mealTable, which GameData keys by string.
/// </summary>
public class MealData
{
    public ScString key;
    public ScInt kitchenLevel;
    public AnimalStatBonusType animalStatBonusType;
    public ScFloat bonus_amount;
    public ScInt price;
}
