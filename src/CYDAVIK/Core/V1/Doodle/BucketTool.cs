/*
 * Flood-fill tool. It does nothing while the pointer moves. When drawing ends, it fills the
 * connected region around the clicked pixel, starting from that pixel's color, with the primary
 * color. It works on the clone of the active layer's texture, so it requires an active layer, and
 * returns that clone.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class BucketTool : Tool
	{
		#region Properties
		public bool congruous { get; set; }
		public int tolerance { get; set; }
		#endregion

		#region public methods
		public BucketTool()
		: base()
		{
		}
		
		public BucketTool( int id, bool congruous, int tolerance )
		: base( id, 1 )
		{
			this.congruous = congruous;
			this.tolerance = tolerance;
		}
		
		public override bool DoesNeedActiveLayerForDraw()
		{
			return true;
		}
		
		public override void OnDrawingBegin( Vector2 pixel )
		{
		}
		
		public override void OnDraw( Vector2 pixel )
		{
		}
		
		public override Texture2D OnDrawingEnd( Vector2 pixel )
		{
			// The pixel array is filled in place through the ref argument, then written back with
			// a single SetPixels32 and uploaded.
			Color32[] tex = m_clonedAcvtiveLayerTexture.GetPixels32();
			Color colP = m_clonedAcvtiveLayerTexture.GetPixel( (int)pixel.x, (int)pixel.y );
			TextureUtilities.FloodFill( (int) pixel.x, (int) pixel.y, m_clonedAcvtiveLayerTexture.width, m_clonedAcvtiveLayerTexture.height, colP, m_primaryColor, ref tex );

			m_clonedAcvtiveLayerTexture.SetPixels32( tex );
			m_clonedAcvtiveLayerTexture.Apply();
			return m_clonedAcvtiveLayerTexture;
		}
		#endregion
	}
}
