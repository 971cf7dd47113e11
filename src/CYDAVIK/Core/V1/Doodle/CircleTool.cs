/*
 * A shape tool whose outline points come from the base class's regular-polygon helper, called with
 * the stored iteration count and 0f. The tool draws without needing an active layer, and its
 * constructor always passes 0 as the base's third argument.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CYDAVIK.Core.V1.Doodle
{
    public class CircleTool : FreePoligoneShapeTool
    {

        public CircleTool() { }
        public CircleTool(int id, int size, bool keepAspectRatio, bool fromCenter, int iteration, float hardness = 1)
            : base(id, size, 0, keepAspectRatio, fromCenter, hardness)
        {
            this.iteration = iteration;
        }
        public int iteration { get; set; }

        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public override List<Vector2> CreateRelativePoint()
        {
            return GetPointForRegularPolygoneR1In00(iteration, 0f);
        }
    }
}
