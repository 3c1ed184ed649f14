using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user pet's progress toward the goal in the love contest.
/// </summary>
public class LoveContesPointGuageUIController : MonoBehaviour
{
    public static LoveContesPointGuageUIController instance;

    public Image guageImage;
    public Text pointText;

    float goalPoint;

    void Awake()
    {
        instance = this;
    }

    public void Init(float goalPoint)
    {
        this.goalPoint = goalPoint;
        UpdateUI(0);
    }

    public void UpdateUI(float currentPoint)
    {
        guageImage.fillAmount = currentPoint / goalPoint;
        pointText.text = currentPoint.ToString("N0") + "/" + goalPoint.ToString("N0");
    }
}
