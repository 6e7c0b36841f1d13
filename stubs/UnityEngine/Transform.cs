// Stand-in for Unity's engine: Transform and RectTransform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform parentTr;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        // The Euler angles as last given, returned while the rotation is unchanged.
        Vector3 eulerHint;
        bool hasHint;

        internal void CopyPlace(Transform from)
        {
            localPos = from.localPos; localRot = from.localRot; localScl = from.localScl;
            eulerHint = from.eulerHint; hasHint = from.hasHint;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; hasHint = false; } }
        public Vector3 localEulerAngles
        {
            get { return hasHint ? eulerHint : localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); eulerHint = value; hasHint = true; }
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        bool ParentTurned { get { return parentTr != null && parentTr.rotation != Quaternion.identity; } }
        public Vector3 eulerAngles
        {
            get { return ParentTurned ? rotation.eulerAngles : localEulerAngles; }
            set { if (ParentTurned) rotation = Quaternion.Euler(value); else localEulerAngles = value; }
        }
        // Scale through the parents, ignoring their rotation (exact for uniform scales).
        public Vector3 lossyScale { get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); } }

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = localPos + localRot * Vector3.Scale(localScl, position);
            return parentTr == null ? p : parentTr.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var p = (parentTr == null ? position : parentTr.InverseTransformPoint(position)) - localPos;
            p = Quaternion.Inverse(localRot) * p;
            return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (var a = p; a != null; a = a.parentTr)
                if (a == this) { Debug.LogError("Cannot make " + name + " a child of its own descendant."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool hint = hasHint && !ParentTurned;
            var oldScene = gameObject.Scene;
            parentTr?.children.Remove(this);
            parentTr = p;
            if (p != null) p.children.Add(this);
            else gameObject.scene = oldScene;
            if (worldPositionStays)
            {
                position = pos;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                if (!hint || ParentTurned) rotation = rot;
            }
            World.Sync(gameObject, true);
        }
        // Placed under p with its local values (clones).
        internal void Adopt(Transform p) { parentTr = p; p.children.Add(this); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    // UI placement: anchoredPosition is the local position (anchors at the parent's centre).
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
