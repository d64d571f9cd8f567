// Stand-in for the Unity engine: the value types Vector2, Vector3, Color, Quaternion and Matrix4x4.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>
	/// Unity's Vector3 overrides ToString to print its components. This one does not, so printing
	/// it gives only the type name.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white => new Color(1, 1, 1, 1);
	}

	/// <summary>Rotation as a unit quaternion; Euler angles in degrees, applied z, then x, then y.</summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Quaternion Euler(float x, float y, float z)
		{
			return axis(0, 1, 0, y) * axis(1, 0, 0, x) * axis(0, 0, 1, z);
		}

		static Quaternion axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Matrix4x4 m = Matrix4x4.Rotate(this);
				float sx = Math.Clamp(-m[1, 2], -1f, 1f);
				double ex = Math.Asin(sx), ey, ez;
				if (Math.Abs(sx) < 0.99999f) {
					ey = Math.Atan2(m[0, 2], m[2, 2]);
					ez = Math.Atan2(m[1, 0], m[1, 1]);
				} else {
					ey = Math.Atan2(-m[2, 0], m[0, 0]);
					ez = 0;
				}
				return new Vector3(degrees(ex), degrees(ey), degrees(ez));
			}
			set { this = Euler(value.x, value.y, value.z); }
		}

		static float degrees(double radians)
		{
			double d = radians * 180.0 / Math.PI % 360.0;
			return (float)(d < 0 ? d + 360.0 : d);
		}
	}

	[InlineArray(16)]
	struct Floats16 { float first; }

	/// <summary>4x4 matrix stored column by column, indexed [row, column] as in Unity.</summary>
	public struct Matrix4x4
	{
		Floats16 v;

		public float this[int row, int column]
		{
			get => v[row + column * 4];
			set => v[row + column * 4] = value;
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m[0, 0] = m[1, 1] = m[2, 2] = m[3, 3] = 1;
				return m;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
			return m;
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			Matrix4x4 m = identity;
			m[0, 0] = 1 - 2 * (q.y * q.y + q.z * q.z);
			m[0, 1] = 2 * (q.x * q.y - q.w * q.z);
			m[0, 2] = 2 * (q.x * q.z + q.w * q.y);
			m[1, 0] = 2 * (q.x * q.y + q.w * q.z);
			m[1, 1] = 1 - 2 * (q.x * q.x + q.z * q.z);
			m[1, 2] = 2 * (q.y * q.z - q.w * q.x);
			m[2, 0] = 2 * (q.x * q.z - q.w * q.y);
			m[2, 1] = 2 * (q.y * q.z + q.w * q.x);
			m[2, 2] = 1 - 2 * (q.x * q.x + q.y * q.y);
			return m;
		}

		/// <summary>Translation * rotation * scale.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = Rotate(q);
			for (int r = 0; r < 3; r++) {
				m[r, 0] *= s.x;
				m[r, 1] *= s.y;
				m[r, 2] *= s.z;
			}
			m[0, 3] = pos.x;
			m[1, 3] = pos.y;
			m[2, 3] = pos.z;
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
				this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
				this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);
		}
	}
}
