/*
 * Flattens a chain of Bézier curves into one list of control points, transforms those points and
 * samples them into a polyline. The curve list arrives through the constructor or the serialized
 * field. ConstructPointList, called directly or through Init, copies the points out. After that,
 * Scale, Shift, Mirror and RotateAround change only the flat list. EvaluateAll reads that list by
 * building a temporary BezierData for each consecutive group of points. The curves returned by
 * segments are left untouched by every transform.
 */
using CYDAVIK.Core.V1.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.Shapes
{
    /// <summary>
    /// Bezier path class for holding the bezier curves for
    /// scaling, shifting and evaluating curves in its 
    /// path.
    /// </summary>
    [System.Serializable]
    public class BezierPath
    {
        #region Serialized Variables

        /// <summary>
        /// List of bezier curve objects.
        /// </summary>
        [SerializeField] 
        private List<BezierData> m_bezierCurves = new List<BezierData>();

        #endregion

        #region Private Variables

        /// <summary>
        /// List of control points (p0, p1, p2, p3)
        /// </summary>
        private List<Vector2> m_controlPoints = new List<Vector2>();

        #endregion

        #region Constructor Region

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BezierPath() { }

        /// <summary>
        /// Constructor to be used with quadratic or cubic bezier curves
        /// </summary>
        /// <param name="curves">
        /// List of bezier curves
        /// </param>
        public BezierPath(List<BezierData> curves, 
                            BezierData.BezierMode mode = BezierData.BezierMode.CUBIC)
        {
            // Keeps a reference to the caller's list, so later changes to that list show through
            // segments but not in the control points already built.
            m_bezierCurves = curves;
            ConstructPointList(mode);
        }

        #endregion

        #region Public Getters

        public List<BezierData> segments { get { return m_bezierCurves; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// The control point list is private and not serialized. A path filled by deserialization
        /// therefore has curves but no points until Init runs, and until then the transforms and
        /// EvaluateAll have nothing to work on.
        /// </summary>
        public void Init(BezierData.BezierMode mode = BezierData.BezierMode.CUBIC)
        {
            ConstructPointList(mode);
        }

        public void ConstructPointList(BezierData.BezierMode mode = BezierData.BezierMode.CUBIC)
        {
            // Needs at least one curve, because index 0 is read unconditionally. Only the first
            // curve contributes its p0; each later curve is treated as starting where the previous
            // one ended. Any points already in the list are cleared first.
            m_controlPoints.Clear();
            m_controlPoints.Add(m_bezierCurves[0].p0);

            int n = m_bezierCurves.Count;
            for (int x = 0; x < n; x++)
            {
                m_controlPoints.Add(m_bezierCurves[x].p1);
                m_controlPoints.Add(m_bezierCurves[x].p2);

                // Quadratic mode adds p1 and p2 per curve, so n curves give 2n + 1 points. Cubic
                // mode also adds p3, giving 3n + 1 points.
                if (mode == BezierData.BezierMode.CUBIC) m_controlPoints.Add(m_bezierCurves[x].p3);
            }
        }

        /// <summary>
        /// Scales every point in thecontrol point list
        /// to the target scale.
        /// </summary>
        /// <param name="scale">
        /// Vector2 representing the target size.
        /// </param>
        public void Scale(Vector2 scale)
        {
            var n = m_controlPoints.Count;
            for (int x = 0; x < n; x++)
            {
                // Each point is replaced by its ScaleBy result, while the stored curves keep their
                // original points.
                m_controlPoints[x] = m_controlPoints[x].ScaleBy(scale);
            }
        }


        /// <summary>
        /// Shifts every point the control point list
        /// by the distance specified.
        /// </summary>
        /// <param name="shift">
        /// The shift distance
        /// </param>
        public void Shift(Vector2 shift)
        {
            var n = m_controlPoints.Count;
            for(int x = 0; x < n; x++)
            {
                m_controlPoints[x] += shift;
            }
        }


        /// <summary>
        /// Mirrors the shape across the supplied
        /// axis.
        /// </summary>
        /// <param name="axis">
        /// Axis to mirror across.
        /// </param>
        public void Mirror(Vector2 axis)
        {
            var n = m_controlPoints.Count;
            for (int x = 0; x < n; x++)
                m_controlPoints[x] = Vector3.Reflect(m_controlPoints[x], axis);
        }



        public void RotateAround(Vector3 pivot, Vector3 angles)
        {
            var n = m_controlPoints.Count;
            for(int x = 0; x < n; x++)
            {
                // Rotates each point's offset from pivot and then adds pivot back. For a flat
                // shape only angles.z keeps the rotation within the plane, and any z the rotation
                // produces is dropped when the result is stored as a Vector2.
                var dir = (Vector3)m_controlPoints[x] - pivot;
                dir = Quaternion.Euler(angles) * dir;
                m_controlPoints[x] = dir + pivot;
            }
        }

        /// <summary>
        /// Evaluates every point in the control point list
        /// and returns a list of all evaluated points based
        /// on the segments parameter.
        /// </summary>
        /// <param name="segments">
        /// Number of segments to evaluate.
        /// </param>
        /// <returns>
        /// List of evalated bezier points
        /// </returns>
        public List<Vector2> EvaluateAll(int segments, BezierData.BezierMode mode = BezierData.BezierMode.CUBIC)
        {
            List<Vector2> result = new List<Vector2>();
            // segments sets the sample spacing within each curve; with segments = 4 the step is
            // 0.25. The mode passed here has to match the mode used to build the point list, or
            // the groups will straddle curve boundaries.
            float step = 1f / segments;

            if(mode == BezierData.BezierMode.CUBIC)
            {
                // Consecutive groups share one point, so curve k uses indices 3k to 3k + 3. The
                // loop stops once fewer than four points remain.
                for (int x = 0; x < m_controlPoints.Count - 3; x += 3)
                {
                    var p0 = m_controlPoints[x];
                    var p1 = m_controlPoints[x + 1];
                    var p2 = m_controlPoints[x + 2];
                    var p3 = m_controlPoints[x + 3];

                    BezierData d = new BezierData(p0, p1, p2, p3);

                    // t = 0 is added only for the first curve, because each later curve starts at
                    // the point where the previous one ended.
                    if (x == 0)
                    {
                        result.Add(d.Evaluate(0.0f));
                    }

                    // Samples t = step, 2 * step and so on while t stays below 1 - step / 2, as the
                    // float sum can fall just short of 1, and then t = 1. With a step of 0.25 this
                    // adds 0.25, 0.5, 0.75 and 1.
                    for (float y = step; y < 1.0f - step / 2; y += step)
                    {
                        result.Add(d.Evaluate(y));
                    }
                    result.Add(d.Evaluate(1.0f));
                }
            }
            else if (mode == BezierData.BezierMode.QUADRATIC)
            {
                // Quadratic groups also share one point, so curve k uses indices 2k to 2k + 2.
                for (int x = 0; x < m_controlPoints.Count - 2; x += 2)
                {
                    var p0 = m_controlPoints[x];
                    var p1 = m_controlPoints[x + 1];
                    var p2 = m_controlPoints[x + 2];

                    BezierData d = new BezierData(p0, p1, p2);

                    if (x == 0) result.Add(d.Evaluate(0.0f));
                    // Samples y / segments for y from 1 up to segments inclusive. With segments =
                    // 4 that gives 0.25, 0.5, 0.75 and 1.
                    for (int y = 1; y <= segments; y++)
                    {
                        float val = (float)y / segments;
                        result.Add(d.Evaluate(val));
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
