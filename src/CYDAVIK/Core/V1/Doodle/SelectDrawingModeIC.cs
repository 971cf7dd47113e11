/*
 * Undoable command that sets the drawing mode of one layer, by default the active layer, and
 * reports the change for that layer id.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectDrawingModeIC : InputCommand
    {
        /// <summary>
        /// -1 means the active layer, and any negative id is treated the same way.
        /// </summary>
        public SelectDrawingModeIC()
        {
            layerId = -1;
        }

        public SelectDrawingModeIC(DrawingMode drawingMode, int layerId = -1)
        {
            this.layerId = layerId;
            this.drawingMode = drawingMode;
        }

        public int layerId { get; set; }
        public DrawingMode drawingMode { get; set; }
        public DrawingMode oldDrawingMode { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, drawingMode);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            // A negative layerId is resolved here on every run rather than stored, so it targets
            // whichever layer is active at that moment.
            var activeLayer = layerId < 0 ? doc.GetActiveLayer() : doc.layers.GetById(layerId);

            oldDrawingMode = activeLayer.drawingMode;

            activeLayer.drawingMode = drawingMode;

            return new List<OutputCommand>
            {
                new SelectDrawingModeOC(activeLayer.id, drawingMode)
            };
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            // The layer is resolved again for undo, so with a negative layerId the mode is
            // restored on the layer that is active at undo time.
            var activeLayer = layerId < 0 ? doc.GetActiveLayer() : doc.layers.GetById(layerId);

            activeLayer.drawingMode = oldDrawingMode;

            return new List<OutputCommand>
            {
                new SelectDrawingModeOC(activeLayer.id, oldDrawingMode)
            };
        }
    }
}
