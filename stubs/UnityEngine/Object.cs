// Stand-in for Unity's engine: the object model (ids, names, destroyed == null, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        internal bool destroyed, dying;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return id; }

        // Unity's rule: a destroyed object compares equal to null.
        static bool Same(Object x, Object y)
        {
            bool xNull = (object)x == null, yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (yNull) return x.destroyed;
            if (xNull) return y.destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator ==(Object x, Object y) { return Same(x, y); }
        public static bool operator !=(Object x, Object y) { return !Same(x, y); }
        public static implicit operator bool(Object exists) { return !Same(exists, null); }
        public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A copy of an asset that is no GameObject or component (material, mesh, sprite...).
        internal virtual Object CopyAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        public static void Destroy(Object obj) { World.DestroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { World.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { World.DontDestroyOnLoad(target); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in World.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var o in World.FindAll(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }
    }

    // Instantiate: the whole hierarchy with its components; references inside it point at the copies.
    internal static class Cloner
    {
        public static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.CopyAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var root = CopyTree(source, map, made);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            root.scene = World.Target;
            World.Arrive(made);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject from, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var to = new GameObject(from.name, null);
            made.Add(to);
            to.activeFlag = from.activeFlag;
            to.tag = from.tag;
            to.layer = from.layer;
            to.hideFlags = from.hideFlags;
            if (from.transform is RectTransform) to.ReplaceTransform(new RectTransform());
            map[from] = to;
            foreach (var c in from.components)
            {
                if (c is Transform) { map[c] = to.transform; continue; }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                to.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in from.transform.children)
                CopyTree(child.gameObject, map, made).transform.Adopt(to.transform);
            return to;
        }

        // Engine types copy all their state; game types copy what Unity serializes: public and
        // [SerializeField] fields of serializable types. Other fields keep their initial values.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || Serialized(f)))
                        f.SetValue(to, Remap(f.GetValue(from), map, depth));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            // A List or array of Lists or arrays passes this test and is copied, whereas Unity
            // does not serialize nested containers, so a Unity clone keeps such fields at their
            // initial values.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            // Every struct counts as serializable here, even without [Serializable]; Unity
            // serializes only its built-in structs and structs marked [Serializable].
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        static object Remap(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Delegate d)
                return d.Target is Object target && map.TryGetValue(target, out var newTarget) && d.GetInvocationList().Length == 1
                    ? Delegate.CreateDelegate(d.GetType(), newTarget, d.Method) : d;
            // The copy takes the value's runtime type; Unity serializes by the field's declared
            // type, so in Unity a derived object held in a base-typed field comes back as the base
            // type.
            var t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map, depth), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value) list.Add(Remap(item, map, depth));
                return list;
            }
            if (depth < 10 && SerializableType(t))
            {
                var copy2 = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy2, map, depth + 1);
                return copy2;
            }
            return value;
        }
    }
}
