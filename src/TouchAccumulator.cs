/*
 * Counts jump touches and reports them as touches per second since the last Reset.
 */
using UnityEngine;

public class TouchAccumulator
{
    private int touchNum = 0;
    private float elaspedTime = 0.0f;
    private float startTime = 0.0f;
    private bool isUser = false;

    public void Touched()
    {
        // An auto-mode user touch counts 10 with a teacher or 7 without; every other touch counts
        // 1.
        if (ContestManager.instance.autoMode == true && isUser == true)
        {
            if (ContestManager.instance.hasTeacher == true)
            {
                touchNum += 10;
            }
            else
            {
                touchNum += 7;
            }
        }
        else
        {
            touchNum += 1;
        }
    }

    public void SetIsUser(bool bUser)
    {
        this.isUser = bUser;
    }

    public float GetAverageTouchNum()
    {
        elaspedTime = Time.timeSinceLevelLoad - startTime;
        // Elapsed time is floored to one second, so 3 touches 0.4 s after Reset give 3, not 7.5;
        // 20 touches over 4 s give 5.
        if(elaspedTime < 1.0)
        {
            elaspedTime = 1.0f;
        }
        return (float)touchNum / elaspedTime;
    }

    public void Reset()
    {
        touchNum = 0;
        elaspedTime = 0.0f;
        // Uses the level-load clock, the same one GetAverageTouchNum reads.
        startTime = Time.timeSinceLevelLoad;
    }

}
