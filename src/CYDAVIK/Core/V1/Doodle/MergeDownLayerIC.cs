/*
 * Undoable command that replaces a layer and the layer beneath it with one merged layer, then
 * selects the merged layer. Execute keeps both originals and the merged result, so undo can swap
 * them back and redo can reuse the same merged layer. While the command is executed, the document
 * holds the merged layer and the command holds the originals; after undo the roles reverse.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class MergeDownLayerIC : InputCommand
    {
        /// <summary>
        /// Id of the upper layer. A negative value means the selected layer, and the field is
        /// replaced by that layer's id on the first run.
        /// </summary>
        private int m_layerAboveId;

        [DestroyImmediateIfCommandReleaseUnExecuted] private Layer m_mergedLayer;
        [DestroyImmediateIfCommandReleaseExecuted] private Layer m_oldLayerAbove;
        [DestroyImmediateIfCommandReleaseExecuted] private Layer m_oldLayerBelow;

        public MergeDownLayerIC()
        {
        }

        public MergeDownLayerIC(int layerId)
        {
            m_layerAboveId = layerId;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, m_layerAboveId);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();
            var outputCmds = new List<OutputCommand>();

            if (m_layerAboveId < 0)
                m_layerAboveId = doc.selectedLayerId;

            m_oldLayerAbove = doc.layers.GetById(m_layerAboveId);

            m_oldLayerBelow = doc.layers.GetLayerBelow(m_layerAboveId);

            if (m_oldLayerAbove == null || m_oldLayerBelow == null)
                return outputCmds;

            if (m_oldLayerAbove.id == m_oldLayerBelow.id)
            {
                Debug.LogError("Layer error");
                return outputCmds;
            }

            // The layers are merged only on the first execution. Redo re-adds the same object, so
            // its id stays stable for later commands.
            if (m_mergedLayer == null)
            {
                m_mergedLayer = Layer.MergeTwoLayers(m_oldLayerAbove, m_oldLayerBelow);
                // The merged layer takes the upper layer's stacking position.
                m_mergedLayer.zOrder = m_oldLayerAbove.zOrder;
            }

            doc.selectedLayerId = m_mergedLayer.id;


            // The merged layer is added before the originals are deleted. The output repeats these
            // steps in the same order, then selects the new layer.
            doc.layers.Add(m_mergedLayer);

            doc.layers.DeleteChildById(m_oldLayerAbove.id);
            doc.layers.DeleteChildById(m_oldLayerBelow.id);

            outputCmds.Add(new AddLayerOC(m_mergedLayer, doc.width, doc.height));
            outputCmds.Add(new DeleteLayerOC(m_oldLayerAbove.id));
            outputCmds.Add(new DeleteLayerOC(m_oldLayerBelow.id));
            outputCmds.Add(new SelectLayerOC(doc.selectedLayerId));
            return outputCmds;
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            var outputCmds = new List<OutputCommand>();

            // Execute stops before merging when there is no layer below, so there is nothing to
            // undo.
            if (m_oldLayerBelow == null)
                return outputCmds;

            doc.selectedLayerId = m_oldLayerAbove.id;

            doc.layers.DeleteChildById(m_mergedLayer.id);
            doc.layers.Add(m_oldLayerAbove);
            doc.layers.Add(m_oldLayerBelow);

            outputCmds.Add(new DeleteLayerOC(m_mergedLayer.id));
            outputCmds.Add(new AddLayerOC(m_oldLayerAbove, doc.width, doc.height));
            outputCmds.Add(new AddLayerOC(m_oldLayerBelow, doc.width, doc.height));
            outputCmds.Add(new SelectLayerOC(doc.selectedLayerId));

            return outputCmds;
        }
    }
}
