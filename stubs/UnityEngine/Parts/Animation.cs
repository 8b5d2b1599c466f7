// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationClip and WrapMode (clips have a length, no curves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float normalizedTime;
        public WrapMode wrapMode;

        public float length => clip != null ? clip.length : 0f;
    }

    public class Animation : Behaviour
    {
        public List<AnimationState> states = new List<AnimationState>();
        string playing;

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public bool isPlaying => playing != null;


        public void AddClip(AnimationClip clip, string newName) =>
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });

        // Play() plays the first clip added.
        public bool Play() => states.Count > 0 && Play(states[0].name);

        public bool Play(string name)
        {
            var state = this[name];
            if (state == null) return false;
            state.normalizedTime = 0f;
            playing = name;
            return true;
        }

        public void Stop()
        {
            playing = null;
            states.ForEach(s => s.normalizedTime = 0f);
        }

        // Applies the states at their normalizedTime; with no curves there is nothing to move.
        public void Sample() { }
    }
}
