/// <summary>The kind of item an item slot shows or an item drop offers.</summary>
public enum ItemType
{
    food,
    meal,
    snack,
    candy,
    gift,
}
