// Stand-in for the Unity engine's animation: clips are blank (a name, a length, events), nothing moves;
// an Animator remembers the state it was last told to play on each layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>The controller's states, one clip each, named as the state; the first is the default state.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, string> states = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        /// <summary>Plays the state on the layer (layer -1: the first); the state is remembered, nothing moves.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            states[layer < 0 ? 0 : layer] = stateName;
        }

        /// <summary>Back to the default states.</summary>
        public void Rebind()
        {
            states.Clear();
        }

        string State(int layer)
        {
            if (states.TryGetValue(layer, out string state)) return state;
            AnimationClip[] clips = runtimeAnimatorController?.animationClips;
            return layer == 0 && clips != null && clips.Length > 0 ? clips[0].name : null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = State(layerIndex) };
        }

        /// <summary>The clip of the layer's current state, or none when the controller has no clip of that name.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            string state = State(layerIndex);
            if (runtimeAnimatorController != null)
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                    if (clip.name == state) return new[] { new AnimatorClipInfo { clip = clip } };
            return new AnimatorClipInfo[0];
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
