/*
 * Undoable command that sets a layer's tint colour in the model and tells the view to show it;
 * undo puts back the colour saved during Execute.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class ChangeLayerColorIC : InputCommand
	{
		public ChangeLayerColorIC()
		{
		}
		
		public ChangeLayerColorIC(int layerId, Color newColor)
		{
			this.layerId = layerId;
			this.newColor = newColor;
		}
		
		public int layerId { get; set; }
		public Color oldColor { get; set; }
		public Color newColor { get; set; }
		
		public override string ToString()
		{
            return string.Format("{0}:{1}", this.GetType().Name, layerId);
		}
		
		protected override List<OutputCommand> Execute(Model modelBase)
		{
			DrawingModel drawingModel = modelBase as DrawingModel;
			var doc = drawingModel.GetDrawingDocument();
			
			// -1 targets the selected layer; the resolved id is stored, so undo and any re-run act
			// on that same layer even if the selection changes.
			if (layerId == -1)
			{
				layerId = doc.selectedLayerId;
			}
			
			Layer layer = doc.layers.GetById(layerId);
			// Saved before overwriting so UnExecute can put it back.
			oldColor = layer.color;
			
			layer.color = newColor;
			
			return new List<OutputCommand>{ new ChangeLayerColorOC(layerId, layer.color) };
		}
		
		protected override List<OutputCommand> UnExecute(Model modelBase)
		{
			DrawingModel drawingModel = modelBase as DrawingModel;
			var doc = drawingModel.GetDrawingDocument();
			
			Layer layer = doc.layers.GetById(layerId);
			
			layer.color = oldColor;
			
			return new List<OutputCommand>{ new ChangeLayerColorOC(layerId, layer.color) };
		}
	}
}
