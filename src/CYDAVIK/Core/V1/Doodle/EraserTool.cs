/*
 * An eraser that works on a clone of the active layer's texture, so it requires an active layer.
 * Begin records the start pixel. Each drag event erases the segment from the previous pixel
 * through Drawing.EraseLine and uploads the clone. Release returns the clone as the new layer
 * content.
 */
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle
{
    public class EraserTool : BrushTool
    {
        #region constructors
        public EraserTool() { }
        public EraserTool(int id, int size, float hardness = 0.5f) : base(id, size)
        {
            this.hardness = hardness;

        }
        #endregion
        public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
        }

        public override void OnDraw(Vector2 pixel)
        {
            Drawing.NumSamples = AntiAlias;
            // Uses the same anti-alias sample count, radius, colour and hardness as the brush. The
            // clone is uploaded after every segment so the erase shows up while dragging.
            Drawing.EraseLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_clonedAcvtiveLayerTexture);
            m_clonedAcvtiveLayerTexture.Apply();
            m_lastPixel = pixel;
        }

        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            return m_clonedAcvtiveLayerTexture;
        }
    }
}
