using UnityEngine;

/// <summary>
/// Records one finger's swipe: the start position, its offset from that start, and a flag set when
/// the finger lifts.
/// </summary>
public class TouchInputManager : MonoBehaviour
{
    public Vector2 startPos;
    public Vector2 direction;
    public bool directionChosen;
    public float TouchTime;
    private void Update()
    {
        // Track a single touch as a direction control.
        if (Input.touchCount > 0)
        {
            // Only the first touch is read; other fingers are ignored.
            Touch touch = Input.GetTouch(0);

            // Handle finger movements based on touch phase.
            switch (touch.phase)
            {
                // Record initial touch position.
                case TouchPhase.Began:
                    startPos = touch.position;
                    directionChosen = false;
                    break;

                // Determine direction by comparing the current touch position with the initial one.
                case TouchPhase.Moved:
                    // This is the offset from the start, not a per-frame delta. It is not reset on
                    // Began, so a tap with no movement keeps the previous direction.
                    direction = touch.position - startPos;
                    break;

                // Report that a direction has been chosen when the finger is lifted.
                case TouchPhase.Ended:
                    directionChosen = true;
                    break;

            }
        }

        if (directionChosen)
        {
        }
    }
}
