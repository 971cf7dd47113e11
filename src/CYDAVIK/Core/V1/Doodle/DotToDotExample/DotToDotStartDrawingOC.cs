using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    /// <summary>
    /// Carries the index of a pressed dot to the view; its Execute does nothing and returns zero.
    /// </summary>
    public class DotToDotStartDrawingOC : OutputCommand
    {
        public DotToDotStartDrawingOC()
        {
        }

        public DotToDotStartDrawingOC(int dotIndex)
        {
            this.dotIndex = dotIndex;
        }

        public int dotIndex
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, dotIndex);
        }

        override protected float Execute(View view)
        {
            return 0.0f;
        }

    }
}
