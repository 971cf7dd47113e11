/*
 * Soft round brush. OnDrawingBegin records the start point, and each OnDraw paints a segment from
 * the previous point to the current one with Drawing.PaintLine, using size, hardness and the
 * anti-alias setting. With forceWhite, the primary color is replaced by white before painting.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class CircleBrushTool : BrushTool
	{
		#region Properties
		public bool forceWhite { get; set; }
		#endregion

		#region public methods
		public CircleBrushTool()
			: base()
		{
		}
		
		public CircleBrushTool( int id, int size, float hardness, bool forceWhite )
			: base( id, size )
		{
			this.hardness = hardness;
			this.forceWhite = forceWhite;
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
			if( forceWhite )
				m_primaryColor = Color.white;
			
			//draw the line to the desired position
			Drawing.PaintLine(pixel, m_lastPixel, size, m_primaryColor, hardness, m_drawingTexture);
			
			m_lastPixel = pixel;
			m_drawingTexture.Apply();
		}
		#endregion
	}
}
