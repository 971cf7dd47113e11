/*
 * A soft felt-tip brush that, for each pointer move, paints the segment from the previous position
 * into the drawing texture and uploads it. Opacity comes from a Gaussian falloff on the distance
 * to the segment, scaled by hardness. Painting is limited to opaque parts of the mask layer when
 * one exists. DrawMaskedLine is a separate one-pixel-wide path in the primary colour.
 */
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// 用于画线
    /// </summary>
    public class FeltTipWithMasking : CircleBrushTool
    {
        #region constructors
        public FeltTipWithMasking() { }
        public FeltTipWithMasking(int id, int size, float hardness, bool forceWhite) : base(id, size, hardness, forceWhite)
        {

        }
        #endregion
        public override void OnDraw(Vector2 pixel)
        {
            Drawing.NumSamples = AntiAlias;
            // Setting the field makes the white override persist for later reads of
            // m_primaryColor.
            if (forceWhite)
                m_primaryColor = Color.white;
            PaintMaskedLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }
        /// <summary>
        /// Reads the bounding box of the segment grown by rad, blends the stroke colour into each
        /// pixel within rad+1 that passes the mask test, and writes the block back. The method does
        /// not call Apply; OnDraw does that.
        /// </summary>
        public Texture2D PaintMaskedLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {

            bool hasMask = false;
            int maskOffsetX = 0;
            int maskOffsetY = 0;
            int maskWidth = 1;
            int maskHeight = 1;

            // Without a mask layer, the 1×1 mask size is never used, because hasMask is false.
            if (m_maskLayer != null)
            {
                hasMask = true;
                maskOffsetX = (int)m_maskLayer.rect.x;
                maskOffsetY = (int)m_maskLayer.rect.y;
                maskHeight = m_maskLayer.texture.height;
                maskWidth = m_maskLayer.texture.width;
            }


            Color col2 = col;
            col2.a = 0f;
            col.a = 1f;

            float rad2 = rad;
            // Example: from (50,50) to (60,50) with rad 5 gives the box x 45..65 and y 45..55,
            // clamped to the texture.
            float ymin = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad2, 0f, tex.height);
            float xmin = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad2, 0f, tex.width);
            float ymax = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad2, 0f, tex.height);
            float xmax = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad2, 0f, tex.width);
            int xOffset = (int)xmin;
            int yOffset = (int)ymin;
            float width = xmax - xmin;
            float height = ymax - ymin;
            float radSq = (rad + 1f) * (rad + 1f);
            Color[] array = tex.GetPixels((int)xmin, (int)ymin, (int)width, (int)height, 0);
            Vector2 vector = new Vector2(xmin, ymin);

            for (int i = 0; i < (int)height; i++)
            {
                for (int j = 0; j < (int)width; j++)
                {
                    bool drawPixel = true;
                    int realX = j + xOffset - maskOffsetX;
                    int realY = i + yOffset - maskOffsetY;
                    // The block position is shifted by the mask layer's rect origin to get
                    // mask-local coordinates. With a mask present, anything outside the mask
                    // texture is skipped.
                    bool withinBounds  = realX >= 0  && realX < maskWidth && realY >= 0 && realY < maskHeight;
                    if (hasMask)
                    {
                        if (withinBounds)
                        {
                            // The mask is read row-major using the mask texture width, and the
                            // mask alpha must be greater than 3.
                            drawPixel = m_maskPixels[(i + yOffset - maskOffsetY) * maskWidth + (j + xOffset - maskOffsetX)].a > 3;
                        }
                        else
                        {
                            drawPixel = false;
                        }
                    }
                    if (drawPixel)
                    {
                        Vector2 pixel = new Vector2((float)j, (float)i) + vector;
                        Vector2 pixelCenter = pixel + new Vector2(0.5f, 0.5f);
                        // The squared distance from the pixel centre to the closest point of the
                        // segment is compared against (rad+1)².
                        float distance = (pixelCenter - Mathfx.NearestPointStrict(from, to, pixelCenter)).sqrMagnitude;
                        if (distance > radSq)
                        {
                            continue;
                        }
                        distance = Mathf.Sqrt(distance);
                        // The distance is divided by 3.2 before the falloff, and the result is
                        // scaled by hardness, so hardness 0 paints nothing.
                        float alpha = Mathfx.GaussFalloff(distance / 3.2f, rad) * hardness;
                        if (alpha > 0f)
                        {
                            Color color = new Color();
                            Color color2 = array[i * (int)width + j];
                            // A pixel that already has colour is blended towards the stroke colour
                            // by alpha.
                            if (color2.a > 1e-05f)
                            {
                                color = Color.Lerp(color2, col, alpha);
                            }
                            else
                            {
                                // An empty pixel starts from the stroke colour at zero alpha, so
                                // its leftover RGB does not tint the blend.
                                color2 = new Color(col.r, col.g, col.b, 0f);
                                color = Color.Lerp(color2, col, alpha);
                            }
                            Color result = array[i * (int)width + j];
                            // The existing pixel is kept whenever it is more opaque, so
                            // overlapping passes never lower alpha.
                            if (result.a > color.a)
                            {
                                color = result;
                            }
                            array[i * (int)width + j] = color;
                        }
                    }
                }
            }
            tex.SetPixels((int)vector.x, (int)vector.y, (int)width, (int)height, array, 0);
            return tex;
        }
        /// <summary>
        /// Draws a one-pixel line in the primary colour by stepping along the longer axis. Pixels
        /// are skipped wherever a mask exists and IsMaskPixelSet rejects them.
        /// </summary>
        public void DrawMaskedLine(int x0, int y0, int x1, int y1, Texture2D texture)
        {

            bool hasMask = false;
            int maskOffsetX = 0;
            int maskOffsetY = 0;
            int maskWidth = 1;


            if (m_maskLayer != null)
            {
                hasMask = true;
                maskOffsetX = (int)m_maskLayer.rect.x;
                maskOffsetY = (int)m_maskLayer.rect.y;
                maskWidth = m_maskLayer.texture.width;
            }

            bool steep = false;
            // Steep lines have their axes swapped so that each loop step advances one pixel along
            // the longer axis. In the steep branch, pY is the real x.
            if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
            {
                SwapInt(ref x0, ref y0);
                SwapInt(ref x1, ref y1);
                steep = true;
            }
            if (x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }
            // Example: (0,0) to (4,2) gives a gradient of 0.5 and plots (0,0), (1,0), (2,1), (3,1)
            // and (4,2).
            int dX = (x1 - x0);
            int dY = (y1 - y0);
            float gradient = Mathf.Abs((float)dY / (float)dX);
            float partial = 0;
            int pY = y0;

            for (int x = x0; x <= x1; x++)
            {
                bool drawPixel = true;
                if (steep)
                {
                    if (hasMask)
                    {
                        drawPixel = IsMaskPixelSet(pY - maskOffsetX, x - maskOffsetY, maskWidth);
                    }
                    if (drawPixel)
                    {
                        texture.SetPixel(pY, x, m_primaryColor);
                    }
                }
                else
                {
                    if (hasMask)
                    {
                        drawPixel = IsMaskPixelSet(x - maskOffsetX, pY - maskOffsetY, maskWidth);
                    }
                    if (drawPixel)
                    {
                        texture.SetPixel(x, pY, m_primaryColor);
                    }
                }
                // The minor coordinate steps towards y1 once the accumulated slope exceeds half a
                // pixel, and the carried error drops by one.
                partial += gradient;
                if (partial > .5f)
                {
                    pY += (y1 > y0 ? 1 : -1);
                    partial--;
                }
            }
        }
    }
}
