// Stand-in for the Unity engine: vectors, rotations and colours, with the engine's conventions (angles in degrees,
// Euler angles applied Z, then X, then Y). It holds only what the project's scripts call.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public Vector3 normalized
        {
            get
            {
                float length = Distance(this, new Vector3());
                return length > 1E-05f ? this / length : new Vector3();
            }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Internal here, while Unity's Quaternion.identity is public.
        /// </summary>
        internal static readonly Quaternion identity = new Quaternion(Numerics.Quaternion.Identity);

        private readonly Numerics.Quaternion value;

        private Quaternion(Numerics.Quaternion value)
        {
            this.value = value;
        }

        /// <summary>
        /// Rotation by angle degrees around axis
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            // A zero axis yields NaN here, because the axis is normalized unchecked; Unity returns
            // the identity rotation.
            return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(ToNumerics(axis)), (float)(angle * Math.PI / 180)));
        }

        /// <summary>
        /// Rotation that turns the forward axis to forward, keeping the up axis towards world up
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward, or one straight up or down, yields NaN here because the cross
            // product is normalized unchecked. Unity returns identity for a zero vector and a
            // finite rotation for the vertical ones.
            Numerics.Vector3 z = Numerics.Vector3.Normalize(ToNumerics(forward));
            Numerics.Vector3 x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(Numerics.Vector3.UnitY, z));
            Numerics.Vector3 y = Numerics.Vector3.Cross(z, x);
            return new Quaternion(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(
                x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }

        /// <summary>
        /// Angles in degrees, each in [0, 360), that rotate around Z, then X, then Y
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * Vector3.forward;
                Vector3 right = this * -Vector3.left;
                Vector3 up = this * Vector3.up;
                return new Vector3(Degrees(Math.Asin(Mathf.Clamp(-forward.y, -1, 1))), Degrees(Math.Atan2(forward.x, forward.z)), Degrees(Math.Atan2(right.y, up.y)));
            }
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(Numerics.Quaternion.Inverse(value));
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 v = Numerics.Vector3.Transform(ToNumerics(point), rotation.value);
            return new Vector3(v.X, v.Y, v.Z);
        }

        private static Numerics.Vector3 ToNumerics(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);

        private static float Degrees(double radians)
        {
            float degrees = (float)(radians * 180 / Math.PI) % 360;
            return degrees < 0 ? degrees + 360 : degrees;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
