// Stand-in for the Unity engine's audio: nothing is heard; each clip played is written to the log.
namespace UnityEngine
{
    /// <summary>A blank clip: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float startTime;
        bool playing;

        public AudioClip clip;
        public float volume = 1f;

        /// <summary>Playing from Play until Stop or until the clip's length has passed in game time.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && Time.time < startTime + clip.length; }
        }

        /// <summary>Writes the clip to the log; a disabled source plays nothing, as in Unity.</summary>
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            startTime = Time.time;
            if (clip != null) Debug.Log("Sound: " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
