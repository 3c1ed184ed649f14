using System.Collections.Generic;

/// <summary>
/// Row of rewardBoxTable, which GameData keys by string, and any reward handed to
/// RewardBoxRenderUIController. A new box holds nothing: empty collections, and "none" for the
/// random card keys, which means no random roll.
/// </summary>
public class RewardBox
{
    public ScString key = string.Empty;
    public bool playOpenScene;
    public ScInt gold;
    public ScInt accountExp;
    public ScInt candy;
    public ScInt sandglass;
    public ScInt gem;
    public Dictionary<AnimalType, ScInt> card = new Dictionary<AnimalType, ScInt>();
    public Dictionary<AnimalType, ScInt> specialInvitecard = new Dictionary<AnimalType, ScInt>();
    public string randomCard = "none";
    public string randomSpecialinviteCard = "none";
    public Dictionary<ScString, ScInt> envObject = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> snack = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> costumeParts = new Dictionary<ScString, ScInt>();
    public Dictionary<ScString, ScInt> costumeSets = new Dictionary<ScString, ScInt>();

    public RewardBox()
    {
    }

    /// <summary>
    /// A box named key with only these amounts, in the order the reward screens show them.
    /// </summary>
    public RewardBox(string key, int gold, int accountExp, int candy, int sandglass, int gem)
    {
        this.key = key;
        this.gold = gold;
        this.accountExp = accountExp;
        this.candy = candy;
        this.sandglass = sandglass;
        this.gem = gem;
    }
}
