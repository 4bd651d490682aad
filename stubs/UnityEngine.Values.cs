// Stand-in for the Unity engine's value types (UnityEngine): vectors, colours, Mathf and Random.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1f };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        static byte Byte(float v) => (byte)Mathf.RoundToInt(Mathf.Clamp(v, 0f, 1f) * 255f);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => System.Math.Min(a, b);
        /// <summary>
        /// A NaN first argument gives NaN here through System.Math.Min, unlike Unity, which
        /// compares a &lt; b and so returns the second argument.
        /// </summary>
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        /// <summary>
        /// In the same way, a NaN first argument gives NaN here, while Unity's a &gt; b comparison
        /// returns the second argument.
        /// </summary>
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Abs(float f) => System.Math.Abs(f);
        public static int RoundToInt(float f) => (int)System.Math.Round(f, System.MidpointRounding.ToEven);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>The upper bound is excluded, as in Unity.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
