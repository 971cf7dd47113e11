/*
 * A rhombus touching the middle of each side of its box (turned by the angle).
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class RombTool : FreePoligoneShapeTool
    {
        public RombTool()
        {
        }

        public RombTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, float hardness)
            : base(id, size, angle, keepAspectRatio, fromCenter, hardness)
        {
        }

        public override List<Vector2> CreateRelativePoint()
        {
            return GetPointForRegularPolygoneR1In00(4, Mathf.PI / 2 + angle);
        }
    }
}
