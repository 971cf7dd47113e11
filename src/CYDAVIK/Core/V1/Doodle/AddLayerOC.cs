/*
 * Output command that carries a new Layer plus a document width and height. Its own Execute leaves
 * the view unchanged and returns 0f, so the values matter only to code that reads the properties.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class AddLayerOC : OutputCommand
    {


        public AddLayerOC()
        {

        }

        public AddLayerOC(Layer newLayer, int width, int height)
        {
            this.newLayer = newLayer;
            this.width = width;
            this.height = height;

        }


        public int width
        {
            get;
            set;
        }

        public int height
        {
            get;
            set;
        }

        public Layer newLayer
        {
            get;
            set;
        }


        public override string ToString()
        {
            // Reads newLayer.name, so newLayer must be set first; the parameterless constructor
            // leaves it null.
            return string.Format("{0}:{1}", this.GetType().Name, this.newLayer.name);
        }


        protected override float Execute(View view)
        {


            return 0f;
        }
    }
}
