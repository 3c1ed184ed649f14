/// <summary>
/// Row of the contest NPC lists (weight, love, gag and invent), which GameData keeps as lists.
/// strKey is the key of the NPC's name in NPCNameDictionary.
/// </summary>
public class NPCAnimalData
{
    public int contestLevel;
    public int classLevel;
    public string strKey;
    public int level;
    public AnimalType animalType;
    public float weight;
    public float gagScore;
    public float loveScore;
    public float inventScore;
}
