// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour (Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }
        internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
        internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour m && owner != null) World.Sync(m);
            }
        }
        public bool isActiveAndEnabled
        {
            get { return this is MonoBehaviour m ? m.onEnabled : enabledFlag && owner != null && World.Live(owner); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake ran; onEnabled: between OnEnable and OnDisable; started: Start ran.
        [NonSerialized] internal bool awoken, onEnabled, started, startQueued;

        public void Invoke(string methodName, float time) { World.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            World.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { World.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return World.invokes.Exists(i => i.owner == this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(IEnumerator routine) { World.coroutines.Find(c => c.owner == this && c.routine == routine)?.Stop(); }
        public void StopAllCoroutines() { foreach (var c in World.coroutines.ToArray()) if (c.owner == this) c.Stop(); }
    }
}
