/*
 * The drawing helpers of the tools, on the pixels of a Texture2D (row 0 at the bottom, pixel x covering
 * [x, x + 1)): round strokes painted, textured or erased along a segment, a dashed line and quads clipped
 * to a mask, one-colour fills and the average colour around a pixel. A stroke keeps, pixel by pixel, the
 * stronger of what is there and what it paints. NumSamples is the anti-aliasing of a stroke's edge; Mode
 * says whether a tool takes its GL path (whose drawing is done here as well).
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public static class Drawing
    {
        public enum Samples
        {
            None,
            Samples4
        }

        public enum DrawingMode
        {
            CPU,
            GL
        }

        public static Samples NumSamples = Samples.Samples4;
        public static DrawingMode Mode = DrawingMode.CPU;

        public static Texture2D PaintLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            return Stroke(from, to, rad, col, hardness, tex, null, null, default(Rect), false);
        }

        // the brush is modulated by the opacity mask laid over the texture as tiles
        public static Texture2D PaintLineTexuredCircle(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex, Texture2D opacityMask)
        {
            return Stroke(from, to, rad, col, hardness, tex, opacityMask, null, default(Rect), false);
        }

        public static Texture2D EraseLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            return Stroke(from, to, rad, col, hardness, tex, null, null, default(Rect), true);
        }

        // dashes of dashLength with gaps of emptyLength from start to end, only where the material's _Mask has
        // alpha (the mask laid at maskRect); clearTexture empties the texture first (a line drawn anew each drag)
        public static void DrawDashLineGLWithMask(Vector2 start, Vector2 end, int size, float dashLength, float emptyLength, Color color,
            Texture2D tex, Material material, Rect maskRect, bool clearTexture)
        {
            if (clearTexture)
            {
                FillTextureOneColor(tex, Color.clear);
            }
            Texture2D mask = material == null ? null : material.GetTexture("_Mask") as Texture2D;
            float length = Vector2.Distance(start, end);
            Vector2 direction = length > 0 ? (end - start) / length : Vector2.zero;
            float period = dashLength + emptyLength;
            if (dashLength <= 0 || period <= 0)
            {
                dashLength = period = Mathf.Max(length, 1);
            }
            for (float s = 0; s == 0 || s < length; s += period)
            {
                Vector2 dashEnd = start + direction * Mathf.Min(s + dashLength, length);
                Stroke(start + direction * s, dashEnd, size, color, 1, tex, null, mask, maskRect, false);
            }
            tex.Apply();
        }

        // fills the quads (corners in GL pixel coordinates, y from the top) with the colour through the alpha of
        // the material's _Mask laid at rect
        public static Texture2D DrawGLQuads(List<Vector2> verts, Material material, Color color, Texture2D tex, Rect rect, bool clearTexture)
        {
            if (clearTexture)
            {
                FillTextureOneColor(tex, Color.clear);
            }
            Texture2D mask = material == null ? null : material.GetTexture("_Mask") as Texture2D;
            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                for (int i = q; i < q + 4; i++)
                {
                    minX = Mathf.Min(minX, verts[i].x);
                    maxX = Mathf.Max(maxX, verts[i].x);
                    minY = Mathf.Min(minY, tex.height - verts[i].y);
                    maxY = Mathf.Max(maxY, tex.height - verts[i].y);
                }
                for (int y = Mathf.Max(0, (int)minY); y < Mathf.Min(tex.height, (int)maxY); y++)
                {
                    for (int x = Mathf.Max(0, (int)minX); x < Mathf.Min(tex.width, (int)maxX); x++)
                    {
                        float alpha = mask == null ? 1 : MaskAlpha(mask, rect, x, y);
                        if (alpha > 0)
                        {
                            tex.SetPixel(x, y, new Color(color.r, color.g, color.b, alpha));
                        }
                    }
                }
            }
            tex.Apply();
            return tex;
        }

        public static void FillTextureOneColor(Texture2D tex, Color color)
        {
            Color32[] pixels = new Color32[tex.width * tex.height];
            Color32 c = color;
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = c;
            }
            tex.SetPixels32(pixels);
            tex.Apply();
        }

        // the average of the size x size pixels around the pixel (clear outside the texture)
        public static Color GetAvgColor(Vector2 pixel, int size, Texture2D tex)
        {
            if (tex == null)
            {
                return Color.clear;
            }
            int half = Mathf.Max(size, 1) / 2;
            int x0 = Mathf.Max(0, (int)pixel.x - half), y0 = Mathf.Max(0, (int)pixel.y - half);
            int x1 = Mathf.Min(tex.width, (int)pixel.x - half + Mathf.Max(size, 1));
            int y1 = Mathf.Min(tex.height, (int)pixel.y - half + Mathf.Max(size, 1));
            if (x1 <= x0 || y1 <= y0)
            {
                return Color.clear;
            }
            Color sum = Color.clear;
            foreach (Color c in tex.GetPixels(x0, y0, x1 - x0, y1 - y0))
            {
                sum += c;
            }
            return sum / ((x1 - x0) * (y1 - y0));
        }

        static float MaskAlpha(Texture2D mask, Rect maskRect, int x, int y)
        {
            int mx = x - (int)maskRect.x, my = y - (int)maskRect.y;
            if (mx < 0 || my < 0 || mx >= mask.width || my >= mask.height)
            {
                return 0;
            }
            return mask.GetPixel(mx, my).a;
        }

        static Texture2D Stroke(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex,
            Texture2D opacityMask, Texture2D mask, Rect maskRect, bool erase)
        {
            int x0 = Mathf.Clamp((int)(Mathf.Min(from.x, to.x) - rad), 0, tex.width);
            int y0 = Mathf.Clamp((int)(Mathf.Min(from.y, to.y) - rad), 0, tex.height);
            int x1 = Mathf.Clamp((int)(Mathf.Max(from.x, to.x) + rad) + 1, 0, tex.width);
            int y1 = Mathf.Clamp((int)(Mathf.Max(from.y, to.y) + rad) + 1, 0, tex.height);
            int w = x1 - x0, h = y1 - y0;
            if (w <= 0 || h <= 0)
            {
                return tex;
            }
            Color full = new Color(col.r, col.g, col.b, 1);
            Color[] pixels = tex.GetPixels(x0, y0, w, h);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (mask != null && MaskAlpha(mask, maskRect, x0 + x, y0 + y) <= 0)
                    {
                        continue;
                    }
                    float alpha = Coverage(x0 + x, y0 + y, from, to, rad, hardness);
                    if (alpha <= 0)
                    {
                        continue;
                    }
                    int i = y * w + x;
                    if (erase)
                    {
                        pixels[i].a *= 1 - alpha;
                        continue;
                    }
                    alpha *= hardness;
                    if (opacityMask != null)
                    {
                        alpha *= opacityMask.GetPixel((x0 + x) % opacityMask.width, (y0 + y) % opacityMask.height).a;
                    }
                    Color below = pixels[i];
                    if (below.a <= 0)
                    {
                        below = new Color(col.r, col.g, col.b, 0);
                    }
                    Color painted = Color.Lerp(below, full, alpha);
                    if (painted.a >= pixels[i].a)
                    {
                        pixels[i] = painted;
                    }
                }
            }
            tex.SetPixels(x0, y0, w, h, pixels);
            return tex;
        }

        // the share of the pixel the round stroke covers, softened by the falloff below hardness 0.99
        static float Coverage(int x, int y, Vector2 from, Vector2 to, float rad, float hardness)
        {
            if (NumSamples == Samples.None)
            {
                return Falloff(new Vector2(x + 0.5f, y + 0.5f), from, to, rad, hardness);
            }
            float sum = 0;
            for (int i = 0; i < 4; i++)
            {
                sum += Falloff(new Vector2(x + 0.25f + 0.5f * (i % 2), y + 0.25f + 0.5f * (i / 2)), from, to, rad, hardness);
            }
            return sum / 4;
        }

        static float Falloff(Vector2 point, Vector2 from, Vector2 to, float rad, float hardness)
        {
            float distance = Vector2.Distance(point, Mathfx.NearestPointStrict(from, to, point));
            if (distance > rad)
            {
                return 0;
            }
            return hardness < 0.99f ? Mathfx.GaussFalloff(distance, rad) : 1;
        }
    }
}
