// Stand-in for Unity's assets (Texture2D, Material, Mesh, AudioClip, Flare, Font) and the components that
// draw, sound and animate (Renderer, Camera, Light, AudioSource, Animation, particles, Terrain): plain
// objects that hold their data; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped here; Unity clamps or repeats them according
        /// to wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        /// <summary>
        /// Empty here; Unity uploads pixel changes to the GPU, while in this stub SetPixel already
        /// changes what GetPixel reads.
        /// </summary>
        public void Apply() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale;
        }
        /// <summary>
        /// Only these two properties exist here whatever the shader, and SetColor sets only _Color;
        /// Unity answers from the material's shader.
        /// </summary>
        public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex"; }
        public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0], uv1 = new Vector2[0], uv2 = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                if (a < 0 || b < 0 || c < 0 || a >= vertices.Length || b >= vertices.Length || c >= vertices.Length) continue;
                Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]).normalized;
                normals[a] = normals[a] + n; normals[b] = normals[b] + n; normals[c] = normals[c] + n;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
        }
    }

    public class AudioClip : Object { }
    public class Flare : Object { }
    public class Font : Object { }
    public class AnimationClip : Object { }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];
        public bool enabled = true;
        public Material material
        {
            get
            {
                if (_materials.Length == 0) _materials = new Material[] { new Material("Default-Diffuse") };
                // Returns the stored instance itself; Unity's material property copies the shared
                // material for this renderer on first use.
                return _materials[0];
            }
            set { _materials = new Material[] { value }; }
        }
        public Material[] materials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class ParticleEmitter : Behaviour { }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Flare flare;
        public LightShadows shadows;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        /// <summary>
        /// Always the main camera here; Unity gives the camera being rendered, or null otherwise.
        /// </summary>
        public static Camera current { get { return main; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity = 0.01f;
        public static Material skybox;
        internal static void Reset() { fog = false; fogDensity = 0.01f; skybox = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationState
    {
        public float time;
        public string name;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>The time of the last Sample.</summary>
        public float sampledTime { get; private set; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name creates a new state here; Unity's indexer gives null for it.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play() { isPlaying = clip != null; return isPlaying; }
        public void Sample() { if (clip != null) sampledTime = this[clip.name].time; }
        public void Stop() { isPlaying = false; }
    }

    public class SplatPrototype
    {
        public Texture2D texture;
        public Vector2 tileSize = new Vector2(15, 15);
        public Vector2 tileOffset;
    }

    public class TerrainData : Object { public SplatPrototype[] splatPrototypes = new SplatPrototype[0]; }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get; set; }
        public TerrainData terrainData;
    }

    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            // Reads the file at once, treating any other URL as a local path; Unity fetches
            // asynchronously, over the network too.
            try { text = System.IO.File.ReadAllText(path); }
            catch (Exception e) { text = ""; error = e.Message; }
        }
    }
}
