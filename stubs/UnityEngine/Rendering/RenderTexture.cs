// Stand-in for Unity's RenderTexture, RenderTextureFormat, Graphics and GL (not Unity's code): a render texture keeps
// CPU pixels (row 0 at the bottom). Graphics.Blit copies a texture into one (resampled to its size), through the
// CPU pass the host registered for the material's shader, if any (UnityStandIn.ShaderPasses); GL.Clear fills the
// active one and Texture2D.ReadPixels reads it back. Nothing is drawn on screen.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class RenderTexture : Texture
    {
        static RenderTexture s_active;
        internal Color[] m_pixels;

        static RenderTexture()
        {
            Texture2D.ReadPixelsSource = ReadActive;
            Host.OnReset(() => s_active = null);
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width; m_Height = height; this.depth = depth; this.format = format;
        }

        public override int width { get { return m_Width; } set { m_Width = value; m_pixels = null; } }
        public override int height { get { return m_Height; } set { m_Height = value; m_pixels = null; } }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public static RenderTexture active { get { return s_active; } set { s_active = value; } }

        public bool Create() { Pixels(); return true; }
        public void Release() { m_pixels = null; }
        public void DiscardContents() { }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }

        /// <summary>The pixels, allocated (clear) on first use.</summary>
        internal Color[] Pixels()
        {
            if (m_pixels == null || m_pixels.Length != m_Width * m_Height) m_pixels = new Color[m_Width * m_Height];
            return m_pixels;
        }

        static Color[] ReadActive(Rect r)
        {
            if (s_active == null) return null;
            Color[] src = s_active.Pixels();
            int x0 = (int)r.x, y0 = (int)r.y, w = (int)r.width, h = (int)r.height;
            Color[] result = new Color[Math.Max(0, w * h)];
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int x = x0 + i, y = y0 + j;
                    if (x >= 0 && y >= 0 && x < s_active.m_Width && y < s_active.m_Height) result[j * w + i] = src[y * s_active.m_Width + x];
                }
            return result;
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest, mat, -1); }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
        {
            if (dest == null || source == null) return;
            int w = dest.width, h = dest.height;
            Color[] pixels = new Color[w * h];
            Texture2D tex = source as Texture2D;
            RenderTexture rt = source as RenderTexture;
            Color[] src = tex != null ? tex.GetPixels() : rt != null ? rt.Pixels() : null;
            if (src != null && source.width > 0 && source.height > 0)
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        pixels[y * w + x] = src[y * source.height / h * source.width + x * source.width / w];
            Func<Color[], int, int, Material, Color[]> cpu = ShaderPasses.For(mat);
            if (cpu != null) pixels = cpu(pixels, w, h, mat);
            Array.Copy(pixels, dest.Pixels(), Math.Min(pixels.Length, w * h));
        }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
            if (clearColor && RenderTexture.active != null)
            {
                Color[] p = RenderTexture.active.Pixels();
                for (int i = 0; i < p.Length; i++) p[i] = backgroundColor;
            }
        }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>CPU equivalents of the project's shaders for Graphics.Blit (the shaders themselves are not read).</summary>
    public static class ShaderPasses
    {
        static readonly Dictionary<string, Func<Color[], int, int, Material, Color[]>> s_passes = new Dictionary<string, Func<Color[], int, int, Material, Color[]>>();
        static ShaderPasses() { Host.OnReset(() => s_passes.Clear()); }

        /// <summary>A blit through a material with this shader gets the source pixels resampled to the destination
        /// size (row 0 at the bottom), that width and height and the material, and returns the destination pixels.</summary>
        public static void Register(string shaderName, Func<Color[], int, int, Material, Color[]> pass) { s_passes[shaderName] = pass; }

        internal static Func<Color[], int, int, Material, Color[]> For(Material mat)
        {
            Func<Color[], int, int, Material, Color[]> pass;
            return mat != null && mat.shader != null && s_passes.TryGetValue(mat.shader.name, out pass) ? pass : null;
        }
    }
}
