/// <summary>
/// Row of foodTable, which GameData keys by string.
/// </summary>
public class FoodData
{
    public ScString key;
    public ScFloat price;
    public ScFloat weightBonus;
    public ScFloat eatPoint;
    public bool buyable;
}
