/*
 * Judges a manual connection between two dots and applies its line if it is correct. A connection
 * counts only when it goes from currentDotIndex to the next id. For example, with currentDotIndex
 * 2, 2→3 is accepted and advances the index to 3, while 3→2 or 1→2 is rejected. An accepted line
 * replaces the active layer's texture and moves the helper circle. A DotToDotEndDrawingOC
 * reporting the result is appended in every case.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotEndDrawingIC : UpdateLayerTextureIC
    {
        public DotToDotEndDrawingIC(int dotIndexFirst, int dotIndexSecond, Texture2D newlayerTextureWithLine, int origLayerId, Rect rect, Rect textureRect)
            : base(newlayerTextureWithLine, origLayerId, rect, textureRect)
        {
            this.dotIndexFirst = dotIndexFirst;
            this.dotIndexSecond = dotIndexSecond;
        }

        public int dotIndexFirst
        {
            get;
            set;
        }

        public int dotIndexSecond
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1},{2}", this.GetType().Name, dotIndexFirst, dotIndexSecond);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            DotToDotExampleModel model = modelBase as DotToDotExampleModel;
            DotToDotDocument doc = model.GetDotToDotDocument();

            List<OutputCommand> output = new List<OutputCommand>();

            // Both conditions together enforce the order: the pair must be consecutive and must
            // start at the current dot.
            bool isConnectedCorrect = dotIndexFirst + 1 == dotIndexSecond && dotIndexFirst == doc.currentDotIndex;
            if (isConnectedCorrect)
            {
                doc.currentDotIndex++;
                Layer layer = doc.GetActiveLayer();

                // The previous texture is kept in the base-class field before it is replaced.
                oldActivelayerTexture = layer.texture;
                layer.texture = newLayerTexture;

                output.Add(new UpdateLayerTextureOC(layer.id, layer.texture, layer.rect, layer.textureRect, 0));
                output.Add(new UpdateCurrentCircleAroundDotPositionOC(doc.currentDotIndex, 0));

                //Level complete
                if (doc.currentDotIndex == doc.dots.count - 1)
                {
                    output.Add(new ShowMessageOC("Congratulations!", "Level complete!", 0));
                    output.Add(new BlockDrawingInputOC(true, 0));
                }
            }

            // Appended even when rejected, so the view gets feedback for wrong moves.
            output.Add(new DotToDotEndDrawingOC(dotIndexFirst, dotIndexSecond, isConnectedCorrect));

            return output;
        }
    }
}
