/*
 * Shows one of two tutorial arrow objects and, every frame until stopped, turns this object toward
 * a target and stretches its z scale to match the distance. StartTutorial picks the arrow and
 * starts the per-frame loop. EndTutorial stops every coroutine on this component and hides both
 * arrows.
 */
using UnityEngine;
using System.Collections;

public class AnimalEventTutorial : MonoBehaviour {
    public GameObject toturialArrow_normal;
    public GameObject toturialArrow_inverse;
    GameObject toturialArrow;
    IEnumerator DrawArrowCoroutine;

    // Use this for initialization
    void Awake () {
        toturialArrow_normal.SetActive(false);
        toturialArrow_inverse.SetActive(false);
    }


    public void StartTutorial(Transform destTransform, bool inverse) {
        if (inverse) {
            toturialArrow = toturialArrow_inverse;
        } else {
            toturialArrow = toturialArrow_normal;
        }

        DrawArrowCoroutine = DrawArrow(destTransform);
        StartCoroutine(DrawArrowCoroutine);
    }

    /// <summary>
    /// Runs until EndTutorial calls StopAllCoroutines. For example, a target 4 units away gives a
    /// local scale of (1, 1, 4).
    /// </summary>
    IEnumerator DrawArrow(Transform destTransform) {
        toturialArrow.SetActive(true);
        // increase
        while (true) {
            float dist = Vector3.Distance(transform.position, destTransform.position);
            transform.localScale = new Vector3(1f, 1f, dist);
            transform.LookAt(destTransform.position);
            yield return null;
        }
    }


    public void EndTutorial() {
        StopAllCoroutines();
        toturialArrow_normal.SetActive(false);
        toturialArrow_inverse.SetActive(false);
    }
}
