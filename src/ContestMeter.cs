/*
 * Holds a point total shown as a gauge fill ratio and as whole-number text, and Init must run
 * before any points are added.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestMeter : MonoBehaviour
{
    public float currentPoint;
    
    float defaultAddPoint;
    float maxPoint;

    public Image gaugeImage;
    public Text pointText;

    public void Init(float defaultAddPoint, float maxPoint)
    {
        this.defaultAddPoint = defaultAddPoint;
        this.maxPoint = maxPoint;
        currentPoint = 0;

        UpdateUI();
    }

    public void AddDefaultPoint() => AddPoint(defaultAddPoint);

    public void AddPoint(float point)
    {
        currentPoint += point;

        UpdateUI();
    }

    void UpdateUI()
    {
        // For example, 30 of 120 points gives a fill of 0.25.
        gaugeImage.fillAmount = currentPoint / maxPoint;
        pointText.text = currentPoint.ToString("N0");
    }
    
}
