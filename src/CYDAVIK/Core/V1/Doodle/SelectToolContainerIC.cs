/*
 * Undoable command that selects which tool container in the toolbox is current, and reports that
 * container's tools along with every container id.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectToolContainerIC : InputCommand
    {
        public SelectToolContainerIC()
        {
        }

        public SelectToolContainerIC(int toolIndex)
        {
            toolContainerId = toolIndex;
        }

        public int toolContainerId { get; set; }

        public int oldToolContainerId { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, toolContainerId);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var outputCmds = new List<OutputCommand>();

            var toolbox = model.toolbox;
            if (model.toolbox == null)
            {
                Debug.LogError("You try to set tool in toolbox but toolbox is null");
                return outputCmds;
            }

            // A negative id selects the container with the lowest id. The resolved id is kept, so
            // a redo repeats the same choice.
            if (toolContainerId < 0)
                toolContainerId = toolbox.GetMinId();

            // An unknown id logs an error and returns no output, leaving the current selection and
            // oldToolContainerId unchanged.
            if (model.toolbox.GetById(toolContainerId) == null)
            {
                Debug.LogError("You try to set tool in toolbox but toolcontainer is null toolContainerId= " +
                               toolContainerId);
                return outputCmds;
            }

            // The old id is taken just before the change, so undo can switch back.
            oldToolContainerId = toolbox.selectedToolContainerId;
            toolbox.selectedToolContainerId = toolContainerId;

            // GetCurrentTools reads selectedToolContainerId, so this call must follow the
            // assignment above.
            outputCmds.Add(new SelectToolContainerOC(model.toolbox.GetCurrentTools(), toolbox.GetChildrenIds()));
            return outputCmds;
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var toolbox = model.toolbox;
            // Undo sets the saved id back and builds the same kind of output from the restored
            // selection.
            toolbox.selectedToolContainerId = oldToolContainerId;

            return new List<OutputCommand>
            {
                new SelectToolContainerOC(model.toolbox.GetCurrentTools(), toolbox.GetChildrenIds())
            };
        }
    }
}
