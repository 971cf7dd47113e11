/*
 * A one-pixel pencil that draws into the drawing texture without needing an active layer. Begin
 * plots the first point through DrawLineTo and marks the pointer as pressed. Each later move
 * connects to the new point and uploads the texture. Leaving the texture ends drawing for the rest
 * of the stroke.
 */
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle
{
   
   
    
    
    
    public class PencilTool : Tool
    {
        #region constructors
        public PencilTool() { }
        public PencilTool(int id, int size) : base(id, size)
        {

        }
#endregion
        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
            DrawLineTo(pixel, m_drawingTexture);
            m_mouseIsPressed = true;
        }

        public override void OnDraw(Vector2 pixel)
        {
            // A position outside the texture clears the pressed flag. Moves that return inside the
            // image draw nothing until the next OnDrawingBegin.
            if (!IsValidPixelCoordinates(pixel, m_drawingTexture))
            {
                Debug.Log("pixel is out of image");
                m_mouseIsPressed = false;
                return;
            }
            // Events that arrive while the pointer is not marked as pressed are ignored.
            if (!m_mouseIsPressed)
                return;

            DrawLineTo(pixel, m_drawingTexture);
            m_drawingTexture.Apply();
        }
    }
}
