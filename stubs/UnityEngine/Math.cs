// Stand-in for the Unity engine (not the engine): the value types that the scripts of src/ call,
// worked out with System.Numerics.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n => new N.Vector3(x, y, z);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.n, b.n, Mathf.Clamp01(t)));
	}

	public struct Quaternion
	{
		internal N.Quaternion n;
		internal Quaternion(N.Quaternion q) { n = q; }
		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		// Turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
			new Quaternion(N.Quaternion.Normalize(N.Quaternion.Slerp(a.n, b.n, Mathf.Clamp01(t))));
		public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.n, b.n) > 1.0f - 0.000001f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));
		public override bool Equals(object other) => other is Quaternion q && this == q;
		public override int GetHashCode() => n.GetHashCode();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color Lerp(Color x, Color y, float t) => new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
	}

	public static class Mathf
	{
		internal const float Deg2Rad = (float)(System.Math.PI / 180);
		internal static float Clamp01(float t) => System.Math.Clamp(t, 0, 1);
		public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		// Leaves max out.
		public static int Range(int min, int max) => random.Next(min, max);
	}
}
