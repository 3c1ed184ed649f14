using System.Collections;
using UnityEngine;
using ExcelToObject;
using System;

// The part of GameDataManager that waits on the settings menu, the web fetch and Platform's focus
// handling; it joins GameDataManager.cs when they build.
public partial class GameDataManager
{
    private void OnApplicationFocus(bool focus)
    {
        Platform.OnApplicationFocus(focus);
    }

    /// <summary>
    /// Replaces only the animal stat, environment object and food tables, then writes the manager
    /// to local storage.
    /// </summary>
    IEnumerator readGameDataFromWeb()
    {
        WWW web = new WWW("https://data.example/exploreGiftTable.xlsx?dl=1");

        yield return web;

        var excelReader = new ExcelReader(web.bytes);

        gameData.animalBaseStatTable = excelReader.ReadDictionary<AnimalType, AnimalBaseStat>("animalStatTable");

        gameData.envObjectTable = excelReader.ReadDictionary<string, EnvObjData>("envObjectTable", x => x.key);
        gameData.foodTable = excelReader.ReadDictionary<string, FoodData>("foodDataTable");

        SaveToLocal();
    }

    public IEnumerator ReadStringSheetFromWeb(string webAdress)
    {
        WWW web = new WWW(webAdress);
        yield return web;
        // Tables are assigned one at a time, so an exception part way leaves the earlier sheets
        // already replaced. Any exception is shown as text in the settings menu instead of
        // propagating.
        try
        {
            // This message is printed before parsing starts, so it only means the download
            // returned.
            SettingMenuUIController.instance.PrintLoadingStringSheetFromWeb_Message("StringSheet Loading Finished");
            var excelReader = new ExcelReader(web.bytes);

            gameData.NPCNameDictionary = excelReader.ReadDictionary<string, KeyStringPair>("NPCName", x => x.key);
            gameData.RandomTextList = excelReader.ReadList<KeyStringPair>("RandomText");
            gameData.SequancialTextList = excelReader.ReadList<KeyStringPair>("SequencialText");
            gameData.TextDictionary = excelReader.ReadDictionary<string, KeyStringPair>("Text", x => x.key);
            SettingMenuUIController.instance.PrintLoadingStringSheetFromWeb_Message("StringSheet Parse Finished");
        }
        catch (Exception e)
        {
            SettingMenuUIController.instance.PrintLoadingStringSheetFromWeb_Message("Error:" + e.ToString());
        }
    }
}
