// Stand-in for Unity's Material and Shader (not Unity's code): a material keeps its shader and its named
// properties (colours, textures, floats, vectors); nothing is drawn. Shader.Find gives a shader for any name.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static Shader() { Host.OnReset(() => s_shaders.Clear()); }

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!s_shaders.TryGetValue(name, out s) || !s) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal Renderer m_owner; // the renderer whose own copy this is (Renderer.material)
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        int m_renderQueue = -1;

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_renderQueue = source.m_renderQueue;
            Copy(source);
        }

        void Copy(Material s)
        {
            m_colors = new Dictionary<string, Color>(s.m_colors);
            m_textures = new Dictionary<string, Texture>(s.m_textures);
            m_vectors = new Dictionary<string, Vector4>(s.m_vectors);
            m_floats = new Dictionary<string, float>(s.m_floats);
        }

        public Shader shader { get; set; }
        /// <summary>-1 means the shader's queue (Geometry, 2000).</summary>
        public int renderQueue { get { return m_renderQueue < 0 ? 2000 : m_renderQueue; } set { m_renderQueue = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_textures.TryGetValue(name, out t) ? t : null; }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) { float f; return m_floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetVector(string name, Vector4 value) { m_vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return m_vectors.TryGetValue(name, out v) ? v : Vector4.zero; }

        /// <summary>Only properties set on this material are known: the shader's own list is not read.</summary>
        public bool HasProperty(string name)
        {
            return m_colors.ContainsKey(name) || m_textures.ContainsKey(name) || m_floats.ContainsKey(name) || m_vectors.ContainsKey(name);
        }

        // Texture offset and scale are the texture's "_ST" vector (scale xy, offset zw), default scale 1.
        Vector4 ST(string name) { Vector4 v; return m_vectors.TryGetValue(name + "_ST", out v) ? v : new Vector4(1f, 1f, 0f, 0f); }
        public Vector2 GetTextureOffset(string name) { Vector4 v = ST(name); return new Vector2(v.z, v.w); }
        public Vector2 GetTextureScale(string name) { Vector4 v = ST(name); return new Vector2(v.x, v.y); }
        public void SetTextureOffset(string name, Vector2 value) { Vector4 v = ST(name); m_vectors[name + "_ST"] = new Vector4(v.x, v.y, value.x, value.y); }
        public void SetTextureScale(string name, Vector2 value) { Vector4 v = ST(name); m_vectors[name + "_ST"] = new Vector4(value.x, value.y, v.z, v.w); }

        internal override Object InstantiateClone()
        {
            Material copy = (Material)base.InstantiateClone();
            copy.m_owner = null;
            copy.Copy(this);
            return copy;
        }
    }
}
