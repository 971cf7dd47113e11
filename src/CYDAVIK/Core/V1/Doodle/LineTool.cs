/*
 * A straight line of the tool's radius from the point where the stroke began to the pointer, drawn anew
 * in the overlay at each drag position; the stroke's end merges it into the layer.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class LineTool : Tool
    {
        public LineTool()
        {
            hardness = 1;
        }

        public LineTool(int id, int size, float hardness)
            : base(id, size)
        {
            this.hardness = hardness;
        }

        public float hardness { get; set; }

        public override void OnDraw(Vector2 pixel)
        {
            Drawing.FillTextureOneColor(m_drawingTexture, Color.clear);
            Drawing.PaintLine(startPixel, pixel, size, m_primaryColor, hardness, m_drawingTexture);
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }
    }
}
