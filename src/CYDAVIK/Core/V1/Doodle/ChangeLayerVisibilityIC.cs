/*
 * Toggles one layer's hidden flag as an undoable command. Execute resolves the target layer, saves
 * its previous flag and applies the new one, and UnExecute restores the saved flag. Both return a
 * ChangeLayerVisibilityOC that carries the resulting visibility to the view.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class ChangeLayerVisibilityIC: InputCommand {

		public ChangeLayerVisibilityIC() {
		}

		public ChangeLayerVisibilityIC(int layerId, bool newIsHided) {
			this.layerId = layerId;
			this.newIsHided = newIsHided;
		}

		public int layerId { get; set; }
		public bool newIsHided { get; set; }
		public bool oldIsHided { get; set; }

		public override string ToString() {
			return string.Format("{0}:{1}", GetType().Name, layerId);
		}

		protected override List<OutputCommand> Execute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();
			// -1 means the selected layer. The resolved id is written back, so UnExecute and any
			// re-run act on the same layer even if the selection changes later.
			if (layerId == -1) {
				layerId = doc.selectedLayerId;
			}

			Layer layer = doc.layers.GetById(layerId);

			oldIsHided = layer.isHided;
			layer.isHided = newIsHided;

			return new List<OutputCommand>() {
				new ChangeLayerVisibilityOC(layerId, !layer.isHided)
			};
		}

		protected override List<OutputCommand> UnExecute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();

			Layer layer = doc.layers.GetById(layerId);

			layer.isHided = oldIsHided;
			return new List<OutputCommand>() {
				new ChangeLayerVisibilityOC(layerId, !layer.isHided)
			};
		}
	}
}
