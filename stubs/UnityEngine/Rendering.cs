// Stand-in for Unity's engine: renderers, mesh filters and cameras (nothing is drawn; sizes and state are kept).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material sharedMat;
        [NonSerialized] bool ownMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        // Reading gives this renderer its own copy of the material, as Unity does.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMat = sharedMat == null ? new Material((Shader)null) { name = "Default-Material" } : new Material(sharedMat);
                    ownMaterial = true;
                }
                return sharedMat;
            }
            set { sharedMat = value; ownMaterial = true; }
        }
        // The world box of what it shows.
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                return local.HasValue ? local.Value.ToWorld(transform) : new Bounds(transform.position, Vector3.zero);
            }
        }
        internal virtual Bounds? LocalBounds() { return null; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        internal override Bounds? LocalBounds() { return sprite != null ? sprite.bounds : (Bounds?)null; }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds? LocalBounds()
        {
            var mf = GetComponent<MeshFilter>();
            return mf != null && mf.sharedMeshInternal != null ? mf.sharedMeshInternal.bounds : (Bounds?)null;
        }
    }

    public sealed class MeshFilter : Component
    {
        internal Mesh sharedMeshInternal;
        [NonSerialized] bool ownMesh;

        // Reading gives this filter its own copy (a new empty mesh when it has none), as Unity does.
        public Mesh mesh
        {
            get
            {
                if (!ownMesh)
                {
                    sharedMeshInternal = sharedMeshInternal == null ? new Mesh() : Object.Instantiate(sharedMeshInternal);
                    ownMesh = true;
                }
                return sharedMeshInternal;
            }
            set { sharedMeshInternal = value; ownMesh = true; }
        }
    }

    // An orthographic camera looking along +z.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which renders the camera's view (into
        /// targetTexture when one is set).
        /// </summary>
        public void Render() { }

        // The enabled camera tagged "MainCamera", else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in World.cameras)
                    if (c.enabled && !c.dying && World.Live(c.gameObject))
                    {
                        if (c.CompareTag("MainCamera")) return c;
                        first = first ?? c;
                    }
                // With no enabled camera tagged MainCamera, this stub still returns the first
                // enabled camera; Unity returns null in that case.
                return first;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        /// <summary>
        /// This and WorldToScreenPoint ignore the camera's rotation and never read the orthographic
        /// flag, unlike Unity, which applies both.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
        }
    }
}
