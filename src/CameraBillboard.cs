using UnityEngine;

/// <summary>
/// Turns the object to face the main camera every frame; in UI mode (a portrait copy drawn in a
/// panel) it faces straight ahead instead.
/// </summary>
public class CameraBillboard : MonoBehaviour
{
    public bool UImode;

    void LateUpdate()
    {
        if (UImode)
            transform.localRotation = Quaternion.identity;
        else
            transform.rotation = Camera.main.transform.rotation;
    }
}
