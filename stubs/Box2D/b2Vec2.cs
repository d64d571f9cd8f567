// Stand-in for the Box2D port: the 2D vector type, plus small math helpers used inside the library.
using System;
using System.Numerics;

namespace Box2D.Common
{
	/// <summary>A mutable 2D vector in metres.</summary>
	public struct b2Vec2
	{
		public float x, y;

		public b2Vec2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static b2Vec2 Zero => new b2Vec2(0, 0);

		public float Length => MathF.Sqrt(x * x + y * y);

		public void Set(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static b2Vec2 operator -(b2Vec2 a, b2Vec2 b) => new b2Vec2(a.x - b.x, a.y - b.y);

		internal Vector2 V => new Vector2(x, y);

		internal static b2Vec2 From(Vector2 v) => new b2Vec2(v.X, v.Y);
	}

	internal static class b2Math
	{
		internal static float Cross(Vector2 a, Vector2 b) => a.X * b.Y - a.Y * b.X;

		/// <summary>Angular velocity w crossed with r.</summary>
		internal static Vector2 Cross(float w, Vector2 r) => new Vector2(-w * r.Y, w * r.X);

		internal static Vector2 Rot(float angle, Vector2 v)
		{
			float c = MathF.Cos(angle), s = MathF.Sin(angle);
			return new Vector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
		}
	}
}
