/*
 * Output command that carries a colour slot index and the new colour; Execute returns 0 and leaves
 * the view as it is.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectColorOC : OutputCommand
    {

        public SelectColorOC(){

        }

        public SelectColorOC(int colorIndex, Color newColor)
        {
            this.colorIndex = colorIndex;
            this.newColor = newColor;
        }

        public int colorIndex
        {
            get;
            set;
        }


        public Color newColor
        {
            get;
            set;
        }


        public override string ToString ()
        {
            // Channels are scaled to 0–255 and truncated, and alpha is left out; for example, r 1,
            // g 0.5, b 0 in slot 2 prints "Color 2: (255,127,0)".
            return string.Format("Color {0}: ({1},{2},{3})",this.colorIndex, (int) (this.newColor.r * 255), (int) (newColor.g*255), (int) (newColor.b * 255));
        }


        protected override float Execute (View view)
        {
           

            return 0;
        }
    }
}
