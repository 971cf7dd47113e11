/*
 * Undoable command that selects a tool inside the current tool container, and reports that tool
 * together with the ids of all tools in the container.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectToolIC : InputCommand
    {
        public SelectToolIC()
        {
        }

        public SelectToolIC(int toolIndex)
        {
            toolId = toolIndex;
        }

        public int toolId { get; set; }

        public int oldToolId { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, toolId);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var outputCmds = new List<OutputCommand>();
            if (model.toolbox == null)
            {
                Debug.LogError("You try to set tool in toolbox but toolbox is null");
                return outputCmds;
            }

            // GetCurrentTools depends on the selected container, which is why
            // SelectToolContainerIC runs first at document start.
            if (model.toolbox.GetCurrentTools() == null)
            {
                Debug.LogError("You try to set tool in toolbox but toolcontainer is null");
                return outputCmds;
            }
            var curTools = model.toolbox.GetCurrentTools();

            // Captured before validation, so if the tool is not found, oldToolId simply equals the
            // unchanged selection.
            oldToolId = model.selectedToolId;
            // A negative id picks the lowest tool id in the container and is stored, so a redo
            // chooses the same tool.
            if (toolId < 0)
                toolId = curTools.GetMinId();

            var tool = curTools.GetById(toolId);
            if (tool == null)
            {
                Debug.LogError("You try to set tool in toolbox but tool is not found");
                return outputCmds;
            }

            model.selectedToolId = toolId;

            // GetActiveTool looks up selectedToolId in the current container, so it returns the
            // tool set just above.
            outputCmds.Add(new SelectToolOC(model.GetActiveTool(), curTools.GetChildrenIds()));
            return outputCmds;
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            // Undo uses the container that is current at undo time, both to list the ids and to
            // find the old tool.
            var curTools = model.toolbox.GetCurrentTools();
            model.selectedToolId = oldToolId;
            return new List<OutputCommand>
            {
                new SelectToolOC(model.GetActiveTool(), curTools.GetChildrenIds())
            };
        }
    }
}
