// Stand-in for Unity's Material and Shader (not Unity's code): a material keeps its shader and its named
// properties (colours, textures, texture offsets and scales); nothing is drawn. Shader.Find gives a shader for any name.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static Shader() { Host.OnReset(() => s_shaders.Clear()); }

        /// <summary>
        /// Unity's Shader.Find gives null when no shader of that name is included; this stub makes
        /// a shader for any non-empty name and keeps it until the host resets.
        /// </summary>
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

        public Material(Shader shader) { this.shader = shader; name = ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            Copy(source);
        }

        void Copy(Material s)
        {
            m_colors = new Dictionary<string, Color>(s.m_colors);
            m_textures = new Dictionary<string, Texture>(s.m_textures);
            m_vectors = new Dictionary<string, Vector4>(s.m_vectors);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetTexture(string name, Texture value) { m_textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_textures.TryGetValue(name, out t) ? t : null; }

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
