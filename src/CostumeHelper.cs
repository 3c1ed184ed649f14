using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Costume part keys are "partName#colorIndex"; these helpers turn inventory keys into names, save
/// data and per-set collection summaries.
/// </summary>
public static class CostumeHelper
{
    /// <summary>
    /// "hat#1" gives the text of the colour name followed by the text of the part.
    /// </summary>
    public static string GetCostumePartName(string partsKeyAndColorIndex)
    {
        string[] split = partsKeyAndColorIndex.Split('#');
        CostumePartData partData = GameDataManager.Instance.gameData.costumePartTable[split[0]];
        return TextHelper.GetText(partData.colorName[ColorIndex(split)]) + " " + TextHelper.GetText(split[0]);
    }

    public static CostumePartSaveData GetCostumePartSaveData(string partsKeyAndColorIndex)
    {
        string[] split = partsKeyAndColorIndex.Split('#');
        CostumePartSaveData saveData = new CostumePartSaveData();
        saveData.partName = split[0];
        saveData.colorCode = GameDataManager.Instance.gameData.costumePartTable[split[0]].colorCode[ColorIndex(split)];
        return saveData;
    }

    /// <summary>
    /// Every costume set with the owned count of each of its parts; a part not owned counts 0 and
    /// keeps colour index 0.
    /// </summary>
    public static Dictionary<string, CostumeSetUIData> Get_OnCollectingCostumeSetDic()
    {
        Dictionary<string, CostumeSetUIData> result = new Dictionary<string, CostumeSetUIData>();
        foreach (var set in GameDataManager.Instance.gameData.costumeSetTable)
        {
            result.Add(set.Key, MakeSetUIData(set.Value));
        }
        return result;
    }

    /// <summary>
    /// The same, for the sets of one animal type only.
    /// </summary>
    public static Dictionary<string, CostumeSetUIData> Get_OnCollectingCostumeSetDic(AnimalType animalType)
    {
        Dictionary<string, CostumeSetUIData> result = new Dictionary<string, CostumeSetUIData>();
        foreach (var set in GameDataManager.Instance.gameData.costumeSetTable)
        {
            if (set.Value.animalType == animalType)
                result.Add(set.Key, MakeSetUIData(set.Value));
        }
        return result;
    }

    static CostumeSetUIData MakeSetUIData(CostumeSetData setData)
    {
        CostumeSetUIData uiData = new CostumeSetUIData();
        foreach (string part in setData.includedParts)
        {
            uiData.partsData[part] = 0;
            uiData.lastItemsColorCodeIndex[part] = 0;
        }
        foreach (var item in ResourceManager.instance.CostumePart_Inventory)
        {
            if (item.Value <= 0)
                continue;
            string[] split = ((string)item.Key).Split('#');
            if (!uiData.partsData.ContainsKey(split[0]))
                continue;
            uiData.partsData[split[0]] += item.Value;
            uiData.lastItemsColorCodeIndex[split[0]] = ColorIndex(split);
            uiData.totalCount += item.Value;
        }
        return uiData;
    }

    static int ColorIndex(string[] split)
    {
        int index;
        int.TryParse(split[split.Length - 1], out index);
        return index;
    }
}
