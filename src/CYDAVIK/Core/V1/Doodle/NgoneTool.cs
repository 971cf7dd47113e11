/*
 * A regular polygon with the given number of corners, the first at the angle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class NgoneTool : FreePoligoneShapeTool
    {
        public NgoneTool()
        {
        }

        public NgoneTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, int cornerCount, float hardness)
            : base(id, size, angle, keepAspectRatio, fromCenter, hardness)
        {
            this.cornerCount = cornerCount;
        }

        public int cornerCount { get; set; }

        public override List<Vector2> CreateRelativePoint()
        {
            return GetPointForRegularPolygoneR1In00(cornerCount, angle);
        }
    }
}
