/*
 * Fills a contest slot from one ContestType: the stat icon, a localized "enter contest" title, a
 * background sprite, and an optional tutorial lock keyed to that contest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestScheduleSlot : MonoBehaviour
{
    public ScriptableObjectSpriteList statSpriteList;
    public Image contestIconImage;
    public Text title;
    public TutorialLock tutorialLock;
    public ScriptableObjectSpriteList contestBGSprightList;
    public Image ContestBG;


    public void Set(ContestType contestType)
    {
        contestIconImage.sprite = statSpriteList.get("stat_" + contestType);
       
        // The localized type name and the localized word for contest are joined with a space, and
        // that phrase is passed as the argument of the enterContest text.
        title.text = TextHelper.GetText("enterContest", TextHelper.GetText(contestType.ToString()) + " " + TextHelper.GetText("contest"));

        // The lock is optional; when present, its key becomes "contestSlot_" plus the type name
        // and the component is switched on.
        if (tutorialLock != null)
        {
            tutorialLock.menuKey = "contestSlot_" + contestType.ToString();
            tutorialLock.enabled = true;
        }
        ContestBG.sprite = contestBGSprightList.get("Contest_" + contestType.ToString());

    }
}
