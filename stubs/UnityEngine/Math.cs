// Stand-in for Unity's value types and math helpers (Vector2, Vector3, Quaternion, Color, Bounds,
// Mathf, Random): only the members the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0f, 0f); }
		}

		public Vector2 normalized {
			get {
				float length = (float)Math.Sqrt (x * x + y * y);
				// A vector is zeroed only when its length is exactly 0 in this stub, while Unity
				// also returns zero for lengths below a small epsilon.
				return length > 0f ? new Vector2 (x / length, y / length) : zero;
			}
		}

		public static Vector2 operator + (Vector2 a, Vector2 b)
		{
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator * (Vector2 a, float d)
		{
			return new Vector2 (a.x * d, a.y * d);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0f);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f)
		{
		}

		public static Vector3 zero {
			get { return new Vector3 (0f, 0f, 0f); }
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString ()
		{
			return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// A 2D game only turns about z, so only that angle is kept.
	/// </summary>
	public struct Quaternion
	{
		internal float angle;

		public static Quaternion identity {
			get { return new Quaternion (); }
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			Quaternion rotation = new Quaternion ();
			rotation.angle = z;
			return rotation;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1f, 1f, 1f, 1f); }
		}

		public static Color red {
			get { return new Color (1f, 0f, 0f, 1f); }
		}

		public override string ToString ()
		{
			return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min {
			// The z of min and max is always 0 in this stub, whereas Unity takes it from center.z
			// and size.z.
			get { return new Vector3 (center.x - size.x / 2f, center.y - size.y / 2f); }
		}

		public Vector3 max {
			get { return new Vector3 (center.x + size.x / 2f, center.y + size.y / 2f); }
		}
	}

	public static class Mathf
	{
		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static int Min (int a, int b)
		{
			return Math.Min (a, b);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static float Lerp (float a, float b, float t)
		{
			t = Math.Max (0f, Math.Min (1f, t));
			return a + (b - a) * t;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		/// <summary>
		/// The top is excluded, so Range (0, n) picks an index; when max is not above min, min.
		/// </summary>
		public static int Range (int min, int max)
		{
			return max > min ? generator.Next (min, max) : min;
		}

		public static float Range (float min, float max)
		{
			// This stub never returns max, since NextDouble stays below 1, while Unity's float
			// Range includes max.
			return min + (float)generator.NextDouble () * (max - min);
		}
	}
}
