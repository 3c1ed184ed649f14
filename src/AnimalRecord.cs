using System;
using System.Collections.Generic;

/// <summary>
/// An animal's history: when it entered the garden, its contest results, quests, letters and the
/// favourite environment objects it got. Saved inside AnimalSaveData.
/// </summary>
[Serializable]
public class AnimalRecord
{
    public ScInt entered_year;
    public ScInt entered_month;
    public int inGardenDuarion;
    public List<ContestRecord> contestRecords = new List<ContestRecord>();
    // One flag per favourite environment object of AnimalBaseStat.envObject (two per animal).
    public bool[] gotfavorateEnvObject = new bool[2];
    public List<string> letters = new List<string>();
    public int animalQuestSuccess;
    public int snackSetEatNum;
    public int petCount;
    public string gradurationMent;
    public string graduationPictureFace;
}
