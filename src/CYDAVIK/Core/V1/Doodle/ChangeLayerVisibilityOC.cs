/*
 * View-side half of a visibility change: it looks up the layer's view by id and activates or
 * deactivates its GameObject, so a hidden layer is switched off in the scene.
 */
using UnityEngine;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class ChangeLayerVisibilityOC: OutputCommand {

		public ChangeLayerVisibilityOC() {
		}

		public ChangeLayerVisibilityOC(int layerId, bool visibility, int tick = 0): base(tick) {
			this.visibility = visibility;
			this.layerId = layerId;
		}

		public int layerId { get; set; }

		public bool visibility { get; set; }

		public override string ToString() {
			return string.Format("{0}:{1}", GetType().Name, layerId);
		}

		protected override float Execute(View view) {
			LayerView layerView = LayerViewSet.instance.GetLayerViewById(layerId);
			layerView.gameObject.name = layerView.gameObject.name;
			// visibility is the inverse of the model's isHided flag, as computed by
			// ChangeLayerVisibilityIC.
			layerView.gameObject.SetActive(visibility);
			return 0.0f;
		}
	}
}
