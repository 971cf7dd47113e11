/*
 * A star with the given number of points, its inner corners at innerRadius of the outer ones, the first
 * point at the angle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class StarTool : FreePoligoneShapeTool
    {
        public StarTool()
        {
        }

        public StarTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, int pointCount, float innerRadius, float hardness)
            : base(id, size, angle, keepAspectRatio, fromCenter, hardness)
        {
            this.pointCount = pointCount;
            this.innerRadius = innerRadius;
        }

        public int pointCount { get; set; }
        public float innerRadius { get; set; }

        public override List<Vector2> CreateRelativePoint()
        {
            List<Vector2> corners = GetPointForRegularPolygoneR1In00(pointCount * 2, angle);
            for (int i = 1; i < corners.Count; i += 2)
            {
                corners[i] *= innerRadius;
            }
            return corners;
        }
    }
}
