/*
 * Stamps a round dab of the tool's radius in the primary colour where the pointer goes down.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class StampTool : Tool
    {
        public StampTool()
        {
        }

        public StampTool(int id, int size)
            : base(id, size)
        {
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
            Drawing.PaintLine(pixel, pixel, size, m_primaryColor, 1, m_drawingTexture);
            m_drawingTexture.Apply();
        }
    }
}
