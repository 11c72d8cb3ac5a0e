// Stand-in of the Unity engine: vectors, quaternions, Mathf and Random, on System.Numerics.
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float pX, float pY) { x = pX; y = pY; }
		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => "(" + Vector3.F2(x) + ", " + Vector3.F2(y) + ")";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
		internal Num.Vector3 N => new Num.Vector3(x, y, z);
		internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public float magnitude => N.Length();
		public Vector3 normalized => magnitude < 1e-5f ? zero : From(Num.Vector3.Normalize(N));
		public static Vector3 Cross(Vector3 a, Vector3 b) => From(Num.Vector3.Cross(a.N, b.N));
		public static float Dot(Vector3 a, Vector3 b) => Num.Vector3.Dot(a.N, b.N);
		public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.N + b.N);
		public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.N - b.N);
		public static Vector3 operator -(Vector3 a) => From(-a.N);
		public static Vector3 operator *(Vector3 a, float d) => From(a.N * d);
		public static Vector3 operator *(float d, Vector3 a) => From(a.N * d);
		public static Vector3 operator /(Vector3 a, float d) => From(a.N / d);
		// The engine counts vectors closer than 1e-5 as equal.
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).N.LengthSquared() < 9.99999944E-11f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => N.GetHashCode();
		internal static string F2(float f) => (System.MathF.Round(f, 2) + 0f).ToString("F2", CultureInfo.InvariantCulture);
		public override string ToString() => "(" + F2(x) + ", " + F2(y) + ", " + F2(z) + ")";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		internal Num.Quaternion N => new Num.Quaternion(x, y, z, w);
		internal static Quaternion From(Num.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		const float Deg = 180f / System.MathF.PI;

		public static Quaternion identity => From(Num.Quaternion.Identity);
		// Yaw-pitch-roll turns about z, then x, then y: the engine's order.
		public static Quaternion Euler(float pX, float pY, float pZ) => From(Num.Quaternion.CreateFromYawPitchRoll(pY / Deg, pX / Deg, pZ / Deg));
		public static Quaternion Euler(Vector3 v) => Euler(v.x, v.y, v.z);
		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis) => From(Num.Quaternion.CreateFromAxisAngle(pAxis.normalized.N, pAngle / Deg));
		public static Quaternion Inverse(Quaternion q) => From(Num.Quaternion.Inverse(q.N));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(Num.Quaternion.Lerp(a.N, b.N, System.Math.Clamp(t, 0f, 1f)));
		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.N * b.N);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.N, q.N));

		public Vector3 eulerAngles
		{
			get
			{
				float pX = System.MathF.Asin(System.Math.Clamp(-2 * (y * z - w * x), -1f, 1f));
				float pY = System.MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float pZ = System.MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Wrap(pX * Deg), Wrap(pY * Deg), Wrap(pZ * Deg));
			}
		}
		static float Wrap(float pAngle)
		{
			pAngle %= 360f;
			return pAngle < 0 ? pAngle + 360f : pAngle;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => System.Math.Abs(f);
		public static float Clamp(float f, float pMin, float pMax) => f < pMin ? pMin : f > pMax ? pMax : f;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int pMin, int pMax) => random.Next(pMin, pMax);
		/// <summary>
		/// NextDouble never gives 1, while Unity's Random.value may return 1 as well as 0.
		/// </summary>
		public static float value => (float)random.NextDouble();
	}
}
