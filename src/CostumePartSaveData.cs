using System;

/// <summary>A costume part an animal wears, with its colour.</summary>
[Serializable]
public class CostumePartSaveData
{
    public ScString partName;
    public ScString colorCode;
}
