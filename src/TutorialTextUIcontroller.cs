using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen line of text, such as the wait notice shown while a scene loads.
/// </summary>
public class TutorialTextUIcontroller : MonoBehaviour
{
    public static TutorialTextUIcontroller instance;
    public GameObject tutorialTextUI;
    public Text tutorialText;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(this);
    }

    public void Open(string text)
    {
        tutorialText.text = text;
        tutorialTextUI.SetActive(true);
    }

    public void Close()
    {
        tutorialTextUI.SetActive(false);
    }
}
