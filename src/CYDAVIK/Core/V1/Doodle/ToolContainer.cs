/*
 * One set of tools of a toolbox (a pencil, brushes, an eraser, ... of one size), each by its id.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ToolContainer : SerializableContainer<Tool>
    {
        public ToolContainer()
            : base()
        {
        }
    }
}
