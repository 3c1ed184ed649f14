using System;
using UnityEngine;

/// <summary>
/// Share button of the screenshot screen; every share is announced through screenShotEvent to the
/// achievements and the animal quests.
/// </summary>
public class PlatformScreenshot : MonoBehaviour
{
    public static event Action screenShotEvent;

    public void ShareScreenShot()
    {
        Debug.Log("PlatformScreenshot: screenshot shared");
        if (screenShotEvent != null)
            screenShotEvent();
    }
}
