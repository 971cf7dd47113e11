/*
 * Output command that carries a ColorInfoContainer as the chosen palette. Execute returns 0 and
 * leaves the view unchanged, and ToString prints only the type name.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectPaletteOC : OutputCommand
    {

        public SelectPaletteOC(){

        }

        public SelectPaletteOC(ColorInfoContainer palete)
        {
            this.palette = palete;
        }

        public ColorInfoContainer palette
        {
            get;
            set;
        }


        public override string ToString ()
        {
            return string.Format("{0}",this.GetType().Name);
        }


        protected override float Execute (View view)
        {
           

            return 0;
        }
    }
}
