/*
 * Undoable command that changes the document's selected layer id and reports the new selection.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectLayerIC : InputCommand
    {
        public SelectLayerIC()
        {
        }

        public SelectLayerIC(int layerId)
        {
            this.layerId = layerId;
        }

        /// <summary>
        /// int.MinValue and int.MaxValue are markers for the lowest and highest layer id. Other
        /// values are used as given, without checking that the layer exists.
        /// </summary>
        private int layerId { get; set; }

        private int oldlayerIndex { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, layerId);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            // The marker is overwritten by the resolved id, so a redo selects the same layer even
            // if layers have been added since.
            if (layerId == int.MinValue)
                layerId = doc.layers.GetMinId();

            if (layerId == int.MaxValue)
                layerId = doc.layers.GetMaxId();

            // Saves the previously selected layer id, which UnExecute restores.
            oldlayerIndex = doc.selectedLayerId;
            doc.selectedLayerId = layerId;

            return new List<OutputCommand>
            {
                new SelectLayerOC(layerId)
            };
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            doc.selectedLayerId = oldlayerIndex;
            return new List<OutputCommand>
            {
                new SelectLayerOC(oldlayerIndex)
            };
        }
    }
}
