/*
 * Geometry helpers of the brushes: the point of a segment nearest to a pixel, and the soft falloff of a
 * round brush (1 at its centre, near 0 at its radius).
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public static class Mathfx
    {
        public static Vector2 NearestPointStrict(Vector2 lineStart, Vector2 lineEnd, Vector2 point)
        {
            Vector2 line = lineEnd - lineStart;
            float lengthSq = line.sqrMagnitude;
            if (lengthSq == 0)
            {
                return lineStart;
            }
            float t = Mathf.Clamp01(Vector2.Dot(point - lineStart, line) / lengthSq);
            return lineStart + line * t;
        }

        public static float GaussFalloff(float distance, float radius)
        {
            if (radius <= 0)
            {
                return distance <= 0 ? 1 : 0;
            }
            float d = distance / radius;
            return Mathf.Clamp01((float)System.Math.Exp(-4 * d * d));
        }
    }
}
