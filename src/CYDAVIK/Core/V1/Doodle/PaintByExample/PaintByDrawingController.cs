/*
 * Drawing controller variant that stores a selected colour as the primary colour and, when a
 * stroke ends, passes the stroke tool's resulting texture to a command that checks it against the
 * document's colour regions.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    public class PaintByDrawingController : DrawingController
    {
        [SerializeField]
        GameObject m_numbersContainer;

        public PaintByDrawingController()
            : base()
        {
        }

        public override float HandleOC(SelectColorOC command)
        {
            Debug.Log("PaintByDrawingController HandleOC SelectToolOC ");
            // Only the primary colour changes here, and the method returns 0.
            primaryColor = command.newColor;
                
            return 0;
        }

        protected override void EndDraw(PointerEventData data)
        {
            // Ignores a pointer-up that has no matching pointer-down, so each stroke is ended at
            // most once.
            if (!m_pointerDown)
            {
                return;
            }

            m_pointerDown = false;
            
            Debug.Log("3 DrawingController OnPointerUp");

            Texture2D result = m_strokeTool.OnDrawingEnd(ConvertScreenToTextureCoord(data.position));
            // A null result means the tool produced nothing, so no command runs. Otherwise the
            // whole texture is passed as both rects: a 640x480 result gives (0, 0, 640, 480)
            // twice.
            if (result != null)
            {
                Rect result_rect = new Rect(0, 0, result.width, result.height);
                Facade.instance.Run(new PaintByEndDrawingIC(result, m_strokeTool.origLayerId, result_rect, result_rect));
            }
        }
    }
}
