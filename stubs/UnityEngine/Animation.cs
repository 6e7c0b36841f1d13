// Stand-in for Unity's engine: Animator (parameters, clips of its controller with their events) and ParticleSystem (emission state).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }

        // The controller asset the host gives it; without one nothing plays.
        public RuntimeAnimatorController runtimeAnimatorController;
        [System.NonSerialized] AnimationClip clip;
        [System.NonSerialized] float clipTime;
        [System.NonSerialized] bool entered;

        // After the scripts' Update, on scaled time: on enabling, the entry clip starts; a set trigger
        // with a clip starts that clip (the trigger is used up); events whose time is reached are
        // sent to the scripts on the animator's object; a clip ends on its last frame.
        internal void Advance(float delta)
        {
            var controller = runtimeAnimatorController;
            if (!enabled || !World.Live(owner)) { entered = false; return; }
            if (controller == null) return;
            if (!entered) { entered = true; Play(controller.entryClip); }
            foreach (var t in controller.triggerClips)
                if (GetBool(t.Key)) { parameters[t.Key] = false; Play(t.Value); }
            if (clip == null) return;
            float from = clipTime;
            clipTime += delta;
            var playing = clip;
            foreach (var e in playing.events)
                if ((e.time > from || e.time == 0 && from == 0) && e.time <= clipTime)
                    owner.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            if (clip == playing && clipTime >= playing.length) clip = null;
        }

        void Play(AnimationClip c) { clip = c; clipTime = 0; }
    }

    // An animator controller asset: the clip its entry state plays and the clip each trigger plays.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip entryClip;
        public Dictionary<string, AnimationClip> triggerClips = new Dictionary<string, AnimationClip>();
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class ParticleSystem : Component
    {
        bool emitting = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        // A view of the system's emission, as in Unity: setting it changes the system.
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }
}
