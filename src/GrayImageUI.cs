using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out the Image on the same object (locked or empty items) and brings its colour back.
/// </summary>
public class GrayImageUI : MonoBehaviour
{
    // Share of the colour's brightness kept when grey, so a grey item also reads as dimmed.
    static float GRAY_BRIGHTNESS = 0.6f;

    Color normalColor;
    bool isGray = false;

    public void setGray()
    {
        Image image = GetComponent<Image>();
        if (!isGray)
        {
            normalColor = image.color;
            isGray = true;
        }
        float luminance = (0.299f * normalColor.r + 0.587f * normalColor.g + 0.114f * normalColor.b) * GRAY_BRIGHTNESS;
        image.color = new Color(luminance, luminance, luminance, normalColor.a);
    }

    public void setNormal()
    {
        if (isGray)
        {
            GetComponent<Image>().color = normalColor;
            isGray = false;
        }
    }
}
