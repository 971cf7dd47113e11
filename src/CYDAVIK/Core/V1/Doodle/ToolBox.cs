/*
 * The tool sets of a drawing model and the one selected; the active tool is picked from the selected set.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ToolBox : SerializableContainer<ToolContainer>
    {
        public ToolBox()
            : base()
        {
        }

        public int selectedToolContainerId { get; set; }

        public ToolContainer GetCurrentTools()
        {
            return GetById(selectedToolContainerId);
        }
    }
}
