/*
 * A trapeze on the full bottom side of its box, its top side from topLeft left of the middle to topRight
 * right of it (in halves of the box's width).
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class TrapezeTool : FreePoligoneShapeTool
    {
        public TrapezeTool()
        {
        }

        public TrapezeTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, float topLeft, float topRight, float hardness)
            : base(id, size, angle, keepAspectRatio, fromCenter, hardness)
        {
            this.topLeft = topLeft;
            this.topRight = topRight;
        }

        public float topLeft { get; set; }
        public float topRight { get; set; }

        public override List<Vector2> CreateRelativePoint()
        {
            return new List<Vector2>()
            {
                new Vector2(-1, -1), new Vector2(1, -1), new Vector2(topRight, 1), new Vector2(-topLeft, 1), new Vector2(-1, -1)
            };
        }
    }
}
