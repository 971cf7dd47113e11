/*
 * An eraser that softens alpha along each dragged segment of the active layer's clone, instead of
 * using Drawing.EraseLine. When a mask layer exists, only pixels over opaque parts of the mask are
 * affected. It inherits the begin and end handling of EraserTool, so m_lastPixel comes from
 * OnDrawingBegin and the clone is returned on release.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class EraserWithMasking : EraserTool
    {
        #region constructors
        public EraserWithMasking() { }
        public EraserWithMasking(int id, int size, float hardness = 0.5f) : base(id, size, hardness)
        {
           
        }
        #endregion
        public override void OnDraw(Vector2 pixel)
        {
            Debug.Log("EraserTool OnDraw");
            Drawing.NumSamples = AntiAlias;
            EraseSoftEdges(pixel, m_lastPixel, size, m_primaryColor, hardness, m_clonedAcvtiveLayerTexture);
            m_clonedAcvtiveLayerTexture.Apply();
            m_lastPixel = pixel;
        }
        private Texture2D EraseSoftEdges(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
        {
            bool hasMask = false;
            int maskOffsetX = 0;
            int maskOffsetY = 0;
            int maskWidth = 1;
            // Without a mask layer, hasMask stays false and every pixel within the radius is
            // processed.
            if (m_maskLayer != null)
            {
                hasMask = true;
                maskOffsetX = (int)m_maskLayer.rect.x;
                maskOffsetY = (int)m_maskLayer.rect.y;
    
                maskWidth = m_maskLayer.texture.width;
            }


            Color col2 = col;
            col2.a = 0f;
            col.a = 1f;

            float rad2 = rad;
            float ymin = Mathf.Clamp(Mathf.Min(from.y, to.y) - rad2, 0f, tex.height);
            float xmin = Mathf.Clamp(Mathf.Min(from.x, to.x) - rad2, 0f, tex.width);
            float ymax = Mathf.Clamp(Mathf.Max(from.y, to.y) + rad2, 0f, tex.height);
            float xmax = Mathf.Clamp(Mathf.Max(from.x, to.x) + rad2, 0f, tex.width);

            float width = xmax - xmin;
            float height = ymax - ymin;

            int xOffset = (int)xmin;
            int yOffset = (int)ymin;


            float radSq = (rad + 1f) * (rad + 1f);
            Color[] array = tex.GetPixels((int)xmin, (int)ymin, (int)width, (int)height, 0);
            Vector2 vector = new Vector2(xmin, ymin);

            float alphaFactor = 0f;
            for (int i = 0; i < (int)height; i++)
            {
                for (int j = 0; j < (int)width; j++)
                {
                    bool drawPixel = true;
                    if (hasMask)
                    {
                        drawPixel = false;
                        Vector2 realRelativeCoordinates =  new Vector2(j + xOffset - maskOffsetX, i + yOffset - maskOffsetY);
                        // Mask-local coordinates are checked against the mask layer's rect size.
                        // The mask pixel is then read row-major with the mask texture width, and
                        // it must have alpha greater than 3.
                        if (realRelativeCoordinates.x >= 0 && realRelativeCoordinates.y >= 0 &&
                            realRelativeCoordinates.x < m_maskLayer.rect.width && realRelativeCoordinates.y < m_maskLayer.rect.height)
                        {
                            drawPixel = m_maskPixels[(int)realRelativeCoordinates.y * maskWidth + (int)realRelativeCoordinates.x].a > 3;
                        }
                    }
                    if (drawPixel)
                    {

                        Vector2 pixel = new Vector2((float)j, (float)i) + vector;
                        Vector2 pixelCenter = pixel + new Vector2(.5f, .5f);
                        float distance = (pixelCenter - Mathfx.NearestPointStrict(from, to, pixelCenter)).sqrMagnitude;
                        // Pixels more than rad+1 from the segment are skipped. For example, rad 10
                        // accepts squared distances up to 121.
                        if (distance > radSq)
                        {
                            continue;
                        }

                        distance = Mathf.Sqrt(distance);

                        // The alpha multiplier is 1 − hardness·|rad − d|/rad. With rad 10 and
                        // hardness 0.5, the multiplier is 0.5 at the centre, 1 (no change) at d =
                        // 10, and 0.95 at d = 11, so the centre loses the most alpha.
                        alphaFactor = 1f - hardness * Mathf.Abs(rad - distance) / rad;
                        Color color = array[i * (int)width + j];
                        // Only alpha is scaled, and RGB is kept. Multipliers at or below zero
                        // leave the pixel unchanged.
                        if (alphaFactor > 0f)
                        {
                            color.a *= alphaFactor;
                        }
                        array[i * (int)width + j] = color;
                    }
                }
            }
            // Writes the edited block back at its truncated origin. The caller uploads it with
            // Apply.
            tex.SetPixels((int)vector.x, (int)vector.y, (int)width, (int)height, array, 0);
            return tex;
        }
    }
}
