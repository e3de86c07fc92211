// Stand-in for Unity's audio and legacy animation components: they hold state (volume, clip,
// animation states and speeds) and play nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
    }

    public sealed class AnimationClip : Object { }

    [Serializable]
    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public bool enabled;
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationState[] states = new AnimationState[0];

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            states = states.Append(new AnimationState { name = newName, clip = clip }).ToArray();
        }

        /// <summary>Plays one state and stops the others; false when there is no such state.</summary>
        public bool Play(string name)
        {
            if (this[name] == null) return false;
            foreach (AnimationState s in states) s.enabled = s.name == name;
            return true;
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) s.enabled = false;
        }

        public bool IsPlaying(string name) { return this[name]?.enabled == true; }
    }
}
