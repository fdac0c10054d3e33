// Stand-in for UnityEngine's rendering types (the Unity engine is not here): nothing is drawn, so renderers,
// materials, shaders, textures, meshes, LOD groups and lights only keep the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A renderer's material is its own copy from the first read of `material`, as in Unity.
    public class Renderer : Component
    {
        Material m_Material;
        int m_InstancedFor;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_InstancedFor = 0; } }
        public Material material
        {
            get
            {
                if (m_Material != null && m_InstancedFor != GetInstanceID())
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_InstancedFor = GetInstanceID();
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    // Properties by name; "_Color" backs color and "_MainTex" backs mainTexture.
    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }
        internal override Object CloneObject(Dictionary<Object, Object> map) { return new Material(this); }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { m_Colors.TryGetValue(name, out var v); return v; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { m_Floats.TryGetValue(name, out var v); return v; }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { m_Textures.TryGetValue(name, out var v); return v; }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return m_Scales.TryGetValue(name, out var v) ? v : Vector2.one; }
    }

    // Find gives one Shader object per name; global properties are kept in tables.
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, float> s_Floats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4> s_Vectors = new Dictionary<string, Vector4>();
        static readonly Dictionary<string, Color> s_Colors = new Dictionary<string, Color>();
        Shader() { }

        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        /// <summary>
        /// Any name gives a Shader here, unlike Unity, which returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!s_Found.TryGetValue(name, out var s)) s_Found[name] = s = new Shader { name = name };
            return s;
        }
        public static void SetGlobalFloat(string name, float value) { s_Floats[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Vectors[name] = value; }
        public static void SetGlobalColor(string name, Color value) { s_Colors[name] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // LoadImage keeps the bytes and takes the size from a PNG or JPEG header.
    public class Texture2D : Texture
    {
        byte[] m_Data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Only the header is read for the size and the pixels are never decoded, while Unity
        /// decodes the image into the texture's pixels.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = BigEndian(data, 16, 4); h = BigEndian(data, 20, 4);
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = BigEndian(data, i + 5, 2); w = BigEndian(data, i + 7, 2);
                        break;
                    }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF) { i += marker == 0xFF ? 1 : 2; continue; }
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            if (w <= 0 || h <= 0) return false;
            m_Data = data; width = w; height = h;
            return true;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }
    }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
        }
    }

    // Keeps its levels; there is no camera distance to pick one by.
    public class LODGroup : Component
    {
        LOD[] m_LODs = new LOD[0];
        public void SetLODS(LOD[] lods) { m_LODs = (LOD[])lods.Clone(); }
        public void RecalculateBounds() { } // no geometry is kept, so there are no bounds to measure
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Vector2 pixelOffset { get; set; }
    }

    public class Canvas : Behaviour { }
}
