/*
 * View-side command that applies a colour to one layer view, found by id in LayerViewSet.instance.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
	public class ChangeLayerColorOC : OutputCommand
	{
		public ChangeLayerColorOC()
		{
		}
		
		public ChangeLayerColorOC(int layerId, Color color, int tick = 0) : base(tick)
		{
			this.color = color;
			this.layerId = layerId;
		}
		
		public int layerId { get; set; }
		public Color color { get; set; }
		
		public override string ToString()
		{
            return string.Format("{0}:{1},{2}", this.GetType().Name, layerId, color);
		}
		
		
		/// <summary>
		/// Hands the colour to the LayerView and returns 0.0f, as the other handlers here do.
		/// </summary>
		protected override float Execute(View view)
		{
			LayerView layerView = LayerViewSet.instance.GetLayerViewById(layerId);
			layerView.SetColor(color);
			return 0.0f;
		}
	}
}
