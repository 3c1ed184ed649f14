using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Covers a menu button with lockGO while the menu named menuKey is still locked by the
/// tutorial; a tap on the cover tells the player what it waits for: the tutorial, or once that is
/// finished (only the costume menus stay locked) the day after it.
/// </summary>
public class TutorialLock : MonoBehaviour
{
    public static List<TutorialLock> enabledLocks = new List<TutorialLock>();

    public string menuKey;
    public GameObject lockGO;

    void OnEnable()
    {
        enabledLocks.Add(this);
        // A lock woken before the TutorialManager is refreshed by its Start.
        if (TutorialManager.instance != null)
            UpdateLock();
    }

    void OnDisable()
    {
        enabledLocks.Remove(this);
    }

    public void UpdateLock()
    {
        lockGO.SetActive(TutorialManager.instance.IsMenuLocked(menuKey));
    }

    public void OnClickLocked()
    {
        LockConditionUIController.instance.OpenLockMode(TextHelper.GetText(TutorialManager.instance.finished_costumeOpenQuest ? "costumeShopWillOpenLaterMsg" : "tutorialLockedMenuMsg"));
    }
}
