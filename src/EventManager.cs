using UnityEngine;

/// <summary>Counts the animal events running in the garden.</summary>
public class EventManager : MonoBehaviour
{
    public static EventManager Instance;

    public int onGoingEventNum;

    void Awake()
    {
        Instance = this;
    }

    public void AddEvent()
    {
        onGoingEventNum++;
    }

    public void removeEvent()
    {
        onGoingEventNum--;
    }
}
