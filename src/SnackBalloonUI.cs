/*
 * Shows a two-slot snack balloon. Its icons are looked up by name in a sprite list, and its check
 * marks follow the eaten flags. Opening it first closes the TalkballoonUI on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnackBalloonUI : MonoBehaviour {
    public GameObject snackBalloonUI;
    public Image[] itemIcon;            //  [0]: basket   [1] : bucket
    public Image[] checkMark;           //  [0]: basket   [1] : bucket
    public ScriptableObjectSpriteList itemIconList;


    void Start () {
        snackBalloonUI.SetActive(false);
    }

    public void Open(string[] snackStr, bool[] bEat) {
        GetComponent<TalkballoonUI>().Close();
        snackBalloonUI.SetActive(true);
        UpdateUI(snackStr, bEat);
    }

    /// <summary>
    /// Both arrays need at least two entries, and only the first two are read.
    /// </summary>
    public void UpdateUI(string[] snackStr, bool[] bEat) {
        itemIcon[0].sprite = itemIconList.get(snackStr[0]);
        itemIcon[1].sprite = itemIconList.get(snackStr[1]);
        checkMark[0].enabled = bEat[0];
        checkMark[1].enabled = bEat[1];
    }

    public void Close() {
        snackBalloonUI.SetActive(false);
    }

    void Update () {
		
	}
}
