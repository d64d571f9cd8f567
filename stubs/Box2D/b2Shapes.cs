// Stand-in for the Box2D port: box and edge shapes, kept as convex vertex lists with face normals.
using System;
using System.Numerics;
using Box2D.Common;

namespace Box2D.Collision.Shapes
{
	/// <summary>
	/// A convex outline: counter-clockwise vertices in body space, face i runs from vertex i to
	/// vertex i+1 with outward normal i. An edge is a two-vertex outline with two opposite faces.
	/// </summary>
	public abstract class b2Shape
	{
		internal Vector2[] m_v = new Vector2[4], m_n = new Vector2[4];
		internal int m_count;
		/// <summary>Per unit density: area, centroid, and second moment about the body origin.</summary>
		internal float m_area, m_inertia;
		internal Vector2 m_centroid;
		internal float m_minExtent;

		internal b2Shape Clone()
		{
			b2Shape s = (b2Shape)MemberwiseClone();
			s.m_v = (Vector2[])m_v.Clone();
			s.m_n = (Vector2[])m_n.Clone();
			return s;
		}
	}

	public class b2PolygonShape : b2Shape
	{
		public void SetAsBox(float hx, float hy)
		{
			SetAsBox(hx, hy, b2Vec2.Zero, 0);
		}

		/// <summary>Half extents are taken as absolute values; a zero extent gives a flat box.</summary>
		public void SetAsBox(float hx, float hy, b2Vec2 center, float angle)
		{
			hx = MathF.Abs(hx);
			hy = MathF.Abs(hy);
			Vector2 c = center.V;
			Vector2[] v = { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) };
			Vector2[] n = { new Vector2(0, -1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(-1, 0) };
			for (int i = 0; i < 4; i++)
			{
				m_v[i] = c + b2Math.Rot(angle, v[i]);
				m_n[i] = b2Math.Rot(angle, n[i]);
			}
			m_count = 4;
			m_area = 4 * hx * hy;
			m_centroid = c;
			m_inertia = m_area * ((hx * hx + hy * hy) / 3 + c.LengthSquared());
			m_minExtent = 2 * MathF.Min(hx, hy);
		}
	}

	/// <summary>A two-sided segment. The ghost vertices are kept but play no part in collision.</summary>
	public class b2EdgeShape : b2Shape
	{
		public bool HasVertex0, HasVertex3;
		public b2Vec2 Vertex0, Vertex3;

		public void Set(b2Vec2 v1, b2Vec2 v2)
		{
			m_v[0] = v1.V;
			m_v[1] = v2.V;
			Vector2 e = m_v[1] - m_v[0];
			Vector2 n = e.LengthSquared() > 0 ? Vector2.Normalize(new Vector2(e.Y, -e.X)) : new Vector2(0, 1);
			m_n[0] = n;
			m_n[1] = -n;
			m_count = 2;
		}
	}
}
