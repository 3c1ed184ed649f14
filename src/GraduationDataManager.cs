/*
 * This singleton keeps the record of graduation batches. Each batch holds a year, a month and the
 * saved data of the animals that graduated in it. Batches arrive through AddGraduationData or are
 * rebuilt from an ES2 save file by LoadFromLocal. Queries either flatten all batches or search
 * them in list order. graduatedAnimalDic is a per-type count that changes only when
 * UpdateGraduatedAnimalDic is called, so callers must call it after adding, loading or resetting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GraduationDataManager : MonoBehaviour
{
    
    /// <summary>
    /// The first instance to wake keeps the slot. Later ones are destroyed along with their
    /// GameObject.
    /// </summary>
    public static GraduationDataManager instance;

    public static int GRADUATION_LEVEL = 20;

    public List<GraduationData> graduationDataList = new List<GraduationData>();

    /// <summary>
    /// Maps each animal type to the number of graduated animals of that type. Only
    /// UpdateGraduatedAnimalDic fills it.
    /// </summary>
    public Dictionary<AnimalType, int> graduatedAnimalDic = new Dictionary<AnimalType, int>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

    }

    public void UpdateGraduatedAnimalDic ()
    {
        // Rebuilt from scratch: every type in the stat table starts at zero, then each graduated
        // animal adds one. Every graduated animal's type must be a key in the stat table, because
        // the ++ goes through the indexer.
        graduatedAnimalDic.Clear();
        foreach (KeyValuePair<AnimalType,AnimalBaseStat> item in GameDataManager.Instance.gameData.animalBaseStatTable)
        {
            graduatedAnimalDic.Add(item.Key, 0);
        }

        foreach (var graduationData in graduationDataList)
        {
            foreach (var animalSaveData in graduationData.graduationAnimalDataList)
            {
                graduatedAnimalDic[animalSaveData.animalType]++;
            }
        }
    }

    public void Start()
    {

    }

    public void AddGraduationData(int year, int month, AnimalSaveData[] graduationAnimalDataList)
    {
        GraduationData graduationData = new GraduationData();
        graduationData.graduationYear = year;
        graduationData.graduationMonth = month;
        // The animals are appended in array order to the new batch, which itself goes at the end
        // of the list.
        for (int i = 0; i < graduationAnimalDataList.Length; i++)
        {
            graduationData.graduationAnimalDataList.Add(graduationAnimalDataList[i]);
        }

        graduationDataList.Add(graduationData);

    }


    public void Reset()
    {
        // Swaps in an empty list. The per-type counts stay as they were until
        // UpdateGraduatedAnimalDic runs again.
        graduationDataList = new List<GraduationData>();
    }


    public List<AnimalSaveData> GetAllGraduatedAnimalList()
    {
        List<AnimalSaveData> saveDatList = new List<AnimalSaveData>();
        // Reads through the static instance rather than this, so it lists the singleton's batches.
        foreach (var grad in GraduationDataManager.instance.graduationDataList)
        {
            foreach (var animal in grad.graduationAnimalDataList)
            {
                saveDatList.Add(animal);
            }
        }
        return saveDatList;
    }

    

    public void LoadFromLocal()
    {
        // The list is cleared first, so a load replaces the batches instead of adding to them.
        graduationDataList.Clear();
        using ES2Reader reader = ES2Reader.Create(SettingManager.GRADUATION_ANIMAL_SAVE_DATA_FILENAME);
        // Batch fields sit under "graduationDataList." + x + ".", while animal fields use a flat x
        // + "AnimalSaveData." + i + "." prefix. For example, batch 0, animal 2 stores its level
        // under "0AnimalSaveData.2.animalLevel".
        int grads = reader.Read<int>("graduationDataList.Count");
        for (int x = 0; x < grads; x++)
        {
            GraduationData gd = new GraduationData();
            gd.graduationYear = reader.Read<int>("graduationDataList." + x + ".graduationYear");
            gd.graduationMonth = reader.Read<int>("graduationDataList." + x + ".graduationMonth");
            int animalsSaveCounts = reader.Read<int>("graduationDataList." + x + ".graduationAnimalDataList.Count");
            for (int i = 0; i < animalsSaveCounts; i++)
            {
                AnimalSaveData animalSavedata = new AnimalSaveData();
                animalSavedata.animalType = reader.Read<AnimalType>(x + "AnimalSaveData." + i + ".animalType");
                animalSavedata.totalSmilePoint = reader.Read<ScInt>(x + "AnimalSaveData." + i + ".totalSmilePoint");

                animalSavedata.animalName = reader.Read<string>(x + "AnimalSaveData." + i + ".animalName");
                animalSavedata.animalLevel = reader.Read<ScInt>(x + "AnimalSaveData." + i + ".animalLevel");
                animalSavedata.animalExp = reader.Read<ScInt>(x + "AnimalSaveData." + i + ".animalExp");
                animalSavedata.weight = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".weight");
                animalSavedata.gagScore = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".gagScore");
                animalSavedata.loveScore = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".loveScore");
                animalSavedata.inventScore = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".inventScore");
                animalSavedata.animalRecord = reader.Read<AnimalRecord>(x + "AnimalSaveData." + i + ".animalRecord");
                animalSavedata.petRemainTime = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".petRemainTime");
                animalSavedata.remainSnackTime = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".remainSnackTime");
                
                animalSavedata.lastMealTime = reader.Read<DateTime>(x + "AnimalSaveData." + i + ".lastMealTime");
                animalSavedata.bSnackEat = reader.ReadArray<bool>(x + "AnimalSaveData." + i + ".bSnackEat");
                animalSavedata.currentSnackSetIndex = reader.Read<ScInt>(x + "AnimalSaveData." + i + ".currentSnackSetIndex");
                animalSavedata.petGuageAmount = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".petGuageAmount");
                animalSavedata.remainExpTime = reader.Read<ScInt>(x + "AnimalSaveData." + i + ".remainExpTime");
                animalSavedata.remainHappyTime = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".remainHappyTime");
                animalSavedata.remainUnHappyTime = reader.Read<ScFloat>(x + "AnimalSaveData." + i + ".remainUnHappyTime");
                // Optional field.
                if (ES2.Exists(SettingManager.GRADUATION_ANIMAL_SAVE_DATA_FILENAME + "?tag=" + x + "AnimalSaveData." + i + ".getLetterToday"))
                {
                    animalSavedata.getLetterToday = reader.Read<bool>(x + "AnimalSaveData." + i + ".getLetterToday");
                }
                gd.graduationAnimalDataList.Add(animalSavedata);
            }
            graduationDataList.Add(gd);
        }
    }

    public AnimalSaveData GetGraduatedAnimal(int tier, int level)
    {
        foreach (GraduationData graduationData in GraduationDataManager.instance.graduationDataList)
        {
            foreach (var animalSaveData in graduationData.graduationAnimalDataList)
            {
                // Returns the first animal, in batch and list order, whose tier matches and whose
                // level is at least the given level, or null if none does. Asking for tier 1,
                // level 10 skips a tier-1 animal at level 8.
                if (GameDataManager.Instance.gameData.animalBaseStatTable[animalSaveData.animalType].tier == tier
                    && animalSaveData.animalLevel >= level)
                {
                    return animalSaveData;
                }
            }
        }
        return null;
    }


}
