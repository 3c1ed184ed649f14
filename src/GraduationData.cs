using System;
using System.Collections.Generic;

/// <summary>The animals that graduated in one month of the game calendar.</summary>
[Serializable]
public class GraduationData
{
    public int graduationYear;
    public int graduationMonth;
    public List<AnimalSaveData> graduationAnimalDataList = new List<AnimalSaveData>();
}
