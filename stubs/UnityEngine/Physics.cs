// Stand-in for Unity's engine: 2D colliders (world boxes, triggers, point queries) and the 3D types the code names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        // The axis-aligned box of the shape after the transform's world position, rotation and scale.
        public Bounds bounds
        {
            get
            {
                var b = WorldBox();
                return new Bounds(new Vector3(b.center.x, b.center.y, transform.position.z), new Vector3(b.size.x, b.size.y, 0));
            }
        }
        internal virtual Bounds WorldBox() { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Bounds WorldBox() { return new Bounds(offset, size).ToWorld(transform); }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBox()
        {
            var s = transform.lossyScale;
            float d = 2 * radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
            return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, 0));
        }
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        // The colliders whose world box holds the point, nearest the camera (lowest z) first.
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (var c in World.colliders)
                if (c.enabled && !c.dying && World.Live(c.gameObject) && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    var b = c.bounds;
                    if (b.min.x <= point.x && point.x <= b.max.x && b.min.y <= point.y && point.y <= b.max.y) found.Add(c);
                }
            return found.OrderBy(c => c.transform.position.z).ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            return OverlapPointAll(point, layerMask).FirstOrDefault();
        }
    }

    // 3D physics is not simulated: these only carry what the code reads.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }
}
