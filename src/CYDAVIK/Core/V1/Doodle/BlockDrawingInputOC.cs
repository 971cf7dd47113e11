/*
 * Output command that carries whether drawing input is blocked, plus an interval that defaults to
 * 0. Execute returns 0 and does nothing with the view.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class BlockDrawingInputOC : OutputCommand
    {

        public BlockDrawingInputOC(){

        }

        public BlockDrawingInputOC(bool isBlocked, float interval = 0)
        {
            this.isBlocked = isBlocked;
            this.interval = interval;
        }

        public bool isBlocked
        {
            get;
            set;
        }


        public float interval
        {
            get;
            set;
        }


        public override string ToString ()
        {
            // Prints only the flag, as in "BlockDrawingInputOC:True"; the interval is not shown.
            return string.Format("{0}:{1}",this.GetType().Name, isBlocked);
        }


        protected override float Execute (View view)
        {
           

            return 0;
        }
    }
}
