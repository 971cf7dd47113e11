/*
 * Output command that moves one layer view to a new depth. Execute looks the view up by id in the
 * shared LayerViewSet and replaces only the z of its world position.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ChangeLayerZOrderOC : OutputCommand
    {

        public ChangeLayerZOrderOC()
        {

        }

        public ChangeLayerZOrderOC(int selectedLayerIndex, float z)
        {
            // The selectedLayerIndex argument is stored as an id, and Execute matches it against
            // LayerView.id, not against a list position.
            this.layerId = selectedLayerIndex;
            this.z = z;
        }

        public int layerId
        {
            get;
            set;
        }

        public float z
        {
            get;
            set;
        }


        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, this.layerId);
        }


        protected override float Execute(View view)
        {
            // The id must belong to a view in LayerViewSet, because GetLayerViewById returns null
            // when no view matches.
            LayerView lv = LayerViewSet.instance.GetLayerViewById(this.layerId);
            // x and y are kept, so a view at (10, 20, 0) with z = 5 ends at (10, 20, 5).
            lv.transform.position = new Vector3(lv.transform.position.x, lv.transform.position.y, this.z);
            

            return 0f;
        }
    }
}
