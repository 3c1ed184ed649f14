/*
 * Lets the player browse MusicBoxManager's track list by index, play an unlocked track, and buy
 * levels with gold. Each action calls UpdateUI, which redraws from the manager's state. Playing a
 * track or levelling up also raises musicChangeEvent or the level-up effect, then autosaves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music box popup: browse the tracks, play an unlocked one as the garden BGM, and level the box
/// up with gold to unlock more.
/// </summary>
public class MusicBoxUIController : MonoBehaviour
{
    public static MusicBoxUIController instance;

    /// <summary>Raised with the track's name when the player plays a track.</summary>
    public static event Action<string> musicChangeEvent;

    public GameObject MusicBoxUI;
    public Text musicTitleText;
    public Text musicBoxLevelText;
    public GameObject lockedMark;
    public Text unlockLevelText;
    public GameObject playingMark;
    public GameObject levelUpBtn;
    public Text levelUpPriceText;

    int currentIndex;

    void Awake()
    {
        instance = this;
    }

    public void open()
    {
        MusicBoxUI.SetActive(true);
        // IndexOf returns -1 when the selected track is not in the list, and Max turns that into
        // 0.
        currentIndex = Mathf.Max(0, Array.IndexOf(MusicBoxManager.instance.musicList, MusicBoxManager.instance.selectedMusic));
        UpdateUI();
    }

    public void Close()
    {
        MusicBoxUI.SetActive(false);
    }

    public void OnClicked_Right()
    {
        // The index wraps forward. With 5 tracks, 4 becomes 0.
        currentIndex = (currentIndex + 1) % MusicBoxManager.instance.musicList.Length;
        UpdateUI();
    }

    public void OnClicked_Left()
    {
        // Adding the length before subtracting keeps the % operand non-negative. With 5 tracks, 0
        // becomes (0+5-1)%5 = 4.
        currentIndex = (currentIndex + MusicBoxManager.instance.musicList.Length - 1) % MusicBoxManager.instance.musicList.Length;
        UpdateUI();
    }

    public void OnClicked_Play()
    {
        // A locked track is not played. The popup shows the level it needs.
        if (!MusicBoxManager.instance.IsUnlocked(currentIndex))
        {
            msgPopupUIController.instance.open(TextHelper.GetText("MusicBox_locked", MusicBoxManager.instance.musicUnlockLevel[currentIndex]));
            return;
        }
        string title = MusicBoxManager.instance.musicList[currentIndex];
        MusicBoxManager.instance.SelectMusic(title);
        if (musicChangeEvent != null)
        {
            musicChangeEvent(title);
        }
        UpdateUI();
        // The choice is saved, because selectedMusic is part of the saved music-box state.
        GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
    }

    public void OnClicked_LevelUp()
    {
        // At max level there is no next price, so no popup opens.
        if (MusicBoxManager.instance.IsMaxLevel())
        {
            return;
        }
        // LevelUp is passed as the callback of the confirm popup.
        msgPopupUIController.instance.openYesNoResourcePopup(TextHelper.GetText("MusicBox_levelUp"), ResourceType.gold, MusicBoxManager.instance.GetLevelUpPrice(), LevelUp);
    }

    void LevelUp()
    {
        // Checked again on confirm, since the gold may have changed while the popup was open.
        if (ResourceManager.instance.IsEnoughResource(ResourceType.gold, MusicBoxManager.instance.GetLevelUpPrice()))
        {
            // Gold is spent before LevelUp, because GetLevelUpPrice reads the current level.
            // Reversed, it would charge the next level's price.
            ResourceManager.instance.spendGold(MusicBoxManager.instance.GetLevelUpPrice());
            MusicBoxManager.instance.LevelUp();
            SoundManager.instance.PlayFx("fx_levelup");
            UpdateUI();
            GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("NotEnough_gold"));
        }
    }

    void UpdateUI()
    {
        MusicBoxManager manager = MusicBoxManager.instance;
        string title = manager.musicList[currentIndex];
        bool unlocked = manager.IsUnlocked(currentIndex);

        musicTitleText.text = TextHelper.GetText(title);
        musicBoxLevelText.text = TextHelper.GetText("MusicBox_level", (int)manager.musicBoxLevel);
        lockedMark.SetActive(!unlocked);
        unlockLevelText.text = unlocked ? string.Empty : TextHelper.GetText("MusicBox_locked", manager.musicUnlockLevel[currentIndex]);
        playingMark.SetActive(title == manager.selectedMusic);

        levelUpBtn.SetActive(!manager.IsMaxLevel());
        // At max level GetLevelUpPrice would index past levelUpPrice, so the price is read only
        // below it. For example, level 4 with 3 prices would read index 3.
        levelUpPriceText.text = manager.IsMaxLevel() ? string.Empty : manager.GetLevelUpPrice().ToString();
    }
}
