/*
 * Output command that carries the selected ToolContainer and a list of container ids; Execute
 * returns 0 without using the view.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectToolContainerOC : OutputCommand
    {

        public SelectToolContainerOC()
        {

        }

        public SelectToolContainerOC(ToolContainer selectedToolContainer, List<int> toolContainerIds)
        {
            this.toolContainerIds = toolContainerIds;
            this.selectedToolContainer = selectedToolContainer;
        }

        public ToolContainer selectedToolContainer
        {
            get;
            set;
        }


        public List<int> toolContainerIds
        {
            get;
            set;
        }


        public override string ToString()
        {
            // Prints the container's runtime type name followed by its own ToString text, so
            // selectedToolContainer must be set first; the parameterless constructor leaves it
            // null.
            return string.Format("{0}:{1},{2}", this.GetType().Name, this.selectedToolContainer.GetType().Name, this.selectedToolContainer);
        }


        protected override float Execute(View view)
        {


            return 0;
        }
    }
}
