/*
 * Output command that holds a layer id, a layer name and a rasterized flag. Execute returns 0f
 * without changing the view, so these values matter only to code that reads the properties.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class AddTextLayerOC : OutputCommand
    {


        public AddTextLayerOC()
        {

        }


        public AddTextLayerOC(int layerId, string layerName, bool rasterized)
        {
            this.layerId = layerId;
            this.layerName = layerName;
            this.rasterized = rasterized;
        }

        public int layerId
        {
            get;
            set;
        }

        public string layerName
        {
            get;
            set;
        }

        public bool rasterized
        {
            get;
            set;
        }


        public override string ToString()
        {
            // Only the id goes into the text, so two commands for different names on the same id
            // print alike.
            return string.Format("{0}:{1}", this.GetType().Name, this.layerId);
        }


        protected override float Execute(View view)
        {

            return 0f;
        }
    }
}
