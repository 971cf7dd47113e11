/*
 * Settings for one difficulty level, whose id equals the difficulty value. isClickNeeded turns on
 * auto drawing, where pressing dots draws the lines. isVisibleDotHelper shows the circle around
 * the next dot.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class LevelInfo : SerializableObject
    {
        public LevelInfo()
        {
        }

        public LevelInfo(int id, bool isClickNeeded, bool isVisibleDotHelper, int levelToolId)
        {
            this.id = id;
            this.isClickNeeded = isClickNeeded;
            this.isVisibleDotHelper = isVisibleDotHelper;
            this.levelToolId = levelToolId;
        }

        public bool isClickNeeded
        {
            get;
            set;
        }

        public bool isVisibleDotHelper
        {
            get;
            set;
        }

        public int levelToolId
        {
            get;
            set;
        }
    }
}
