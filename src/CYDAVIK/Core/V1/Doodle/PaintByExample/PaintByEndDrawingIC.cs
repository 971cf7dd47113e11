/*
 * Runs when a stroke ends. It checks the painted texture against the document's regions and keeps
 * that texture on the active layer only if the check passes. It then sends the view a layer update
 * followed by a result command, and the result command logs either a success message or a failure
 * message.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    public class PaintByEndDrawingIC : UpdateLayerTextureIC
	{
        public PaintByEndDrawingIC()
		{
		}

        public PaintByEndDrawingIC(Texture2D newlayerTextureWithPaintedElement, int origLayerId, Rect rect, Rect textureRect) 
            : base(newlayerTextureWithPaintedElement, origLayerId, rect, textureRect)
		{
		}

		protected override List<OutputCommand> Execute(Model model)
		{
            PaintByDocument doc = model.activeDocument as PaintByDocument;
            List<OutputCommand> commands = new List<OutputCommand>();

            // The texture of the layer that the stroke started from serves as the "before" image
            // for the check.
            Texture2D origLayerTexture = doc.layers.GetById(origLayerId).texture;
            bool isPaintedCorrect = doc.elements.DoesChangedPixelCorrect(newLayerTexture, origLayerTexture, doc.palette);

            Layer activeLayer = doc.GetActiveLayer();

            // On a failed check the active layer keeps its texture, so the update below resends
            // the unchanged texture.
            if (isPaintedCorrect)
			{
				// The replaced texture is stored in the inherited field before the new one takes
				// its place.
				oldActivelayerTexture = activeLayer.texture;
                activeLayer.texture = newLayerTexture;
			}

            // The update is sent in both cases, ahead of the result command.
            commands.Add(new UpdateLayerTextureOC(activeLayer.id, activeLayer.texture, activeLayer.rect, activeLayer.textureRect, 0));
            commands.Add(new PaintByEndDrawingOC(isPaintedCorrect));

			return commands;
		}
	}



	public class PaintByEndDrawingOC : OutputCommand
	{
		public PaintByEndDrawingOC()
		{
		}

        public PaintByEndDrawingOC(bool isPaintedCorrect)
		{
			this.isPaintedCorrect = isPaintedCorrect;
		}

		bool isPaintedCorrect{ get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}",
                this.GetType().Name, 
                isPaintedCorrect);
        }

        protected override float Execute(View view)
        {
            if (isPaintedCorrect)
			{
                Debug.Log("Play connect OK Effect");
			}
			else
			{
                Debug.Log("Play connect Fail Effect");
			}
			return 0;
        }
    }
}
