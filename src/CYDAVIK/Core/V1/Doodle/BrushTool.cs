/*
 * Base class for brush tools. It adds a hardness value and an anti-aliasing sample count to Tool,
 * and reports that drawing does not need an active layer.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class BrushTool : Tool 
	{
		#region Properties
		public float hardness { get; set; }
		#endregion
		
		#region public methods
		public Drawing.Samples AntiAlias = Drawing.Samples.Samples4;
		#endregion
		
		#region private constants
		public BrushTool()
			: base()
		{
		}
		
		public BrushTool( int id, int size )
			: base( id, size )
		{
		}

		public override bool DoesNeedActiveLayerForDraw()
		{
			return false;
		}
		#endregion
	}
}
