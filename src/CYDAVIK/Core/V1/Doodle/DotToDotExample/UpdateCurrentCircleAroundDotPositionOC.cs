/*
 * Tells the view builder to move the helper circle to a dot and, optionally, to show or hide it;
 * DotToDotViewBuilder.HandleOC does the work and Execute returns zero. The index constructor only
 * moves the circle. The bool constructor sets isStateUpdateNeeded and leaves dotIndex at 0, so it
 * also moves the circle to the first dot.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class UpdateCurrentCircleAroundDotPositionOC : OutputCommand
    {
        public UpdateCurrentCircleAroundDotPositionOC()
        {
            // isStateUpdateNeeded stays false here, so isActive has no effect unless it is set
            // later.
            dotIndex = 0;
            isActive = true;
        }
        public UpdateCurrentCircleAroundDotPositionOC(int dotIndex, int tick = 0)
            : base(tick)
        {
            this.dotIndex = dotIndex;
        }

        public UpdateCurrentCircleAroundDotPositionOC(bool isActive, int tick = 0)
            :base(tick)
        {
            this.isActive = isActive;
            this.isStateUpdateNeeded = true;
        }

        public int dotIndex
        {
            get;
            set;
        }

        public bool isStateUpdateNeeded
        {
            get;
            set;
        }

        public bool isActive
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Only dotIndex is printed; visibility fields are not shown.
            return string.Format("{0}:{1}", this.GetType().Name, dotIndex);
        }

        override protected float Execute(View view)
        {
            return 0.0f;
        }

    }
}
