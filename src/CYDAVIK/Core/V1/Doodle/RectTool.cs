/*
 * The outline of a rectangle from the point where the stroke began to the pointer, drawn anew in the
 * overlay at each drag position with lines of the tool's radius.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class RectTool : Tool
    {
        public RectTool()
        {
        }

        public RectTool(int id, int size)
            : base(id, size)
        {
        }

        public override void OnDraw(Vector2 pixel)
        {
            Drawing.FillTextureOneColor(m_drawingTexture, Color.clear);
            Vector2 a = startPixel;
            Vector2 b = new Vector2(pixel.x, startPixel.y);
            Vector2 c = pixel;
            Vector2 d = new Vector2(startPixel.x, pixel.y);
            Drawing.PaintLine(a, b, size, m_primaryColor, 1, m_drawingTexture);
            Drawing.PaintLine(b, c, size, m_primaryColor, 1, m_drawingTexture);
            Drawing.PaintLine(c, d, size, m_primaryColor, 1, m_drawingTexture);
            Drawing.PaintLine(d, a, size, m_primaryColor, 1, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }
    }
}
