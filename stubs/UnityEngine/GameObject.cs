// Stand-in for Unity's engine: GameObject (active flags, components, messages by name, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, deferred;
        internal World.SceneData scene;
        Transform tr;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, World.Target)
        {
            if (World.deferList != null) World.deferList.Add(this);
            else deferred = false;
        }
        // Made by the engine (clones, prefabs): no messages until World.Arrive.
        internal GameObject(string name, World.SceneData scene)
        {
            this.name = name;
            this.scene = scene;
            deferred = true;
            World.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored as the layer; Unity accepts only layers 0 to 31 and reports an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any non-null string is stored as the tag here, while Unity refuses a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return tagName == tag; }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy { get { return activeFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
        internal World.SceneData Scene { get { return tr.parent == null ? scene : tr.parent.gameObject.Scene; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            World.Sync(this, true);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is Transform t) tr = t;
            World.Register(c);
        }

        // Unity turns the Transform into a RectTransform when one is added.
        internal void ReplaceTransform(RectTransform rt)
        {
            var old = tr;
            rt.CopyPlace(old);
            foreach (var child in old.children) { child.parentTr = rt; rt.children.Add(child); }
            if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rt;
            rt.parentTr = old.parent;
            rt.owner = this;
            components[components.IndexOf(old)] = rt;
            tr = rt;
            old.destroyed = true;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            // Only the first type named by each RequireComponent is added here; Unity also adds
            // the second and third types that the attribute can name.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour m && !deferred) World.Sync(m);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T found) return found;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t) found.Add(t);
            foreach (var child in go.tr.children) Collect(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, true, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Deliver(new[] { this }, methodName, null, false, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            var targets = new List<GameObject>();
            for (var t = tr; t != null; t = t.parent) targets.Add(t.gameObject);
            Deliver(targets, methodName, value, true, options);
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            var targets = new List<GameObject>();
            Collect(this, false, targets);
            Deliver(targets, methodName, parameter, true, options);
        }
        static void Collect(GameObject go, bool includeInactive, List<GameObject> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.Add(go);
            foreach (var child in go.tr.children) Collect(child.gameObject, includeInactive, found);
        }
        // To every script on the active objects given, disabled ones too; methods of 0 or 1 parameter.
        static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, bool withValue, SendMessageOptions options)
        {
            bool received = false;
            GameObject first = null;
            foreach (var go in targets)
            {
                first = first ?? go;
                if (!World.Live(go)) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed && World.Call(m, methodName, value, withValue)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!" + (first != null ? " (" + first.name + ")" : ""));
        }

        // The first live object of that name.
        public static GameObject Find(string name)
        {
            // The name is matched whole, so a name containing '/' never finds a child here, unlike
            // Unity's Find, which reads '/' as a path through the hierarchy.
            foreach (var go in World.objects) if (go.name == name && World.Live(go)) return go;
            return null;
        }
    }
}
