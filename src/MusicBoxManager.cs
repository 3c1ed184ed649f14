using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The garden's music box: its level unlocks more tracks, and the selected track is the garden BGM.
/// Level and selected track are saved (ES2UserType_MusicBoxManager).
/// </summary>
public class MusicBoxManager : MonoBehaviour
{
    public static MusicBoxManager instance;

    public ScInt musicBoxLevel = 1;
    public string selectedMusic = "BGM_main";

    /// <summary>Track names (BGM names of SoundManager), each with the music-box level that unlocks it.</summary>
    public string[] musicList = new string[] { "BGM_main", "BGM_picnic", "BGM_waltz", "BGM_march", "BGM_lullaby" };
    public int[] musicUnlockLevel = new int[] { 1, 1, 2, 3, 4 };

    /// <summary>Gold price to go from level i+1 to level i+2; the max level is its length + 1.</summary>
    public static ScInt[] levelUpPrice = new ScInt[] { 500, 1500, 3000 };

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PlayBGM();
    }

    public void PlayBGM()
    {
        SoundManager.instance.PlayMusic(selectedMusic, SoundManager.StartMode.FadeIn_Start);
    }

    public bool IsUnlocked(int musicIndex)
    {
        return musicBoxLevel >= musicUnlockLevel[musicIndex];
    }

    public List<string> GetAvailableMusicList()
    {
        List<string> available = new List<string>();
        for (int i = 0; i < musicList.Length; i++)
        {
            if (IsUnlocked(i))
            {
                available.Add(musicList[i]);
            }
        }
        return available;
    }

    /// <summary>A random unlocked track, such as the one an animal asks for in a music quest.</summary>
    public string GetRandomTitle()
    {
        List<string> available = GetAvailableMusicList();
        return available[Random.Range(0, available.Count)];
    }

    public void SelectMusic(string title)
    {
        selectedMusic = title;
        PlayBGM();
    }

    public bool IsMaxLevel()
    {
        return musicBoxLevel >= levelUpPrice.Length + 1;
    }

    public int GetLevelUpPrice()
    {
        return levelUpPrice[musicBoxLevel - 1];
    }

    public void LevelUp()
    {
        musicBoxLevel = musicBoxLevel + 1;
    }
}
