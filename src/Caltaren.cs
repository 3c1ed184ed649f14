/*
 * Plays a music track and raises bitEvent with a running beat index each time the play time passes
 * the next beat time. It raises musicEnd once the counted time reaches the track length. Play time
 * is summed from frame deltas rather than read from the audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Caltaren : MonoBehaviour
{
    public event System.Action<int> bitEvent;

    float offset;
    float interval;
    float musicLength;
    float currentPlayTime;
    int currentBitNum;
    IEnumerator checkBitIEnumerator;

    public event System.Action musicEnd;

    public void StartMusicAndBit(string musicStr, float offsetTime, float intervalTime)
    {
        currentBitNum = 0;
        currentPlayTime = 0;
        interval = intervalTime;
        offset = offsetTime;

        musicLength = SoundManager.instance.GetMusicPlayLength(musicStr);

        SoundManager.instance.PlayMusic(musicStr, SoundManager.StartMode.Immediately);

        checkBitIEnumerator = CheckBit();
        StartCoroutine(checkBitIEnumerator);
    }

    public void EndMusicAndBit()
    {
        StopCoroutine(checkBitIEnumerator);
        SoundManager.instance.StopMusic(0.5f);
    }

    /// <summary>
    /// With offset 0.5 and interval 0.4, beat 3 falls at 1.7 seconds.
    /// </summary>
    public float GetBitTimeByIndex(int index) => index * interval + offset;

    public float GetCurrentPlayTime() => currentPlayTime;

    /// <summary>
    /// The result turns negative once the beat has passed.
    /// </summary>
    public float GetRemainTimeToIndexBit(int indexBit) => GetBitTimeByIndex(indexBit) - currentPlayTime;

    IEnumerator CheckBit()
    {
        while (currentPlayTime < musicLength)
        {
            // At most one beat fires per frame, so after a long frame the remaining beats fire on
            // the frames that follow.
            if(currentPlayTime > currentBitNum * interval + offset)
            {
                if(bitEvent != null) bitEvent(currentBitNum);
                currentBitNum++;
            }

            currentPlayTime += Time.deltaTime;

            yield return null;
        }

        if(musicEnd != null) musicEnd();
    }

    public float GetIntervalTime() => interval;

    public int GetCurrentBitNum() => currentBitNum;
    
}
