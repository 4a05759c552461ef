// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// Cameras (with real projection maths), renderers, materials, shaders, textures and meshes keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's cameras, renderers, materials, textures and meshes as plain in-memory
    /// state: camera projections and coordinate conversions are computed, but nothing reaches a
    /// GPU, and several values that Unity derives from geometry or rendering are fixed or left as
    /// set.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextAlignment { Left, Center, Right }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// This rect is scaled by the Screen size even with a targetTexture, whereas Unity's
        /// pixelRect is relative to the render target; pixelWidth and pixelHeight below do use the
        /// texture.
        /// </summary>
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float pixelWidth => targetTexture != null ? targetTexture.width : pixelRect.width;
        public float pixelHeight => targetTexture != null ? targetTexture.height : pixelRect.height;
        public float aspect => pixelHeight > 0 ? pixelWidth / pixelHeight : 1f;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera current => null;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth).ToArray();
        public void Render() { }

        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
        public Matrix4x4 projectionMatrix
        {
            get
            {
                float n = nearClipPlane, f = farClipPlane;
                var m = new Matrix4x4();
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    m.m00 = 1 / w; m.m11 = 1 / h; m.m22 = -2 / (f - n); m.m23 = -(f + n) / (f - n); m.m33 = 1;
                }
                else
                {
                    float t = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                    m.m00 = t / aspect; m.m11 = t; m.m22 = -(f + n) / (f - n); m.m23 = -2 * f * n / (f - n); m.m32 = -1;
                }
                return m;
            }
        }

        // Camera space here: +z forward from the camera (Unity's viewport z is the distance along the view).
        float HalfHeight(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(l.z);
            if (Math.Abs(hh) < 1e-12f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(l.x / (hh * aspect) * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            Vector3 l = new Vector3((v.x * 2 - 1) * hh * aspect, (v.y * 2 - 1) * hh, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = targetTexture != null ? new Rect(0, 0, pixelWidth, pixelHeight) : pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = targetTexture != null ? new Rect(0, 0, pixelWidth, pixelHeight) : pixelRect;
            return new Vector3(r.width > 0 ? (s.x - r.x) / r.width : 0, r.height > 0 ? (s.y - r.y) / r.height : 0, s.z);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1));
            return new Ray(near, far - near);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Only enabled and active here, whereas Unity's isVisible means some camera actually
        /// renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public bool useLightProbes { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// A zero-size box at the position, so MeshRenderer bounds ignore the mesh, unlike Unity's
        /// world-space box around it.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])(value ?? new Material[0]).Clone(); instanced = false; } }
        /// <summary>Like Unity, the first read makes this renderer its own copies of the shared materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = shared.Select(m => m != null ? new Material(m) : null).ToArray(); instanced = true; }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public SkinQuality quality { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }
        /// <summary>
        /// The local box is moved and scaled but not rotated, so a turned renderer can get a
        /// smaller box than Unity's enclosing one.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(localBounds.center), Vector3.Scale(localBounds.size, transform.lossyScale));
        /// <summary>
        /// Copies the shared mesh as it is, with no skinning by the bones, unlike Unity, which
        /// bakes the current pose.
        /// </summary>
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself, creating one only when it is null, instead of Unity's
        /// per-filter copy, so edits made through mesh reach every user of that mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ??= new Mesh(); } set { sharedMesh = value; } }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        internal static readonly HashSet<string> globalKeywords = new HashSet<string>();
        public static Shader Find(string name)
        {
            // Any name yields a shader, cached per name, whereas Unity returns null for a shader
            // it cannot find.
            if (!byName.TryGetValue(name, out Shader s)) byName[name] = s = new Shader { name = name };
            return s;
        }
        public bool isSupported => true;
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
        public static void SetGlobalColor(string name, Color value) => globals[name] = value;
        public static void EnableKeyword(string keyword) => globalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => globalKeywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => globalKeywords.Contains(keyword);
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        /// <summary>
        /// Offset and scale live under their own keys, so unlike Unity they do not show up in the
        /// _MainTex_ST vector.
        /// </summary>
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_offset", Vector2.zero); } set { props["_MainTex_ST_offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { props["_MainTex_ST_scale"] = value; } }
        public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords = new HashSet<string>(value ?? new string[0]); } }

        T Get<T>(string name, T fallback) => props.TryGetValue(name, out object v) && v is T t ? t : fallback;
        /// <summary>
        /// Unity asks the shader; here a name counts once it has been set, and _Color and _MainTex
        /// always count.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => props[name] = (float)value;
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
    }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
    }

    /// <summary>Pixels live in memory; LoadImage reads the size from PNG/JPEG headers (pixels stay blank) and EncodeToPNG writes a real PNG.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height; this.format = format; mipmapCount = mipmap ? 1 + (int)Math.Log(Math.Max(1, Math.Max(width, height)), 2) : 1;
        }
        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        Color32[] Px => pixels ??= new Color32[w * h];

        public Color GetPixel(int x, int y) => Px[Index(x, y)];
        public void SetPixel(int x, int y, Color c) => Px[Index(x, y)] = c;
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge, ignoring wrapMode, which Unity
        /// uses to choose between clamping and repeating.
        /// </summary>
        int Index(int x, int y) => Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1);
        public Color[] GetPixels() => Px.Select(c => (Color)c).ToArray();
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            var r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r[j * bw + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() => (Color32[])Px.Clone();
        /// <summary>
        /// A short array fills only the first pixels, whereas Unity rejects an array smaller than
        /// the texture.
        /// </summary>
        public void SetPixels(Color[] colors) { for (int i = 0; i < Math.Min(colors.Length, Px.Length); i++) pixels[i] = colors[i]; }
        public void SetPixels(int x, int y, int bw, int bh, Color[] colors)
        {
            for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) SetPixel(x + i, y + j, colors[j * bw + i]);
        }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < Math.Min(colors.Length, Px.Length); i++) pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height) { w = width; h = height; pixels = null; return true; }
        /// <summary>Nothing is drawn, so what is read is transparent.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.clear);
        }

        public bool LoadImage(byte[] data)
        {
            if (!ImageSize(data, out int iw, out int ih)) return false;
            w = iw; h = ih; pixels = null;
            return true;
        }

        static bool ImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = BE(d, 16); height = BE(d, 20);
                return true;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int i = 2; i + 9 < d.Length;)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6]; width = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
        static int BE(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

        public byte[] EncodeToPNG()
        {
            using var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { Color32 c = Px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
            }
            using var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            PutBE(ihdr, 0, w); PutBE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void PutBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head); s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            PutBE(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        bool created;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            w = width; h = height; this.depth = depth; this.format = format;
        }
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool enableRandomWrite { get; set; }
        public bool generateMips { get; set; }
        public bool useMipMap { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool Create() => created = true;
        public bool IsCreated() => created;
        public void Release() => created = false;
        public void DiscardContents() { }

        /// <summary>Reuses a released texture of the same size and format, as Unity's pool does.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            RenderTexture rt = pool.FirstOrDefault(t => t.w == width && t.h == height && t.depth == depthBuffer && t.format == format);
            if (rt != null) { pool.Remove(rt); return rt; }
            return new RenderTexture(width, height, depthBuffer, format);
        }
        /// <summary>
        /// Released textures stay pooled indefinitely, whereas Unity destroys pooled ones left
        /// unused for a few frames.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
    }

    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv1 { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        /// <summary>
        /// colors and colors32 are separate arrays here; in Unity both read and write the same
        /// vertex colours.
        /// </summary>
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Bounds bounds { get; set; }
        public int vertexCount => vertices.Length;
        /// <summary>
        /// Fixed at one, whereas Unity reports the mesh's real sub-mesh count.
        /// </summary>
        public int subMeshCount => 1;

        public void Clear() { CopyFrom(new Mesh()); }
        public void Optimize() { }
        /// <summary>
        /// Leaves normals unchanged, unlike Unity, which computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        internal void CopyFrom(Mesh m)
        {
            vertices = (Vector3[])m.vertices.Clone(); normals = (Vector3[])m.normals.Clone(); tangents = (Vector4[])m.tangents.Clone();
            uv = (Vector2[])m.uv.Clone(); uv1 = (Vector2[])m.uv1.Clone(); uv2 = (Vector2[])m.uv2.Clone();
            colors = (Color[])m.colors.Clone(); colors32 = (Color32[])m.colors32.Clone(); triangles = (int[])m.triangles.Clone();
            boneWeights = (BoneWeight[])m.boneWeights.Clone(); bindposes = (Matrix4x4[])m.bindposes.Clone(); bounds = m.bounds;
        }

        /// <summary>Appends the meshes' vertices (moved by their matrices when useMatrices) and triangles.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var tris = new List<int>();
            // Only positions, normals, first UVs and triangles are combined; subMeshIndex,
            // mergeSubMeshes and the other channels are ignored, unlike Unity.
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int start = verts.Count;
                Matrix4x4 m = ci.transform;
                verts.AddRange(ci.mesh.vertices.Select(v => useMatrices ? m.MultiplyPoint3x4(v) : v));
                norms.AddRange(ci.mesh.normals.Select(n => useMatrices ? m.MultiplyVector(n).normalized : n));
                uvs.AddRange(ci.mesh.uv);
                tris.AddRange(ci.mesh.triangles.Select(t => t + start));
            }
            vertices = verts.ToArray(); normals = norms.ToArray(); uv = uvs.ToArray(); triangles = tris.ToArray();
            RecalculateBounds();
        }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn: the destination only becomes the active render target, as after a real blit.</summary>
        public static void Blit(Texture source, RenderTexture dest) => RenderTexture.active = dest;
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => RenderTexture.active = dest;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
        public int fontSize { get; set; }
    }
    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }
    public sealed class GUILayoutOption { internal GUILayoutOption() { } }
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
    }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
    }
}
