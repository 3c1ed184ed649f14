using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward pop-up showing a resource icon and the amount gained.
/// </summary>
public class DropUI : MonoBehaviour
{
    public Image rewardIcon;
    public Text amountText;
    public ScriptableObjectSpriteList resourceIconList;

    public void renderReword(ResourceType resourceType, int num)
    {
        rewardIcon.sprite = resourceIconList.get(resourceType.ToString());
        amountText.text = "+" + num;
    }
}
