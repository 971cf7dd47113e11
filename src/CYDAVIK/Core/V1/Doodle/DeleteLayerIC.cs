/*
 * Deletes a layer as an undoable command and keeps the removed Layer object, so UnExecute can add
 * it back and reselect it. The view receives matching delete, add and select commands.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class DeleteLayerIC : InputCommand {

		public DeleteLayerIC() {
		}

		public DeleteLayerIC(int layerIndex) {
			layerId = layerIndex;
		}

		public int layerId { get; set; }
		public Layer deletedLayer { get; set; }

		public override string ToString() {
			return string.Format("{0}:{1}", GetType().Name, layerId);
		}

		protected override List<OutputCommand> Execute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();
			if (layerId == -1) {
				layerId = doc.selectedLayerId;
			}

			List<OutputCommand> output = new List<OutputCommand>();

			// The last remaining layer is never deleted. The empty output means nothing changes,
			// and deletedLayer stays unset.
			if (doc.layers.count <= 1) {
				return output;
			}

			deletedLayer = doc.layers.GetById(layerId);
			// The neighbour is looked up while the layer is still in the container, before the
			// deletion, and becomes the new selection.
			doc.selectedLayerId = doc.layers.GetLayerBelowOrAbove(deletedLayer.id).id;
			doc.layers.DeleteChildById(deletedLayer.id);

			output.Add(new DeleteLayerOC(layerId));
			output.Add(new SelectLayerOC(doc.selectedLayerId));

			return output;
		}

		protected override List<OutputCommand> UnExecute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();

			// The same Layer object is re-added, and the view rebuilds it at the document's size.
			doc.layers.Add(deletedLayer);
			doc.selectedLayerId = deletedLayer.id;
			return new List<OutputCommand>() {
                new AddLayerOC(deletedLayer, doc.width, doc.height),
                new SelectLayerOC(deletedLayer.id)
			};
		}
	}
}
