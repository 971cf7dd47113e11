/*
 * Drawing model that owns the toolbox and the selected tool id. Model start lets each tool bind to
 * this model. Document start appends layer-list, tool, colour and layer selection output after the
 * base commands.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DrawingModel : Model
    {
        public DrawingModel()
        {
        }

        public int maxLayerNumber { get; set; }

        public TextureFillInfoContainer textureFillInfoContainer { get; set; }

        public ToolBox toolbox { get; set; }
        public int selectedToolId { get; set; }

        public DrawingDocument GetDrawingDocument()
        {
            return activeDocument as DrawingDocument;
        }

        public override List<OutputCommand> GetStartModelCommands()
        {
            var outputCmds = base.GetStartModelCommands();
            InitTools();
            return outputCmds;
        }

        /// <summary>
        /// Walks two levels: each toolbox child is a tool container, and each of its children is
        /// treated as a Tool and bound to this model.
        /// </summary>
        private void InitTools()
        {
            foreach (var serializeObject in toolbox.children.Values)
            {
                foreach (var sObject in serializeObject.children.Values)
                {
                    var tool = sObject as Tool;
                    tool.InitWithModel(this);
                }
            }
        }

        /// <summary>
        /// Mirrors InitTools, releasing every tool in every container.
        /// </summary>
        public void ReleaseTools()
        {
            foreach (var serializeObject in toolbox.children.Values)
            {
                foreach (var sObject in serializeObject.children.Values)
                {
                    var tool = sObject as Tool;
                    tool.Release();
                }
            }
        }

        public override List<OutputCommand> GetStartDocumentCommands()
        {
            var doc = GetDrawingDocument();
            var outputCmds = base.GetStartDocumentCommands();
            outputCmds.Add(new UpdateLayersListOC(doc.selectedLayerId, doc.layers));
            // The container must be chosen before the tool, because SelectToolIC looks the tool up
            // in the toolbox's current container. int.MinValue is negative, so both commands pick
            // the lowest id.
            outputCmds.AddRange(new SelectToolContainerIC(int.MinValue).Invoke(this));
            outputCmds.AddRange(new SelectToolIC(int.MinValue).Invoke(this));
            // Index 1 sets the secondary colour to red, and index 0 sets the primary colour to
            // blue.
            outputCmds.AddRange(new SelectColorIC(1, Color.red).Invoke(this));
            outputCmds.AddRange(new SelectColorIC(0, Color.blue).Invoke(this));
            // int.MaxValue makes SelectLayerIC select the layer with the highest id.
            outputCmds.AddRange(new SelectLayerIC(int.MaxValue).Invoke(this));
            return outputCmds;
        }

        public Tool GetActiveTool()
        {
            return toolbox.GetCurrentTools().GetById(selectedToolId);
        }

        public override Type GetRecomendedDocumentType()
        {
            return typeof(DrawingDocument);
        }
    }
}
