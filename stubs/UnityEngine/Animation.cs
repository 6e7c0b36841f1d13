// Stand-in for Unity's engine: Animator (parameters are recorded) and ParticleSystem (emission state).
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
