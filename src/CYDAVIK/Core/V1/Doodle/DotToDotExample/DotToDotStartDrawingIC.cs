using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    /// <summary>
    /// Judges a dot press in auto mode. A press is correct only when dotIndex equals
    /// currentDotIndex. A correct press applies any supplied line texture to the active layer and
    /// then either finishes the level (when the current dot is the highest id) or advances the
    /// index and moves the helper circle. For example, with dots 0–4, pressing 0 advances to 1, and
    /// pressing 4 when the index is 4 shows the completion message and blocks input. A
    /// DotToDotStartDrawingOC is appended whenever the level does not end here.
    /// </summary>
    public class DotToDotStartDrawingIC : UpdateLayerTextureIC
    {
        public DotToDotStartDrawingIC(int dotIndex, Texture2D newlayerTextureWithLine, int origLayerId, Rect rect, Rect textureRect)
            : base(newlayerTextureWithLine, origLayerId, rect, textureRect)
        {
            this.dotIndex = dotIndex;
        }

        /// <summary>
        /// Used for the first press on dot 0; no line texture is supplied, so the layer is left
        /// unchanged.
        /// </summary>
        public DotToDotStartDrawingIC(int dotIndex)
        {
            this.dotIndex = dotIndex;
        }

        public int dotIndex
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, dotIndex);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            DotToDotExampleModel model = modelBase as DotToDotExampleModel;
            DotToDotDocument doc = model.GetDotToDotDocument();

            List<OutputCommand> output = new List<OutputCommand>();

            bool isConnectedCorrect = dotIndex == doc.currentDotIndex;
            if (isConnectedCorrect)
            {
                if (newLayerTexture != null)
                {
                    Layer layer = doc.GetActiveLayer();

                    oldActivelayerTexture = layer.texture;
                    layer.texture = newLayerTexture;
                    output.Add(new UpdateLayerTextureOC(layer.id, layer.texture, layer.rect, layer.textureRect, 0));
                }

                // Uses the maximum id rather than count - 1, which is the same value when ids run
                // 0 to count - 1.
                if (doc.currentDotIndex == doc.dots.GetMaxId())
                {
                    output.Add(new ShowMessageOC("Congratulations!", "Level complete!", 0));
                    output.Add(new BlockDrawingInputOC(true, 0));
                    // Returns before incrementing, so currentDotIndex stays at the last id and no
                    // DotToDotStartDrawingOC is added.
                    return output;
                }

                doc.currentDotIndex++;

                // The circle update is given tick 2, while the other commands here use 0.
                output.Add(new UpdateCurrentCircleAroundDotPositionOC(doc.currentDotIndex, 2));

                
            }

            output.Add(new DotToDotStartDrawingOC(dotIndex));

            return output;
        }
    }
}
