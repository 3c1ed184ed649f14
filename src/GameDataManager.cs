/*
 * Loads the game's data tables once at startup and exposes them through a singleton. Awake uses
 * ES2Reader to read a GameData object from a bytes asset in Resources, and other components then
 * read its tables by key. Coroutines can download a spreadsheet and replace some tables in place.
 * SaveToLocal and LoadFromLocal write the manager itself to a local file and read it back.
 * GameData is only a container of tables keyed by string, enum, ScInt or ScString.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExcelToObject;
using System;

public class GameDataManager : MonoBehaviour
{
    public static GameDataManager Instance = null;
    public bool isCompleted = false;

    /// <summary>
    /// Only this class or a subclass can swap the whole object, but its tables are public fields
    /// that any caller can replace.
    /// </summary>
    public GameData gameData { get; protected set; }

    private void Awake()
    {
        // Singleton.
        if (Instance == null)
        {
            Instance = this;

        }
        else if (Instance != this)
        {
            Destroy(this);
        }

        // Runs even on a duplicate, because Destroy takes effect later; loading in Awake has the
        // tables ready by the time Start methods run.
        var settings = new ES2Settings();
        settings.saveLocation = ES2Settings.SaveLocation.Resources;

        gameData = new GameData();
        ES2Reader reader = ES2Reader.Create("Data/gamedata.bytes", settings);
        reader.Read(gameData);
    }

    public PersistantPrefKeys persistentPrefKeys;

    private void OnApplicationFocus(bool focus)
    {
        Platform.OnApplicationFocus(focus);
    }

    IEnumerator readGameDataFromWeb()
    {
        WWW web = new WWW("https://data.example/exploreGiftTable.xlsx?dl=1");

        yield return web;

        // Only the three tables read below are replaced; every other table keeps what Awake
        // loaded.
        var excelReader = new ExcelReader(web.bytes);

        gameData.animalBaseStatTable = excelReader.ReadDictionary<AnimalType, AnimalBaseStat>("animalStatTable");

        gameData.envObjectTable = excelReader.ReadDictionary<string, EnvObjData>("envObjectTable", x => x.key);
        gameData.foodTable = excelReader.ReadDictionary<string, FoodData>("foodDataTable");

        SaveToLocal();
    }

    /// <summary>
    /// Must be started as a coroutine; the yield sits outside the try because C# forbids yield
    /// return inside a try block that has a catch clause.
    /// </summary>
    public IEnumerator ReadStringSheetFromWeb(string webAdress)
    {
        WWW web = new WWW(webAdress);
        yield return web;
        try
        {
            // Printed once the download is done, before parsing starts.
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
            // Parse errors are reported, not rethrown, and tables assigned before the failing read
            // stay replaced.
            SettingMenuUIController.instance.PrintLoadingStringSheetFromWeb_Message("Error:" + e.ToString());
        }
    }

    public void SaveToLocal()
    {
        ES2Writer writer = ES2Writer.Create("gameData.gd");

        // Writes the manager instance, not gameData alone; LoadFromLocal reads the same file back
        // into Instance.
        writer.Write(Instance);

        writer.Save(false);
        
        Debug.Log("GameData Saved From Web");
    }
    public void LoadFromLocal()
    {
        ES2Reader reader = ES2Reader.Create("gameData.gd");
        reader.Read(Instance);
    }


}

public class GameData
{
    public Dictionary<string,KeyStringPair> NPCNameDictionary;
    public List<KeyStringPair> RandomTextList;
    public List<KeyStringPair> SequancialTextList;
    public Dictionary<string, KeyStringPair> TextDictionary;

    public List<KeyStringPair> animalNameList;

    public Dictionary<string, RandomRewardData> randomRewardBoxTable;
    public Dictionary<string,ShopItemData> specialOfferItemData;

    public Dictionary<string, ShopItemData> cardCollectionData;
    public Dictionary<string, ShopItemData> teacherCardCollectionData;
    public Dictionary<string, ShopItemData> resourceItemData;
    public Dictionary<string, ShopItemData> costumeShopItemData;

    public Dictionary<string, RewardBox> rewardBoxTable;
    public Dictionary<string, FieldData> fieldDataTable;
    public Dictionary<AnimalType, AnimalBaseStat> animalBaseStatTable; //Key가 AnimalType인 Dictionary

    public List<NPCAnimalData> weightContestAnimalList;
    public List<NPCAnimalData> loveContestAnimalList;
    public List<NPCAnimalData> gagContestAnimalList;
    public List<NPCAnimalData> inventContestAnimalList;

    public Dictionary<string, EnvObjData> envObjectTable;
    public Dictionary<string, FoodData> foodTable;
    public Dictionary<string, MealData> mealTable;
    public Dictionary<string, SnackData> snackTable;
    public Dictionary<string, SnackSetData> snackSetTable;
    public Dictionary<string, CandyData> candyTable;

    public Dictionary<string, CostumeSetData> costumeSetTable;
    public Dictionary<string, CostumePartData> costumePartTable;

    public Dictionary<ScInt, QuestData> questDictionary;

    public List<EventDialogData> EventDialogList;


    public Dictionary<ScString,AchievementData> AchievementTable;

    public Dictionary<string, ScreenShotItemData> ScreenShotItemTable;

    public Dictionary<int, PlatformLocalNotificationData> PlatformLocalNotificationTable;
}
