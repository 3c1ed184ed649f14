using System;
using System.Collections.Generic;

/// <summary>
/// One animal's state: AnimalStat.data holds it, the binary save stores it inside CageSaveData,
/// and ES2UserType_AnimalSaveData writes it for the contest and graduation files.
/// </summary>
[Serializable]
public class AnimalSaveData
{
    public AnimalType animalType;
    public ScInt totalSmilePoint;
    public string animalName;
    public ScInt animalLevel;
    public ScInt animalExp;
    public ScFloat weight;
    public ScFloat gagScore;
    public ScFloat loveScore;
    public ScFloat inventScore;
    public AnimalRecord animalRecord = new AnimalRecord();
    public ScFloat petRemainTime;
    public ScFloat remainSnackTime;
    public DateTime lastMealTime;
    // The two snacks of the current snack set, eaten or not.
    public bool[] bSnackEat = new bool[2];
    public ScInt currentSnackSetIndex;
    public ScFloat petGuageAmount;
    public ScInt remainExpTime;
    public bool getLetterToday;
    public ScFloat remainHappyTime;
    public ScFloat remainUnHappyTime;
    public float remainInviteTime;
    // "none" while no costume set is worn.
    public ScString costumeSetName = "none";
    public List<CostumePartSaveData> costumeParts = new List<CostumePartSaveData>();
}
