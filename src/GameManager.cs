using System;
using UnityEngine;

/// <summary>
/// Starts the main scene's game: in Start it loads the save (or its newest working backup), or
/// starts a new game when there is none. It saves when the app pauses or quits, and BackUpSave
/// saves and also keeps ten rotating backups.
/// Its Start must run before the other managers' Start, which read the loaded data.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    public GameEdition gameEdition = GameEdition.FullEdition;
    public DateTime installTime;

    // A new garden starts with this animal; a garden without animals counts as a broken save.
    static AnimalType START_ANIMAL = AnimalType.pomeranian;

    // Set once a save has loaded or a new game has started. After a failed load nothing is saved,
    // so the save files that failed to load are not overwritten with half-loaded data.
    public bool dataReady = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    void Start()
    {
        SaveLoadManager.LoadResult loadResult = SaveLoadManager.CheckAndLoadSave();
        Debug.Log("GameManager: save load result " + loadResult);

        if (loadResult == SaveLoadManager.LoadResult.loadSuccess)
        {
            dataReady = true;
        }
        else if (loadResult == SaveLoadManager.LoadResult.noSaveFile)
        {
            StartFromFirstInstall();
        }
        else
        {
            SaveLoadManager.OpenLoadErrorPopup();
        }
    }

    /// <summary>
    /// Puts every manager's saved data back to a new game's state through their own Reset
    /// methods; the animals and objects in the gardens are removed.
    /// </summary>
    public void ResetData()
    {
        ResourceManager.instance.Reset();
        CageManager.instance.Reset();
        KitchenManager.instance.Reset();
        TimeChecker.instance.Reset();
        TicketManager.instance.Reset();
        AchievementManager.instance.Reset();
        GraduationDataManager.instance.Reset();
    }

    /// <summary>
    /// A new game: everything reset (contest results too), the install time set to now, the first
    /// animal in the first garden, and saved at once.
    /// </summary>
    public void StartFromFirstInstall()
    {
        Debug.Log("GameManager: starting a new game");
        ResetData();
        ContestManager.instance.Reset();
        installTime = DateTime.Now;

        CageManager.instance.Init();
        CageManager.instance.SpawnAnimalWithCageIndex(0, START_ANIMAL, AnimalInviteType.normal);

        dataReady = true;
        BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }

    /// <summary>
    /// Saves the game, then writes the same data to the next of the ten backup files
    /// (save_backup0..9) and keeps that file's number in the BACKUP_INDEX pref, where
    /// SaveLoadManager.CheckAndLoadSave starts looking when the save does not load.
    /// </summary>
    public void BackUpSave(SaveLoadManager.SaveReason saveReason)
    {
        if (!dataReady)
        {
            Debug.LogWarning("GameManager: not saved (" + saveReason + "), the save did not load");
            return;
        }
        SaveLoadManager.Save(saveReason);

        SaveLoadManager.Add_BackUpSaveIndex();
        SaveLoadManager.Save(SaveLoadManager.SaveReason.Backup);
        PlayerPrefs.SetInt("BACKUP_INDEX", SaveLoadManager.BACKUP_INDEX);
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && dataReady)
        {
            SaveLoadManager.Save(SaveLoadManager.SaveReason.Pause);
        }
    }

    void OnApplicationQuit()
    {
        if (dataReady)
        {
            SaveLoadManager.Save(SaveLoadManager.SaveReason.Quit);
        }
    }
}
