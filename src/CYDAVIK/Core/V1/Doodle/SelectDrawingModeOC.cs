/*
 * Output command that names a layer id and the drawing mode for it. LayerViewSet and
 * DrawingModePanel both listen for it, and its own Execute returns 0 without touching the view.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectDrawingModeOC : OutputCommand
    {

        public SelectDrawingModeOC(){

        }

        public SelectDrawingModeOC(int layerId, DrawingMode drawingMode)
        {
            this.drawingMode = drawingMode;
            this.layerId = layerId;
        }

        public DrawingMode drawingMode
        {
            get;
            set;
        }


        public int layerId
        {
            get;
            set;
        }


        public override string ToString ()
        {
            // Prints only the type name, without the mode or the layer id.
            return string.Format("{0}",this.GetType().Name);
        }


        protected override float Execute (View view)
        {
           

            return 0;
        }
    }
}
