/*
 * Output command that carries an AnimationData and an optional tick, which it passes to the
 * OutputCommand base. Its Execute returns the animation's length, where the other commands here
 * return 0.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class PlayDrawingAnimationOC : OutputCommand
    {
        public AnimationData animationData;

        public PlayDrawingAnimationOC(){

        }

        public PlayDrawingAnimationOC(AnimationData animData, int tick =0) : base(tick)
        {
            animationData = animData;

            
        }


        public override string ToString ()
        {
            return string.Format("{0}",this.GetType().Name);
        }


        protected override float Execute (View view)
        {
           

            return animationData.GetLenght();
        }
    }
}
