/*
 * Output command that carries the active Tool and the list of tool ids. DrawingModePanel reads
 * activeTool.id from it, so activeTool must be set before the command is handled; Execute returns
 * 0.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectToolOC : OutputCommand
    {

        public SelectToolOC()
        {

        }

        public SelectToolOC(Tool activeTool, List<int> toolIds)
        {
            this.toolIds = toolIds;
            this.activeTool = activeTool;
        }

        public List<int> toolIds
        {
            get;
            set;
        }


		public Tool activeTool
        {
            get;
            set;
        }


        public override string ToString()
        {
            // Both the tool's runtime type name and its ToString text are printed.
            return string.Format("{0}:{1},{2}", this.GetType().Name, this.activeTool.GetType().Name, this.activeTool);
        }


        protected override float Execute(View view)
        {


			return 0;
        }
    }
}
