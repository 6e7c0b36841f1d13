// Stand-in for Unity's engine: blank art assets (sprites, textures, materials, meshes) and text assets.
using System;

namespace UnityEngine
{
    // A blank sprite of a size in world units, centred on its pivot (made by EngineHost.CreateSprite).
    public sealed class Sprite : Object
    {
        internal Vector2 size;
        public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Only the size is kept; depth and format are ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Allocates nothing and always answers true, unlike Unity, which creates the GPU texture.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always a new shader of that name; Unity gives null when no such shader is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Vector3[] norms = new Vector3[0];
        int[] tris = new int[0];

        // The arrays are copied in and out, as Unity does.
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { bounds = verts.Length == 0 ? new Bounds() : Bounds.Around(verts); }
        internal override Object CopyAsset()
        {
            var copy = (Mesh)base.CopyAsset();
            copy.verts = (Vector3[])verts.Clone(); copy.uvs = (Vector2[])uvs.Clone(); copy.norms = (Vector3[])norms.Clone(); copy.tris = (int[])tris.Clone();
            return copy;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }
}
