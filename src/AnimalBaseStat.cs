using System.Collections.Generic;

/// <summary>
/// Row of animalBaseStatTable, which GameData keys by AnimalType. A tier of 1000 or more marks a
/// teacher. ratio holds the events per minute of each AnimalEventType, keyed 0..Count-1.
/// checkType, checkValue1 and checkValue2 are parallel arrays of unlock conditions.
/// </summary>
public class AnimalBaseStat
{
    public ScInt tier;
    public AnimalInviteType animalInviteType;
    public SkillType skillType;
    public VoiceType voicetype;
    public ScInt cardNum;
    public ScFloat weight;
    public ScFloat gagScore;
    public ScFloat loveScore;
    public ScFloat inventScore;
    public Dictionary<AnimalEventType, float> ratio;
    public string[] snack;
    public string[] envObject;
    public CheckType[] checkType;
    public string[] checkValue1;
    public string[] checkValue2;
}
