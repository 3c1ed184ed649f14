/*
 * Routes interactable through this wrapper so that every listed GrayImageUI is greyed or restored
 * along with the button, while onClick passes through to the wrapped button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that greys its images while it cannot be pressed.
/// </summary>
public class GrayDisableButton : MonoBehaviour
{
    public Button button;
    public GrayImageUI[] grayImages = new GrayImageUI[0];

    public Button.ButtonClickedEvent onClick
    {
        get { return button.onClick; }
    }

    public bool interactable
    {
        get { return button.interactable; }
        set
        {
            // Setting the Button's interactable directly skips this loop and leaves the images'
            // colours out of step.
            button.interactable = value;
            foreach (GrayImageUI grayImage in grayImages)
            {
                if (value)
                    grayImage.setNormal();
                else
                    grayImage.setGray();
            }
        }
    }
}
