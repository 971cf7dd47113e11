// Stand-in for Unity's Texture2D (not Unity's code): real pixels kept on the CPU, row 0 at the bottom.
// Formats of 8 bits a channel or less keep 8-bit values (a Color written reads back as its Color32 rounding);
// R16/half/float formats keep floats. Channels a format lacks read as Unity gives them (alpha 1; Alpha8 rgb 1).
// Only mip level 0 is kept: the mip arguments are accepted and level 0 is used. Apply does nothing.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        TextureFormat m_Format;
        Color32[] m_Pixels32; // 8-bit formats
        Color[] m_PixelsF;    // R16, half and float formats

        // Set by the render-texture stand-in: returns the pixels (row 0 at the bottom) of the given rect
        // of the active render target, or null. Without it ReadPixels reads nothing.
        internal static Func<Rect, Color[]> ReadPixelsSource;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { Allocate(width, height, textureFormat); }

        public TextureFormat format { get { return m_Format; } }

        // Unity leaves new pixels undefined; here they start as (0, 0, 0, 0), stored through the format.
        void Allocate(int w, int h, TextureFormat f)
        {
            m_Width = w; m_Height = h; m_Format = f;
            m_Pixels32 = null; m_PixelsF = null;
            if (f is TextureFormat.R16 or TextureFormat.RHalf or TextureFormat.RGHalf or TextureFormat.RGBAHalf
                or TextureFormat.RFloat or TextureFormat.RGFloat or TextureFormat.RGBAFloat)
            {
                m_PixelsF = new Color[w * h];
                Color blank = StoreF(new Color(0f, 0f, 0f, 0f));
                for (int i = 0; i < m_PixelsF.Length; i++) m_PixelsF[i] = blank;
            }
            else
            {
                m_Pixels32 = new Color32[w * h];
                Color32 blank = Store8(new Color32(0, 0, 0, 0));
                for (int i = 0; i < m_Pixels32.Length; i++) m_Pixels32[i] = blank;
            }
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { Allocate(width, height, format); return true; }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // ---- format quantisation ----
        static byte Q(byte v, int levels) { return (byte)Math.Round(Math.Round(v * levels / 255.0) * 255.0 / levels); }

        Color32 Store8(Color32 c)
        {
            switch (m_Format)
            {
                case TextureFormat.Alpha8: return new Color32(255, 255, 255, c.a);
                case TextureFormat.R8: case TextureFormat.BC4: return new Color32(c.r, 0, 0, 255);
                case TextureFormat.RG16: case TextureFormat.BC5: return new Color32(c.r, c.g, 0, 255);
                case TextureFormat.RGB565: return new Color32(Q(c.r, 31), Q(c.g, 63), Q(c.b, 31), 255);
                case TextureFormat.ARGB4444: case TextureFormat.RGBA4444: return new Color32(Q(c.r, 15), Q(c.g, 15), Q(c.b, 15), Q(c.a, 15));
                case TextureFormat.RGB24: case TextureFormat.DXT1: case TextureFormat.ETC_RGB4: case TextureFormat.ETC2_RGB:
                case TextureFormat.PVRTC_RGB2: case TextureFormat.PVRTC_RGB4: case TextureFormat.ASTC_RGB_4x4: case TextureFormat.BC6H:
                    c.a = 255; return c;
                default: return c;
            }
        }

        Color StoreF(Color c)
        {
            switch (m_Format)
            {
                case TextureFormat.R16: return new Color((float)Math.Round(Mathf.Clamp01(c.r) * 65535.0) / 65535f, 0f, 0f, 1f);
                case TextureFormat.RHalf: case TextureFormat.RFloat: return new Color(c.r, 0f, 0f, 1f);
                case TextureFormat.RGHalf: case TextureFormat.RGFloat: return new Color(c.r, c.g, 0f, 1f);
                default: return c;
            }
        }

        Color Read(int i) { return m_PixelsF != null ? m_PixelsF[i] : (Color)m_Pixels32[i]; }
        void Write(int i, Color c) { if (m_PixelsF != null) m_PixelsF[i] = StoreF(c); else m_Pixels32[i] = Store8(c); }
        void Write32(int i, Color32 c) { if (m_PixelsF != null) m_PixelsF[i] = StoreF(c); else m_Pixels32[i] = Store8(c); }

        // Out-of-range coordinates repeat, clamp or mirror according to wrapMode.
        static int Wrap(int c, int size, TextureWrapMode mode)
        {
            if ((uint)c < (uint)size) return c;
            switch (mode)
            {
                case TextureWrapMode.Clamp: return c < 0 ? 0 : size - 1;
                case TextureWrapMode.Mirror: { int p = ((c % (2 * size)) + 2 * size) % (2 * size); return p < size ? p : 2 * size - 1 - p; }
                case TextureWrapMode.MirrorOnce: { int p = c < 0 ? -c - 1 : c; return p < size ? p : size - 1; }
                default: return ((c % size) + size) % size;
            }
        }

        int Index(int x, int y) { return Wrap(y, m_Height, wrapMode) * m_Width + Wrap(x, m_Width, wrapMode); }

        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
                throw new ArgumentException(string.Format("Texture rectangle is out of bounds ({0}, {1}, {2}x{3} in a {4}x{5} texture)", x, y, w, h, m_Width, m_Height));
        }

        static void CheckLength(int length, int needed)
        {
            if (length < needed) throw new ArgumentException("Array size must be at least width*height");
        }

        // ---- single pixels ----
        public Color GetPixel(int x, int y) { return Read(Index(x, y)); }
        public void SetPixel(int x, int y, Color color) { Write(Index(x, y), color); }

        // u, v in [0, 1]; texel centres sit at (i + 0.5) / size.
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        // ---- blocks (row by row from the bottom-left corner) ----
        public Color[] GetPixels(int miplevel = 0) { return GetPixels(0, 0, m_Width, m_Height, miplevel); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel = 0)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = Read((y + j) * m_Width + x + i);
            return result;
        }

        public void SetPixels(Color[] colors, int miplevel = 0) { SetPixels(0, 0, m_Width, m_Height, colors, miplevel); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            CheckLength(colors.Length, blockWidth * blockHeight);
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    Write((y + j) * m_Width + x + i, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32(int miplevel = 0)
        {
            if (m_PixelsF == null) return (Color32[])m_Pixels32.Clone();
            Color32[] result = new Color32[m_PixelsF.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_PixelsF[i];
            return result;
        }

        public void SetPixels32(Color32[] colors, int miplevel = 0)
        {
            CheckLength(colors.Length, m_Width * m_Height);
            for (int i = 0; i < m_Width * m_Height; i++) Write32(i, colors[i]);
        }

        // Copies from the active render target through ReadPixelsSource; pixels falling outside this texture are skipped.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Color[] pixels = ReadPixelsSource == null ? null : ReadPixelsSource(source);
            if (pixels == null) return;
            int w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int tx = destX + i, ty = destY + j;
                    if (tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height && j * w + i < pixels.Length)
                        Write(ty * m_Width + tx, pixels[j * w + i]);
                }
        }

        // Instantiate gives a texture with its own copy of the pixels.
        internal override Object InstantiateClone()
        {
            Texture2D copy = (Texture2D)base.InstantiateClone();
            if (m_Pixels32 != null) copy.m_Pixels32 = (Color32[])m_Pixels32.Clone();
            if (m_PixelsF != null) copy.m_PixelsF = (Color[])m_PixelsF.Clone();
            return copy;
        }
    }
}
