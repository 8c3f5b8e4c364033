// Stand-in for the Unity engine (not Unity): the maths types that the game's scripts use.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3();
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    static Quaternion Axis(float degrees, Vector3 axis)
    {
        float half = degrees * Mathf.Deg2Rad / 2, sin = (float)Math.Sin(half);
        return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
    }

    // Unity's order: around z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Axis(y, new Vector3(0, 1)) * Axis(x, new Vector3(1, 0)) * Axis(z, Vector3.forward);

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public struct Matrix4x4
{
    /// <summary>
    /// A default Matrix4x4 holds no array here, so indexing or multiplying it throws, unlike Unity,
    /// where it is the zero matrix.
    /// </summary>
    float[] m;

    public float this[int row, int column] => m[row * 4 + column];

    public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m = new[] { v.x, 0, 0, 0, 0, v.y, 0, 0, 0, 0, v.z, 0, 0, 0, 0, 1f } };

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
    {
        Matrix4x4 r = new Matrix4x4 { m = new float[16] };
        for (int i = 0; i < 64; i++)
        {
            r.m[i / 16 * 4 + i % 4] += a.m[i / 16 * 4 + i / 4 % 4] * b.m[i / 4 % 4 * 4 + i % 4];
        }
        return r;
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity, Deg2Rad = (float)Math.PI / 180, Rad2Deg = 1 / Deg2Rad;

    public static float Floor(float f) => (float)Math.Floor(f);
    public static float Abs(float f) => Math.Abs(f);
    public static float Max(float a, float b) => Math.Max(a, b);
    /// <summary>
    /// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which does not throw.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Tan(float f) => (float)Math.Tan(f);
}

public static class Random
{
    static System.Random random = new System.Random();

    /// <summary>
    /// System.Random throws when min exceeds max, unlike Unity's Random.Range, which does not
    /// throw.
    /// </summary>
    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// This never returns max, while Unity's float Range can return it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}
