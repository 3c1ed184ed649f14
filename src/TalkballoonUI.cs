/*
 * Shows a text balloon for a set time, four seconds by default, and hides it when a per-frame
 * countdown runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalkballoonUI : MonoBehaviour
{
    static float DEFAULT_OPEN_TIME = 4f;

    float remaintime;
    public GameObject TalkBalloonUI;
    public Text message;

    // Use this for initialization
    public void Start()
    {
        TalkBalloonUI.SetActive(false);
    }



    public void Open(string str)
    {
        Open(str, DEFAULT_OPEN_TIME);
    }

    public void Open(string str, float diplayTime)
    {
        TalkBalloonUI.SetActive(true);
        message.text = str;
        remaintime = diplayTime;

        // Stopping all coroutines first means a new message restarts the timer rather than running
        // a second one.
        StopAllCoroutines();
        StartCoroutine("timer");
    }

    public void Close()
    {
        TalkBalloonUI.SetActive(false);
    }

    IEnumerator timer()
    {
        // A display time of zero or less closes the balloon as soon as the coroutine starts.
        while (remaintime >= float.Epsilon)
        {
            remaintime = remaintime - Time.deltaTime;
            yield return null;
        }

        Close();
    }
}
