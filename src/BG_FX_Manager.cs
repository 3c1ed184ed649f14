/*
 * Plays seasonal background effect prefabs at the current cage's position, loading each from
 * Resources by the current season's name. A season change rebuilds the persistent effect, and each
 * rebuild replaces the old one instead of stacking a new one on top.
 */
using UnityEngine;

/// <summary>
/// Background effects of the season over the current garden: a persistent one (kept until the
/// garden or season changes) and a temporary one for special scenes.
/// </summary>
public class BG_FX_Manager : MonoBehaviour
{
    public static BG_FX_Manager instance;

    public float temporaryFXTime = 10f;

    GameObject persistantFX;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The manager subscribes only while enabled, so a disabled manager ignores season changes.
    /// </summary>
    void OnEnable()
    {
        ScheduleManager.seasonChangeEvent += OnSeasonChange;
    }

    void OnDisable()
    {
        ScheduleManager.seasonChangeEvent -= OnSeasonChange;
    }

    void OnSeasonChange(SeasonType season, float fadeTime)
    {
        PlayCurrentCageSeasonPersistantFX();
    }

    public void PlayCurrentCageSeasonPersistantFX()
    {
        // Destroying the previous instance first keeps at most one persistent effect alive.
        if (persistantFX != null)
        {
            Destroy(persistantFX);
        }
        SeasonType season = ScheduleManager.instance.GetCurrentSeason();
        GameObject prefab = Resources.Load("FX/BG/BG_FX_Persistant_" + season.ToString()) as GameObject;
        persistantFX = Instantiate(prefab, CageManager.instance.GetCurrentCage().transform.position, Quaternion.identity);
    }

    public void PlaySeasonTemporaryFX()
    {
        SeasonType season = ScheduleManager.instance.GetCurrentSeason();
        GameObject prefab = Resources.Load("FX/BG/BG_FX_Temporary_" + season.ToString()) as GameObject;
        GameObject fx = Instantiate(prefab, CageManager.instance.GetCurrentCage().transform.position, Quaternion.identity);
        // Each call spawns its own instance, which is destroyed temporaryFXTime seconds later, so
        // overlapping calls show several at once.
        Destroy(fx, temporaryFXTime);
    }
}
