// Stand-in for the Unity engine (UnityEngine): vectors, colours, maths and randomness.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    // Only the Euler angles are kept, each in [0, 360).
    public struct Quaternion
    {
        public Vector3 eulerAngles { get; private set; }
        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 e) => new Quaternion { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
        private static float Wrap(float angle) => (angle % 360f + 360f) % 360f;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Clamp(float v, float min, float max) => Math.Min(Math.Max(v, min), max);
        public static int Clamp(int v, int min, int max) => Math.Min(Math.Max(v, min), max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int min, int max) => _random.Next(min, max);
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }
}
