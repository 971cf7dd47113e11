/*
 * Output command that removes one layer view by id. Execute hands the id to the shared
 * LayerViewSet, which drops the view from its list and destroys its GameObject.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DeleteLayerOC : OutputCommand
    {

        public DeleteLayerOC()
        {

        }


        public DeleteLayerOC(int deleteLayerId)
        {
            this.deleteLayerId = deleteLayerId;
        }

        public int deleteLayerId
        {
            get;
            set;
        }


        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, this.deleteLayerId);
        }


        protected override float Execute(View view)
        {
            // An id with no matching view changes nothing, and at most one view is removed because
            // the search stops at the first match.
            LayerViewSet.instance.DeleteLayerById(deleteLayerId);

            return 0f;
        }
    }
}
