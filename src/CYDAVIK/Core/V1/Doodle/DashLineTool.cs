/*
 * A dashed-line tool that, on every pointer move, redraws one dashed line from the stroke's start
 * pixel to the current pixel into the drawing texture. The line is drawn through Drawing's GL dash
 * routine with the optional mask layer applied. The tool draws without needing an active layer.
 */
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle
{
    public class DashLineTool : LineToolWithMaskingBase
    {
        #region constructors
     public DashLineTool() { }
        public DashLineTool(int id, int size, float hardness, float dashLength, float emptyLength) : base(id, size, hardness)
        {
            this.dashLength = dashLength;
            this.emptyLength = emptyLength;
        }
#endregion
        public float dashLength { get; set; }
        public float emptyLength { get; set; }

        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            base.OnDrawingBegin(pixel);
        }

        public override void OnDraw(Vector2 pixel)
        {
                // Repeated events at the same position are ignored, so the line is only redrawn
                // when the pointer actually moves.
                if (m_lastPixel != pixel)
                {
                    m_lastPixel = pixel;
                    // With no mask layer, the material gets a null mask texture and the rect is
                    // default(Rect). Otherwise, the mask layer's texture and rect limit where the
                    // dashes land.
                    Material material = GetMaskMaterial (m_primaryColor, m_maskLayer == null ? null : m_maskLayer.texture);
                    Rect maskRect = m_maskLayer == null ? default(Rect) : m_maskLayer.rect;
                    Drawing.DrawDashLineGLWithMask(startPixel, m_lastPixel, size, dashLength, emptyLength, m_primaryColor,m_drawingTexture, material, maskRect, true);
                }
        }
    }

}
