/// <summary>
/// Row of costumePartTable, which GameData keys by string. colorCode and colorName are parallel
/// arrays; randomRatio weighs the part in a random draw.
/// </summary>
public class CostumePartData
{
    public ScString key;
    public AnimalType animalType;
    public string[] colorCode;
    public string[] colorName;
    public ScFloat randomRatio;
}
