// Stand-in for the engine's rendering types (the engine is absent here): plain holders of the
// values that the scripts set; nothing is drawn. Renderer.bounds follows the transform, and
// Renderer.material gives the renderer its own copy of its material, as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material("Default-Material") };
        [NonSerialized] bool ownMaterials;
        public bool enabled { get; set; } = true;
        public Material material { get { return materials[0]; } set { mats[0] = value; ownMaterials = true; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials
        {
            get
            {
                if (!ownMaterials) mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m));
                ownMaterials = true;
                return mats;
            }
            set { mats = value; }
        }
        public MaterialPropertyBlock propertyBlock { get; private set; }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { propertyBlock = properties; }
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return (Texture)Get("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return (Vector2)(Get("_MainTex_Offset") ?? Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return (Vector2)(Get("_MainTex_Scale") ?? new Vector2(1f, 1f)); } set { properties["_MainTex_Scale"] = value; } }
        public int renderQueue { get; set; } = 2000;
        object Get(string property) { return properties.TryGetValue(property, out object v) ? v : null; }
        public void SetFloat(string property, float value) { properties[property] = value; }
        public float GetFloat(string property) { return (float)(Get(property) ?? 0f); }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public Color GetColor(string property) { return (Color)(Get(property) ?? Color.white); }
        public void SetVector(string property, Vector4 value) { properties[property] = value; }
        public void SetTexture(string property, Texture value) { properties[property] = value; }
        public void SetTextureOffset(string property, Vector2 value) { properties[property + "_Offset"] = value; }
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetColor(string property, Color value) { properties[property] = value; }
        public Color GetColor(string property) { return properties.TryGetValue(property, out object v) ? (Color)v : Color.white; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalColor(string property, Color value) { globals[property] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// Unity lets scripts assign normals; here only Clear and RecalculateNormals change them.
        /// </summary>
        public Vector3[] normals { get; private set; } = new Vector3[0];
        /// <summary>
        /// Unity gives a new mesh zero-size bounds and recalculates them when vertices are
        /// assigned; here a unit cube is kept until bounds is set, whatever the vertices.
        /// </summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 face = Vector3.Cross(vertices[triangles[t + 1]] - vertices[triangles[t]], vertices[triangles[t + 2]] - vertices[triangles[t]]);
                for (int k = 0; k < 3; k++) n[triangles[t + k]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] imageBytes;
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// The format and mip chain are ignored here; Unity uses them to lay out the texture's
        /// storage.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        /// <summary>
        /// Does nothing here; in Unity it uploads the pixels set since the last call to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>There is no screen to read: the pixels read are black.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++) SetPixel(destX + x, destY + y, Color.black);
        }
        /// <summary>
        /// Unity encodes the texture's pixels at the given quality; here the quality and pixels are
        /// ignored, and the result is imageBytes, or an empty array when that is null.
        /// </summary>
        public byte[] EncodeToJPG(int quality) { return imageBytes ?? new byte[0]; }
    }

    public class Cubemap : Texture
    {
        public Cubemap(int width, TextureFormat format, bool mipChain) { this.width = height = width; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum TextureFormat { ARGB32 = 5, RGB24 = 3 }

    public class TextMesh : Component
    {
        string _text = "";
        /// <summary>A null text is kept as an empty one, as the engine's text mesh stores it.</summary>
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class Light : Component
    {
        public bool enabled { get; set; } = true;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class Camera : Component
    {
        Matrix4x4? customProjection;
        public bool enabled { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = Color.black;
        public int cullingMask { get; set; } = -1;
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        /// <summary>The perspective projection of the field of view, aspect and clip planes, until one is set.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                float f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f), n = nearClipPlane, fa = farClipPlane;
                var m = new Matrix4x4();
                m.m00 = f / aspect; m.m11 = f;
                m.m22 = -(fa + n) / (fa - n); m.m23 = -2f * fa * n / (fa - n);
                m.m32 = -1f;
                return m;
            }
            set { customProjection = value; }
        }
        public void ResetProjectionMatrix() { customProjection = null; }
        /// <summary>Nothing is rendered: the cubemap is left as it is.</summary>
        public bool RenderToCubemap(Cubemap cubemap, int faceMask) { return false; }

        /// <summary>The ray from the camera through a point of the screen (in pixels), as its projection maps it.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Matrix4x4 p = projectionMatrix;
            float x = (2f * (position.x - rect.x * Screen.width) / pixelWidth - 1f + p.m02) / p.m00;
            float y = (2f * (position.y - rect.y * Screen.height) / pixelHeight - 1f + p.m12) / p.m11;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.LiveObjectsOfType(typeof(Camera), false))
                    if (((Camera)o).enabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
}
