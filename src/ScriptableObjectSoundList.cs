using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Sound/SoundList", order = 1)]
public class ScriptableObjectSoundList : ScriptableObject
{
    public List<AudioClip> soundList = new List<AudioClip>();

    /// <summary>
    /// Looks a clip up by asset name; the first match wins, and null is returned when no clip has
    /// that name.
    /// </summary>
    public AudioClip get(string clipName)
    {
        foreach (AudioClip clip in soundList)
        {
            if (clip.name == clipName)
            {
                return clip;
            }
        }
        return null;
    }
}
