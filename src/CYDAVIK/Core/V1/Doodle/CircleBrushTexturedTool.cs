/*
 * Brush that paints a circle shaped by an opacity mask texture along each segment from the
 * previous pointer position to the current one. OnDrawingBegin records the start point. Each
 * OnDraw paints one segment on the drawing texture, moves the start point forward and uploads the
 * texture.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class CircleBrushTexturedTool : BrushTool
	{
		#region Properties
		public bool forceWhite { get; set; }
		
		private Texture2D opacityMask { get; set; }
		#endregion

		#region public methods
		public CircleBrushTexturedTool()
			: base()
		{
		}
		
		public CircleBrushTexturedTool( int id, int size, float hardness, Texture2D opacityMask )
			: base( id, size )
		{
			this.hardness = hardness;
			this.opacityMask = opacityMask;
		}

		public override bool DoesNeedActiveLayerForDraw()
		{
			return false;
		}
		
		public override void OnDrawingBegin( Vector2 pixel )
		{
			m_lastPixel = pixel;
		}
		
		public override void OnDraw( Vector2 pixel )
		{
			Drawing.NumSamples = AntiAlias;
			//draw the line to the desired position
			Drawing.PaintLineTexuredCircle(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture, opacityMask );
			
			m_lastPixel = pixel;
			m_drawingTexture.Apply();
		}
		#endregion
	}
}
