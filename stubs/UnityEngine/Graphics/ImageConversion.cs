// Stand-in for Unity's ImageConversion (not Unity's code): PNG/JPG decoding with StbImageSharp and
// PNG encoding with StbImageWriteSharp. Image files run top-down, Unity textures bottom-up, so rows are flipped.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class ImageConversion
    {
        // PNG loads as ARGB32 and JPG as RGB24 (DXT5/DXT1 if the texture was DXT); the texture takes the image's size.
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            // The markNonReadable argument is ignored here; in Unity, true frees the texture's CPU
            // copy so it can no longer be read or encoded.
            if (data == null || data.Length < 4) return false;
            bool png = data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            bool jpg = data[0] == 0xFF && data[1] == 0xD8;
            if (!png && !jpg) return false;
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (image == null || image.Data == null) return false;
            bool dxt = tex.format == TextureFormat.DXT1 || tex.format == TextureFormat.DXT5;
            TextureFormat format = png ? (dxt ? TextureFormat.DXT5 : TextureFormat.ARGB32) : (dxt ? TextureFormat.DXT1 : TextureFormat.RGB24);
            int w = image.Width, h = image.Height;
            Color32[] pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(image.Data[s], image.Data[s + 1], image.Data[s + 2], image.Data[s + 3]);
                }
            tex.Resize(w, h, format, false);
            tex.SetPixels32(pixels);
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            bool alpha = tex.format != TextureFormat.RGB24;
            byte[] data = TopDown(tex, alpha);
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, tex.width, tex.height,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        static byte[] TopDown(Texture2D tex, bool alpha)
        {
            Color32[] pixels = tex.GetPixels32();
            int w = tex.width, h = tex.height, n = alpha ? 4 : 3;
            byte[] data = new byte[w * h * n];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int d = ((h - 1 - y) * w + x) * n;
                    data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b;
                    if (alpha) data[d + 3] = c.a;
                }
            return data;
        }
    }
}
