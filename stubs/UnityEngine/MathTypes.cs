// Stand-in for UnityEngine's value types (Vector2, Vector3, Color, Rect, Mathf, Quaternion, Matrix4x4):
// the members the game calls, computed for real.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public void Set(float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		// Setting one edge keeps the opposite edge where it is.
		public float xMin { get { return x; } set { width += x - value; x = value; } }
		public float yMin { get { return y; } set { height += y - value; y = value; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		/// <summary>
		/// When min is above max, this returns max, whereas Unity returns min for a value below
		/// min.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		/// <summary>Halves round to the even number, as in Unity.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	/// <summary>A 4x4 matrix, row-major in m[row, column].</summary>
	public struct Matrix4x4
	{
		/// <summary>
		/// The values live in an array, so copies of this struct share them, whereas Unity's
		/// Matrix4x4 keeps sixteen float fields and its copies are independent.
		/// </summary>
		private float[,] _m;

		/// <summary>Translation times rotation times scale.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			float[,] r = {
				{ 1 - 2 * (y * y + z * z), 2 * (x * y - z * w), 2 * (x * z + y * w) },
				{ 2 * (x * y + z * w), 1 - 2 * (x * x + z * z), 2 * (y * z - x * w) },
				{ 2 * (x * z - y * w), 2 * (y * z + x * w), 1 - 2 * (x * x + y * y) } };
			float[] scale = { s.x, s.y, s.z };
			float[] translation = { pos.x, pos.y, pos.z };
			Matrix4x4 result = new Matrix4x4 { _m = new float[4, 4] };
			for (int row = 0; row < 3; row++)
			{
				for (int column = 0; column < 3; column++)
				{
					result._m[row, column] = r[row, column] * scale[column];
				}
				result._m[row, 3] = translation[row];
			}
			result._m[3, 3] = 1;
			return result;
		}
	}
}
