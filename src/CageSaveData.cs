using System;
using System.Collections.Generic;

/// <summary>One garden (cage) of the binary save: its animals, environment objects and bought slots.</summary>
[Serializable]
public class CageSaveData
{
    public bool isActiveCage;
    public List<AnimalSaveData> animalDataList_normal = new List<AnimalSaveData>();
    public List<AnimalSaveData> animalDataList_graduatedAnimalInvite = new List<AnimalSaveData>();
    public List<AnimalSaveData> animalDataList_teacherAnimalInvite = new List<AnimalSaveData>();
    public List<EnvObjectSaveData> envObjectSaveDataList = new List<EnvObjectSaveData>();
    public ScInt availableAnimalSlotNum;
    public ScInt availableHarvestSlotNum;
    public ScInt availableLandScapeSlotNum;
}
