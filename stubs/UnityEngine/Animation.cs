// Stand-in for Unity's legacy Animation: a clip has a length, named events and a wrap mode (Loop
// starts it again at its end); Play runs it over game time (backwards when its speed is negative)
// and calls each event's method by name on the GameObject's scripts when its time is passed.
// Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal AnimationEvent[] events = new AnimationEvent[0];
    }

    public enum WrapMode { Default = 0, Loop = 2 }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public float speed = 1;
        public float time;
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        internal AnimationClip[] clips = new AnimationClip[0];
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;

        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing != null && playing.clip.name == name; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (states.TryGetValue(name, out state)) return state;
                AnimationClip found = clip != null && clip.name == name ? clip : Array.Find(clips, c => c.name == name);
                if (found == null) return null;
                return states[name] = new AnimationState { clip = found };
            }
        }

        private void OnEnable()
        {
            if (playAutomatically && clip != null && playing == null) Play();
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            if (playing != state) Stop();
            playing = state;
            // An event exactly at the start time fires on the first step.
            passed = state.time - Math.Sign(state.speed) * 0.0001f;
            return true;
        }

        private float passed;

        public void Rewind(string name) { if (this[name] != null) this[name].time = 0; }
        public void Sample() { }

        public void Stop()
        {
            if (playing != null) playing.time = 0;
            playing = null;
        }

        internal void Tick(float delta)
        {
            AnimationState state = playing;
            if (state == null) return;
            float from = passed;
            state.time += delta * state.speed;
            float to = state.time;
            passed = to;
            foreach (AnimationEvent e in state.clip.events)
            {
                if (playing != state) break;
                if ((from < e.time && e.time <= to) || (to <= e.time && e.time < from)) gameObject.SendMessage(e.functionName, e.stringParameter);
            }
            if (playing == state && state.clip.wrapMode == WrapMode.Loop && state.time > state.length)
            {
                state.time -= state.length;
                passed = state.time;
            }
            else if (playing == state && (state.time > state.length || state.time < 0))
            {
                Stop();
            }
        }
    }
}
