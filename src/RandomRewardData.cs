using System.Collections.Generic;

/// <summary>
/// Row of randomRewardBoxTable, which GameData keys by string. Between minCard and maxCard cards
/// are drawn, each animal weighted by its value in card.
/// </summary>
public class RandomRewardData
{
    public ScString key;
    public ScInt minCard;
    public ScInt maxCard;
    public Dictionary<AnimalType, ScFloat> card;
}
