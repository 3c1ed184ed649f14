/*
 * Compact contest slot showing only the stat icon and a plain title: the localized type name, a
 * space, then the localized word for contest.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestScheduleSlotSmall : MonoBehaviour
{
    public ScriptableObjectSpriteList statSpriteList;
    public Image contestIconImage;
    public Text title;

    public void Set(ContestType contestType)
    {
        contestIconImage.sprite = statSpriteList.get("stat_" + contestType);
        title.text = TextHelper.GetText(contestType.ToString()) + " " + TextHelper.GetText("contest");
    }
}
