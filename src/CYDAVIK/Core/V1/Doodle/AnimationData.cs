/*
 * Describes a path through 3D points with a time for each point and samples a position at any
 * elapsed time. Times are given directly or, when only a total interval is given, derived lazily
 * by InitTimes from each segment's share of the path length. Every query method runs that
 * derivation first if times is still null. GetPosition finds the segment that holds the time,
 * turns it into a local t from 0 to 1, and blends the segment ends linearly or with a quadratic or
 * cubic Bezier curve chosen by interpolation.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class AnimationData : SerializableObject
    {
        /// <summary>
        /// The parameterless form leaves points and times null and selects linear interpolation, so
        /// points must be set before any query.
        /// </summary>
        public AnimationData()
        {
            interpolation = 1;
        }
        /// <summary>
        /// times supplies one start time per point, matched by index, so it should hold as many
        /// entries as points; interval stays 0.
        /// </summary>
        public AnimationData(List<Vector3> points, List<float> times,int interpolation=1)
        {
            this.points = points;
            this.times = times;
            this.interpolation = interpolation;

        }
        /// <summary>
        /// Leaves times null so the first query derives them from interval.
        /// </summary>
        public AnimationData(List<Vector3> points, float interval,int interpolation=1)
        {
            this.points = points;
            this.interval = interval;
            this.interpolation = interpolation;
        }
        public List<Vector3> points { get; set; }
        public List<float> times { get; set; }
        public float interval { get; set; }
        public int interpolation { get; set; }
        /// <summary>
        /// Spreads interval over the path in proportion to distance travelled. Example: points
        /// (0,0,0), (3,0,0), (3,4,0) with interval 2 give segment lengths 3 and 4, a total of 7,
        /// and times [0, 6/7, 2].
        /// </summary>
        private void InitTimes()//if interval
        {
            float lenght = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 p = points[i];
                Vector3 p_next = points[i + 1];
                float lenghtPart = Vector3.Distance(p, p_next);
                lenght += lenghtPart;
            }
            
            float lenghtPartSumm = 0;
            times = new List<float>();
            times.Add(0);
            for (int i = 0; i < points.Count - 1; i++)
            {
                Vector3 p = points[i];
                Vector3 p_next = points[i + 1];
                float lenghtPart = Vector3.Distance(p, p_next);
                lenghtPartSumm += lenghtPart;
                times.Add(interval * lenghtPartSumm / lenght);
            }
        }
        /// <summary>
        /// Returns the last time, which is the total duration of the path.
        /// </summary>
        public float GetLenght()
        {
            if (times == null)
                InitTimes();
            return times[times.Count - 1];
        }
        public bool TimeIsOver(float timeFromStart)
        {
            if (times == null)
                InitTimes();
            return times[times.Count - 1] <= timeFromStart;
        }

        public Vector3 GetPosition(float timeFromStart)
        {
            if (times == null)
                InitTimes();
            for (int i = 0; i < times.Count - 1; i++)
            {
                float currentFranStart = times[i];
                float netxtFranStart = times[i + 1];

                if (
                    timeFromStart <= netxtFranStart
                    && timeFromStart >= currentFranStart)
                {
                    Vector3 currentPos = points[i];
                    Vector3 nextpos = points[i + 1];

                    // Local progress through the segment, 0 at its start and 1 at its end.
                    float t = (timeFromStart - currentFranStart) / (netxtFranStart - currentFranStart);
                    if (interpolation == 1)
                        return Interpolate1(t, currentPos, nextpos);
                    if (interpolation == 2)
                    {
                        // The quadratic control point is offset by a quarter of the neighbour
                        // span, and the first segment reuses points[0] as the previous point.
                        // Example: prev (0,0,0), current (1,0,0), next (2,0,0) give control
                        // (1.5,0,0), and at t 0.5 the result is (1.5,0,0).
                        Vector3 prevPos = i == 0 ? points[0] : points[i - 1];
                        return Interpolate2(t, currentPos, currentPos + (nextpos - prevPos) / 4f, nextpos);
                    }
                    if (interpolation == 3)
                    {
                        Vector3 prevPos = i == 0 ? points[0] : points[i - 1];
                        // On the last segment the point after next is clamped to the final point;
                        // the two control points use a sixth of the neighbour spans.
                        Vector3 nextNextPos = i == times.Count - 2 ? points[times.Count - 1] : points[i + 2];
                        return Interpolate3(t, currentPos, currentPos + (nextpos - prevPos) / 6f, nextpos - (nextNextPos - currentPos) / 6f, nextpos);
                    }

                }
            }
            // Reached when the time lies outside every segment or when interpolation is not 1, 2
            // or 3.
            return points[points.Count - 1];
        }

        public Vector3 GetFinalPosition()
        {
            return points[points.Count - 1];
        }
        public Vector3 GetStartPosition()
        {
            return points[0];
        }

        public Vector3 Interpolate1(float t, Vector3 p0, Vector3 p1)
        {
            return (1 - t) * p0 + t * p1;
        }

        public Vector3 Interpolate2(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            return (1 - t) * (1 - t) * p0 + 2 * t * (1 - t) * p1 + p2 * t * t;

        }
        public Vector3 Interpolate3(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return (1 - t) * (1 - t) * (1 - t) * p0 + 3 * t * (1 - t) * (1 - t) * p1 + 3 * t * t * (1 - t) * p2 + t * t * t * p3;

        }
    }
}
