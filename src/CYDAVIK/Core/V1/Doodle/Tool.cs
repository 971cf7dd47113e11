/*
 * Base of the drawing tools of a toolbox. For each stroke the DrawingController calls InitDrawingTool
 * (the overlay drawing texture, the clone of the active layer's texture for tools that need it, the
 * active and masking layer views, the colours), then OnDrawingBegin, OnDraw for each drag position and
 * OnDrawingEnd, which returns the layer's new texture or null when the layer stays as it is. By default
 * a tool paints into the overlay, and the stroke ends with the overlay merged over the active layer.
 * size is the tool's radius in pixels (the width of the pencil's line).
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class Tool : SerializableObject
    {
        protected Vector2 m_lastPixel;
        protected Color m_primaryColor;
        protected Texture2D m_drawingTexture;
        protected Texture2D m_clonedAcvtiveLayerTexture;
        protected LayerView m_origLayer;
        protected LayerView m_maskLayer;
        protected Color32[] m_maskPixels;
        protected bool m_mouseIsPressed;
        protected bool m_line;

        public Tool()
            : base()
        {
        }

        public Tool(int id, int size)
        {
            this.id = id;
            this.size = size;
        }

        public int size { get; set; }

        [NoSerialization]
        public Vector2 startPixel { get; set; }

        [NoSerialization]
        public int origLayerId { get; protected set; }

        public virtual bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public virtual void InitWithModel(DrawingModel model)
        {
        }

        public virtual void Release()
        {
            m_drawingTexture = null;
            m_clonedAcvtiveLayerTexture = null;
            m_origLayer = null;
            m_maskLayer = null;
            m_maskPixels = null;
        }

        public virtual void InitDrawingTool(Vector2 pixel, Texture2D drawingTexture, Texture2D clonedActiveLayerTexture, LayerView activeLayer,
            LayerView maskLayer, int activeLayerId, Color primaryColor, Color secondaryColor, Rect activeRect)
        {
            startPixel = pixel;
            m_lastPixel = pixel;
            m_drawingTexture = drawingTexture;
            m_clonedAcvtiveLayerTexture = clonedActiveLayerTexture;
            m_origLayer = activeLayer;
            m_maskLayer = maskLayer;
            m_maskPixels = maskLayer == null ? null : maskLayer.texture.GetPixels32();
            origLayerId = activeLayerId;
            m_primaryColor = primaryColor;
            m_mouseIsPressed = false;
            m_line = false;
        }

        public virtual void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
        }

        public virtual void OnDraw(Vector2 pixel)
        {
        }

        public virtual Texture2D OnDrawingEnd(Vector2 pixel)
        {
            Texture2D layerTexture = m_origLayer.texture;
            Rect drawingRect = new Rect(0, 0, m_drawingTexture.width, m_drawingTexture.height);
            if (m_origLayer.rect == drawingRect && (m_origLayer.textureRect == default(Rect) || m_origLayer.textureRect == drawingRect)
                && layerTexture.width == m_drawingTexture.width && layerTexture.height == m_drawingTexture.height)
            {
                return Layer.MergeTwoTexture(m_drawingTexture, layerTexture);
            }
            return Layer.MergeDrawingTextureToLayer(m_drawingTexture, drawingRect, default(Rect), layerTexture, m_origLayer.rect, m_origLayer.textureRect);
        }

        // a line size pixels wide in the primary colour from the last pixel, or the pixel alone when a stroke begins
        protected void DrawLineTo(Vector2 pixel, Texture2D texture)
        {
            if (m_line)
            {
                DrawLine((int)m_lastPixel.x, (int)m_lastPixel.y, (int)pixel.x, (int)pixel.y, texture);
            }
            else
            {
                Plot((int)pixel.x, (int)pixel.y, texture);
            }
            m_lastPixel = pixel;
            m_line = true;
        }

        protected bool IsValidPixelCoordinates(Vector2 pixel, Texture2D texture)
        {
            return pixel.x >= 0 && pixel.y >= 0 && pixel.x < texture.width && pixel.y < texture.height;
        }

        // whether the mask pixel (maskX, maskY) of mask rows maskWidth pixels long is set; one outside the mask is not
        protected bool IsMaskPixelSet(int maskX, int maskY, int maskWidth)
        {
            if (maskX < 0 || maskX >= maskWidth || maskY < 0)
                return false;
            int index = maskY * maskWidth + maskX;
            return index < m_maskPixels.Length && m_maskPixels[index].a > 3;
        }

        protected void SwapInt(ref int lhs, ref int rhs)
        {
            int tmp = lhs;
            lhs = rhs;
            rhs = tmp;
        }

        void DrawLine(int x0, int y0, int x1, int y1, Texture2D texture)
        {
            bool steep = Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1);
            if (steep)
            {
                SwapInt(ref x0, ref y0);
                SwapInt(ref x1, ref y1);
            }
            if (x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }
            float slope = x1 == x0 ? 0 : Mathf.Abs((float)(y1 - y0) / (x1 - x0));
            float error = 0;
            int y = y0;
            for (int x = x0; x <= x1; x++)
            {
                if (steep)
                {
                    Plot(y, x, texture);
                }
                else
                {
                    Plot(x, y, texture);
                }
                error += slope;
                if (error > 0.5f)
                {
                    y += y1 > y0 ? 1 : -1;
                    error -= 1;
                }
            }
        }

        // the size x size square around the pixel
        void Plot(int x, int y, Texture2D texture)
        {
            for (int py = y - size / 2; py < y - size / 2 + size; py++)
            {
                for (int px = x - size / 2; px < x - size / 2 + size; px++)
                {
                    if (IsValidPixelCoordinates(new Vector2(px, py), texture))
                    {
                        texture.SetPixel(px, py, m_primaryColor);
                    }
                }
            }
        }
    }
}
