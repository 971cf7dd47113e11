/*
 * Holds up to four control points for one Bézier curve and evaluates it at a parameter t between 0
 * and 1. The constructor that runs sets the mode, and Evaluate picks the quadratic or cubic
 * formula from that mode. Scale and Shift move every stored point in place, so later evaluations
 * use the moved points.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Utils;
using Object = System.Object;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
    [System.Serializable]
    public class BezierData
    {
        #region Public Enumerations

        public enum BezierMode
        {
            NONE = 0,
            QUADRATIC,
            CUBIC
        }

        #endregion

        #region Serialized Private Variables

        /// <summary>
        /// This field is serialized with the points, so a deserialized curve keeps its mode. The
        /// parameterless constructor leaves it at NONE, and for NONE Evaluate returns Vector2.zero.
        /// </summary>
        [SerializeField]
        private BezierMode m_bezierMode;

        [SerializeField]
        private Vector2 m_p0;
        [SerializeField]
        private Vector2 m_p1;
        [SerializeField]
        private Vector2 m_p2;
        [SerializeField]
        private Vector2 m_p3;

        #endregion

        #region Constructor Region

        public BezierData() { }

        public BezierData(Vector2 _p0, Vector2 _p1, Vector2 _p2, Vector2 _p3)
        {
            m_p0 = _p0;
            m_p1 = _p1;
            m_p2 = _p2;
            m_p3 = _p3;
            m_bezierMode = BezierMode.CUBIC;
        }

        /// <summary>
        /// p3 stays at Vector2.zero and the quadratic formula ignores it.
        /// </summary>
        public BezierData(Vector2 _p0, Vector2 _p1, Vector2 _p2)
        {
            m_p0 = _p0;
            m_p1 = _p1;
            m_p2 = _p2;
            m_bezierMode = BezierMode.QUADRATIC;
        }

        #endregion

        #region Public Properties

        public Vector2 p0 { get { return m_p0; } }
        public Vector2 p1 { get { return m_p1; } }
        public Vector2 p2 { get { return m_p2; } }
        public Vector2 p3 { get { return m_p3; } }

        #endregion

        #region Public Region

        public void Scale(Vector2 scale)
        {
            // Vector2.Scale multiplies component by component and changes the field it is called
            // on. Calling it on the read-only property p0 would only change a copy.
            m_p0.Scale(scale);
            m_p1.Scale(scale);
            m_p2.Scale(scale);
            m_p3.Scale(scale);
        }

        public void Shift(Vector2 shift)
        {
            m_p0 += shift;
            m_p1 += shift;
            m_p2 += shift;
            m_p3 += shift;
        }

        private Vector2 EvaluateCubic(float t)
        {
            Vector2 val = Vector2.zero;
            float u = (1 - t);
            float uu = Mathf.Pow(u, 2);
            float uuu = Mathf.Pow(u, 3);
            float tt = t * t;
            float ttt = t * t * t;

            // At t = 0.5 the cubic weights are 0.125, 0.375, 0.375 and 0.125. At t = 0 and t = 1
            // the result is exactly p0 and p3.
            val = uuu * p0 + (3 * uu * t * p1) + (3 * u * tt * p2) + ttt * p3;
            return val;
        }

        private Vector2 EvaluateQuadratic(float t)
        {
            Vector2 val = Vector2.zero;
            float u = (1 - t);
            float uu = Mathf.Pow(u, 2);
            float tt = t * t;

            // At t = 0.5 this gives 0.25 * p0 + 0.5 * p1 + 0.25 * p2. At t = 0 and t = 1 it
            // returns p0 and p2.
            val = uu * p0 + (2 * u * t * p1) + tt * p2;
            return val;
        }

        public Vector2 Evaluate(float t)
        {
            Vector2 val = Vector2.zero;
            if (m_bezierMode == BezierMode.QUADRATIC) val = EvaluateQuadratic(t);
            else if (m_bezierMode == BezierMode.CUBIC) val = EvaluateCubic(t);
            return val;
        }


        #endregion
    }
}
