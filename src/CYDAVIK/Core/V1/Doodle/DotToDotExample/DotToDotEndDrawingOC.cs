/*
 * Carries the outcome of a manual connection, the two dot ids and whether it was accepted, from
 * the model to the view. Execute only logs which effect applies and returns zero.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotEndDrawingOC : OutputCommand
    {
        public DotToDotEndDrawingOC()
        {
        }

        public DotToDotEndDrawingOC(int dotIndexFirst, int dotIndexSecond, bool isConnectedCorrect)
        {
            this.isConnectedCorrect = isConnectedCorrect;
            this.dotIndexSecond = dotIndexSecond;
            this.dotIndexFirst = dotIndexFirst;
        }

        public int dotIndexFirst
        {
            get;
            set;
        }

        public int dotIndexSecond
        {
            get;
            set;
        }

        public bool isConnectedCorrect
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Example: DotToDotEndDrawingOC:2,3,True.
            return string.Format("{0}:{1},{2},{3}", this.GetType().Name, dotIndexFirst, dotIndexSecond, isConnectedCorrect);
        }

        override protected float Execute(View view)
        {
            if (isConnectedCorrect)
            {
                Debug.Log("Play connect OK Effect");
            }
            else
            {
                Debug.Log("Play connect Fail Effect");
            }
            return 0.0f;
        }

    }
}
