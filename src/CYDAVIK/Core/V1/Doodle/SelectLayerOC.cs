/*
 * Output command that carries the chosen layer's id; LayerViewSet stores it as activeLayerId
 * through its listener, and Execute itself returns 0.
 */
using UnityEngine;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectLayerOC : OutputCommand
    {

        public SelectLayerOC()
        {

        }

        public SelectLayerOC(int selectedLayerIndex)
        {
            // LayerViewSet uses this value as a layer id, not as an index into its list.
            this.selectedLayerIndex = selectedLayerIndex;
        }

        public int selectedLayerIndex
        {
            get;
            set;
        }


        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, this.selectedLayerIndex);
        }


        protected override float Execute(View view)
        {


            return 0;
        }
    }
}
