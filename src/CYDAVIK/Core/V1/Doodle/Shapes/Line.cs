/*
 * Interpolates linearly between two points: t = 0 gives the first point, 1 gives the second and
 * 0.5 gives the midpoint.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
    public class Line
    {
        Vector2 m_point1;
        Vector2 m_point2;
        Vector2 m_evaluatedPoint;

        public Line(Vector2 p1, Vector2 p2)
        {
            m_evaluatedPoint = Vector2.zero;
            m_point1 = p1;
            m_point2 = p2;
        }

        public Vector2 Evaluate(float t)
        {

            // The result field is reused on every call, but it is returned as a struct copy, so
            // results callers already hold do not change.
            m_evaluatedPoint.x = (1 - t) * m_point1.x + t * m_point2.x;
            m_evaluatedPoint.y = (1 - t) * m_point1.y + t * m_point2.y;

            return m_evaluatedPoint;
        }

        public void Scale(Vector2 scale)
        {
            m_point1.Scale(scale);
            m_point2.Scale(scale);
        }

        public void Shift(Vector2 shift)
        {
            m_point1 += shift;
            m_point2 += shift;
        }
    }
}
