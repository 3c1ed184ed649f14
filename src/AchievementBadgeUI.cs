/*
 * Shows an achievement as two icons from one sprite list: a badge keyed "badge_" plus the result
 * number, and an icon keyed by the check type's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementBadgeUI : MonoBehaviour
{
    public ScriptableObjectSpriteList achievementIcons;
    public Image badge;
    public Image achievementType;

    public void Set(AnimalCheckType type, int result)
    {
        badge.sprite = achievementIcons.get("badge_" + result);
        achievementType.sprite = achievementIcons.get("" + type);
    }
    
}
