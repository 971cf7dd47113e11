// Stand-in for Unity's Quaternion (not Unity's code): rotations as Unity documents them
// (Euler applies z, then x, then y, in degrees; eulerAngles are given in [0, 360)).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double m = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (m < Vector3.kEpsilon) return identity;
            double half = angle * Math.PI / 360.0, s = Math.Sin(half) / m;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        // Rotates from onto to about their common perpendicular (a half turn about any perpendicular when opposite).
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized, axis = Vector3.Cross(from, toDirection.normalized);
            float angle = Vector3.Angle(fromDirection, toDirection);
            if (axis.magnitude >= Vector3.kEpsilon || angle < 90f) return AngleAxis(angle, axis);
            axis = Vector3.Cross(from, Vector3.right);
            if (axis.magnitude < Vector3.kEpsilon) axis = Vector3.Cross(from, Vector3.up);
            return AngleAxis(180f, axis);
        }

        // The rotation whose forward is along forward and whose up is as close to upwards as possible.
        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 z = forward.normalized;
            // A zero forward gives identity here without any message; Unity also returns identity
            // but logs that the look rotation viewing vector is zero.
            if (z == Vector3.zero) return identity;
            Vector3 x = Vector3.Cross(upwards, z).normalized;
            if (x == Vector3.zero) return FromToRotation(Vector3.forward, z);
            Vector3 y = Vector3.Cross(z, x);
            // Columns x, y, z form the rotation matrix; convert it to a quaternion.
            double trace = x.x + y.y + z.z, qx, qy, qz, qw;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2;
                qw = 0.25 * s; qx = (y.z - z.y) / s; qy = (z.x - x.z) / s; qz = (x.y - y.x) / s;
            }
            else if (x.x > y.y && x.x > z.z)
            {
                double s = Math.Sqrt(1.0 + x.x - y.y - z.z) * 2;
                qw = (y.z - z.y) / s; qx = 0.25 * s; qy = (y.x + x.y) / s; qz = (z.x + x.z) / s;
            }
            else if (y.y > z.z)
            {
                double s = Math.Sqrt(1.0 + y.y - x.x - z.z) * 2;
                qw = (z.x - x.z) / s; qx = (y.x + x.y) / s; qy = 0.25 * s; qz = (z.y + y.z) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + z.z - x.x - y.y) * 2;
                qw = (x.y - y.x) / s; qx = (z.x + x.z) / s; qy = (z.y + y.z) / s; qz = 0.25 * s;
            }
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix entries of R = Ry * Rx * Rz; x = asin(-m12), y = atan2(m02, m22), z = atan2(m10, m11).
                double qx = x, qy = y, qz = z, qw = w, n = qx * qx + qy * qy + qz * qz + qw * qw;
                double s = n > 0 ? 2.0 / n : 0;
                double m12 = s * (qy * qz - qw * qx), m02 = s * (qx * qz + qw * qy), m22 = 1 - s * (qx * qx + qy * qy);
                double m10 = s * (qx * qy + qw * qz), m11 = 1 - s * (qx * qx + qz * qz);
                double ex, ey, ez;
                if (m12 < 0.999999 && m12 > -0.999999)
                {
                    ex = Math.Asin(-m12); ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock: x is +-90 degrees; put the whole turn in y and leave z at 0.
                    double m00 = 1 - s * (qy * qy + qz * qz), m20 = s * (qx * qz - qw * qy);
                    ex = m12 <= -0.999999 ? Math.PI / 2 : -Math.PI / 2; ey = Math.Atan2(-m20, m00); ez = 0;
                }
                return new Vector3(MakePositive(ex), MakePositive(ey), MakePositive(ez));
            }
            set { this = Euler(value); }
        }

        static float MakePositive(double radians)
        {
            float deg = (float)(radians * 180.0 / Math.PI);
            // Angles flip 0.0001 degrees past either end, while Unity's threshold is 0.0001
            // radians (about 0.0057 degrees). So -0.001 degrees becomes 359.999 here but stays
            // -0.001 in Unity.
            if (deg < -0.0001f) deg += 360f;
            else if (deg > 360f - 0.0001f) deg -= 360f;
            return deg;
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n > 0f ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
        }

        public static Quaternion operator *(Quaternion l, Quaternion r)
        {
            return new Quaternion(
                l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
                l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
                l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
                l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + 2w(u x v) + 2 u x (u x v), u = (x, y, z)
            float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        /// <summary>
        /// This compares with float ==, so a quaternion holding NaN is not equal to itself; Unity's
        /// Equals uses float.Equals, which treats NaN as equal. Unlike Unity, the struct also has
        /// no == operator, which Unity bases on the dot product being close to 1.
        /// </summary>
        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
    }
}
