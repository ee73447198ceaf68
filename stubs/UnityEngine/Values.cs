// Stand-in for Unity's value types and math (Vector3, Color, Rect, Random). It is not Unity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector3, this stub does not override ToString, so joining a Vector3 into a
    /// string gives the type name rather than its x, y and z values.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        /// <summary>
        /// Gives zero only at a magnitude of exactly 0, whereas Unity also returns zero for any
        /// vector too short to normalize.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        /// <summary>
        /// Turns the direction of a toward b by the fraction t of the angle between them and
        /// interpolates the length; along one line it falls back to a straight interpolation.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            float la = a.magnitude, lb = b.magnitude;
            Vector3 across = b.normalized - a.normalized * Dot(a.normalized, b.normalized);
            if (la == 0 || lb == 0 || across.magnitude < 1e-6f)
            {
                return a + (b - a) * t;
            }
            double angle = Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * t;
            Vector3 direction = a.normalized * (float)Math.Cos(angle) + across.normalized * (float)Math.Sin(angle);
            return direction * (la + (lb - la) * t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is exclusive; Range(0, 0) gives 0.
        /// </summary>
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
    }
}
