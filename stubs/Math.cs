// Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Random, Color,
// Rect, Ray, LayerMask, AnimationCurve): the members the game's scripts call, in Unity's conventions
// (left-handed, degrees, Euler angles applied z, then x, then y).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float a_X, float a_Y) { x = a_X; y = a_Y; }
		/// <summary>
		/// Unity prints two decimals, as (1.00, 2.00). This stub drops trailing zeros, so 0.5
		/// prints as 0.5, and adds 0.0f to turn negative zero into 0.
		/// </summary>
		public override string ToString() { return $"({x + 0.0f:0.##}, {y + 0.0f:0.##})"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float a_X, float a_Y, float a_Z) { x = a_X; y = a_Y; z = a_Z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Magnitude(Vector3 a) { return a.magnitude; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Normalize(Vector3 a)
		{
			float length = a.magnitude;
			return length > 1e-5f ? a / length : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0.0f, 1.0f); }
		public static Vector3 ClampMagnitude(Vector3 a, float maxLength) { return a.magnitude > maxLength ? a.normalized * maxLength : a; }
		public override string ToString() { return $"({x + 0.0f:0.##}, {y + 0.0f:0.##}, {z + 0.0f:0.##})"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float a_X, float a_Y, float a_Z, float a_W) { x = a_X; y = a_Y; z = a_Z; w = a_W; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 twice = 2.0f * Vector3.Cross(axis, v);
			return v + q.w * twice + Vector3.Cross(axis, twice);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 unit = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float sine = (float)Math.Sin(half);
			return new Quaternion(unit.x * sine, unit.y * sine, unit.z * sine, (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		internal static Quaternion Inverse(Quaternion q)
		{
			float norm = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return norm > 0.0f ? new Quaternion(-q.x / norm, -q.y / norm, -q.z / norm, q.w / norm) : q;
		}

		public Vector3 eulerAngles
		{
			get
			{
				float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
				float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
				float m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
				double pitch = Math.Asin(Math.Clamp(-m12, -1.0, 1.0)), yaw, roll;
				if (Math.Abs(m12) < 0.99999f)
				{
					yaw = Math.Atan2(m02, m22);
					roll = Math.Atan2(m10, m11);
				}
				else
				{
					yaw = Math.Atan2(-m20, m00);
					roll = 0.0;
				}
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(double a_Radians)
		{
			float degrees = (float)(a_Radians * 180.0 / Math.PI) % 360.0f;
			return degrees < 0.0f ? degrees + 360.0f : degrees;
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f.magnitude == 0.0f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.magnitude < 1e-5f)
			{
				r = Vector3.Cross(Math.Abs(f.y) < 0.99f ? Vector3.up : Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// The rotation whose matrix has the columns r, u and f.
			float trace = r.x + u.y + f.z, s;
			if (trace > 0.0f)
			{
				s = (float)Math.Sqrt(trace + 1.0f) * 2.0f;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4.0f);
			}
			if (r.x > u.y && r.x > f.z)
			{
				s = (float)Math.Sqrt(1.0f + r.x - u.y - f.z) * 2.0f;
				return new Quaternion(s / 4.0f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				s = (float)Math.Sqrt(1.0f + u.y - r.x - f.z) * 2.0f;
				return new Quaternion((u.x + r.y) / s, s / 4.0f, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			s = (float)Math.Sqrt(1.0f + f.z - r.x - u.y) * 2.0f;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4.0f, (r.y - u.x) / s);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0.0f, 1.0f);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0.0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float from = 1.0f - t, to = t;
			if (dot < 0.9995f)
			{
				double angle = Math.Acos(dot), sine = Math.Sin(angle);
				from = (float)(Math.Sin((1.0f - t) * angle) / sine);
				to = (float)(Math.Sin(t * angle) / sine);
			}
			var q = new Quaternion(a.x * from + b.x * to, a.y * from + b.y * to, a.z * from + b.z * to, a.w * from + b.w * to);
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return length > 0.0f ? new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length) : identity;
		}

		/// <summary>
		/// Unity prints the four components x, y, z and w. This stub prints the Euler angles in
		/// degrees instead.
		/// </summary>
		public override string ToString() { return eulerAngles.ToString(); }
	}

	[System.Runtime.CompilerServices.InlineArray(16)]
	struct Matrix4x4Values { float m_First; }

	public struct Matrix4x4
	{
		Matrix4x4Values m_Values;
		public float this[int row, int column] { get { return m_Values[row * 4 + column]; } set { m_Values[row * 4 + column] = value; } }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		/// <summary>
		/// Unity seeds its generator differently each run. Here the seed is fixed, and Host.Start
		/// resets it, so every run draws the same numbers.
		/// </summary>
		internal static System.Random s_Random = new System.Random(1);

		/// <summary>
		/// NextDouble never returns 1, while Unity's value can be 1.0. The float Range likewise
		/// stays below max here.
		/// </summary>
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 point;
				do
				{
					point = new Vector3(Range(-1.0f, 1.0f), Range(-1.0f, 1.0f), Range(-1.0f, 1.0f));
				} while (point.magnitude > 1.0f);
				return point;
			}
		}

		public static Quaternion rotation
		{
			get
			{
				Vector3 axis;
				do
				{
					axis = insideUnitSphere;
				} while (axis.magnitude < 1e-3f);
				return Quaternion.AngleAxis(Range(0.0f, 360.0f), axis);
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float a_R, float a_G, float a_B, float a_A) { r = a_R; g = a_G; b = a_B; a = a_A; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float a_X, float a_Y, float a_Width, float a_Height) { x = a_X; y = a_Y; width = a_Width; height = a_Height; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 a_Origin, Vector3 a_Direction) { origin = a_Origin; direction = a_Direction.normalized; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask a_Mask) { return a_Mask.value; }
		public static implicit operator LayerMask(int a_Value) { return new LayerMask { value = a_Value }; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float a_Time, float a_Value) { time = a_Time; value = a_Value; }
	}

	// Linear between its keys, and flat beyond the first and last.
	public class AnimationCurve
	{
		readonly Keyframe[] m_Keys;
		public AnimationCurve(params Keyframe[] a_Keys) { m_Keys = a_Keys; }

		/// <summary>
		/// Unity interpolates with the keys' tangents. This stub draws straight lines: with keys
		/// (0, 0) and (0.5, -1), 0.25 gives -0.5.
		/// </summary>
		public float Evaluate(float a_Time)
		{
			if (a_Time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			for (int i = 1; i < m_Keys.Length; ++i)
			{
				if (a_Time <= m_Keys[i].time)
				{
					Keyframe from = m_Keys[i - 1], to = m_Keys[i];
					return from.value + (to.value - from.value) * (a_Time - from.time) / (to.time - from.time);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
