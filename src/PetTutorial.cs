/*
 * Shows the pet tutorial object only when TutorialManager reports the pet tutorial as enabled and
 * the current touch mode is stroke. It hides the object on EndTutorial, or on any switch to
 * another touch mode while this component is enabled.
 */
using UnityEngine;

public class PetTutorial : MonoBehaviour {
    public GameObject PetTutorialGO;

    private void OnEnable() {
        InputManager.touchModeEvent += OnTouchMode;
    }

    private void OnDisable() {
        InputManager.touchModeEvent -= OnTouchMode;
    }

    private void Awake() {
        PetTutorialGO.SetActive(false);
    }

    public void StartTutorial() {
        if (TutorialManager.instance.IsPetTutorialEnable() && InputManager.touchMode == TouchMode.stroke) {
            PetTutorialGO.SetActive(true);
        }
    }

    public void EndTutorial() {
        PetTutorialGO.SetActive(false);
    }

    private void OnTouchMode(TouchMode touchmode) {
        if (touchmode != TouchMode.stroke) {
            PetTutorialGO.SetActive(false);
        }
    }
}
