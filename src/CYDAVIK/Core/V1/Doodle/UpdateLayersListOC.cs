/*
 * Output command that carries the selected layer index and a LayerContainer; Execute returns 0
 * without touching the view.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class UpdateLayersListOC : OutputCommand
    {

        public UpdateLayersListOC()
        {

        }


        public UpdateLayersListOC(int selectedLayerIndex, LayerContainer layerContainer)
        {
            // The index and the container are stored as given, with no check that the index lies
            // inside the container.
            this.selectedLayerIndex = selectedLayerIndex;
            this.layerContainer = layerContainer;
        }

        public int selectedLayerIndex
        {
            get;
            set;
        }


        public LayerContainer layerContainer
        {
            get;
            set;

        }


        protected override float Execute(View view)
        {


            return 0f;
        }
    }
}
