/*
 * Clears a layer by swapping its texture for a fully transparent one, keeping the old texture so
 * UnExecute can put it back. Both directions emit UpdateLayerTextureOC with the layer's current
 * texture and rects.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class ClearLayerIC : InputCommand {

		public ClearLayerIC() {
		}

		public ClearLayerIC(int origLayerId) {
			newLayerTexture = newLayerTexture;
			this.origLayerId = origLayerId;
		}

		public int origLayerId { get; set; }

		[DestroyImmediateIfCommandReleaseUnExecuted]
		public Texture2D newLayerTexture { get; set; }

		[DestroyImmediateIfCommandReleaseExecuted]
		public Texture2D oldActivelayerTexture { get; set; }

		public override string ToString() {
			return string.Format("{0}", GetType().Name);
		}

		protected override List<OutputCommand> Execute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();
			// -1 targets the selected layer, and the resolved id is stored for UnExecute.
			if (origLayerId == -1) {
				origLayerId = doc.selectedLayerId;
			}

			Layer layer = doc.layers.GetById(origLayerId);

			// The clear texture is created only on the first execution, so re-executing reuses it
			// instead of allocating another.
			if (newLayerTexture == null) {
				// A zero textureRect means the whole texture is used, so the clear texture copies
				// the full size; otherwise it takes the rect's size, e.g. a textureRect of
				// (64,64,32,32) gives a 32x32 texture.
				if (layer.textureRect == new Rect(0, 0, 0, 0)) {
					newLayerTexture = Layer.CreateMonoColorTexture(layer.texture.width, layer.texture.height, Color.clear);
				} else {
					newLayerTexture = Layer.CreateMonoColorTexture((int)layer.textureRect.width, (int)layer.textureRect.height, Color.clear);
				}
				newLayerTexture.name = layer.texture.name;
			}
			oldActivelayerTexture = layer.texture;
			layer.texture = newLayerTexture;

			return new List<OutputCommand>() {
				new UpdateLayerTextureOC(origLayerId, layer.texture, layer.rect, layer.textureRect)
			};
		}

		protected override List<OutputCommand> UnExecute(Model modelBase) {
			DrawingModel model = modelBase as DrawingModel;
			DrawingDocument doc = model.GetDrawingDocument();

			Layer layer = doc.layers.GetById(origLayerId);

			layer.texture = oldActivelayerTexture;
			List<OutputCommand> output = new List<OutputCommand>() {
				new UpdateLayerTextureOC(origLayerId, layer.texture, layer.rect, layer.textureRect)
			};
			return output;
		}
	}
}
