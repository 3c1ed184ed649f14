/*
 * Turns a light object on when dance time starts and off when it ends, keeping it off from Awake
 * until then.
 */
using UnityEngine;

public class EnvObjectLightOnOff : MonoBehaviour {

    public GameObject lightGO;
    // Use this for initialization
    void Awake () {
        lightGO.SetActive(false);
	}

    /// <summary>
    /// Events are heard only while enabled, so a light disabled during dance time keeps its state
    /// after re-enabling until the next start or end event.
    /// </summary>
    void OnEnable()
    {
        DanceTimeManager.dancetimeStartEvent += this.LightOn;
        DanceTimeManager.dancetimeEndEvent += this.LightOff;
    }


    void OnDisable()
    {
        DanceTimeManager.dancetimeStartEvent -= this.LightOn;
        DanceTimeManager.dancetimeEndEvent -= this.LightOff;
    }



    void LightOn()
    {
        lightGO.SetActive(true);
    }

    void LightOff()
    {
        lightGO.SetActive(false);
    }

}
