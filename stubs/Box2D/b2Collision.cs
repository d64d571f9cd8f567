// Stand-in for the Box2D port: contact manifolds and the narrow phase (separating axes, face clipping).
using System;
using System.Numerics;
using Box2D.Common;
using Box2D.Dynamics;

namespace Box2D.Collision
{
	/// <summary>
	/// The contact geometry of one fixture pair at the start of a step: a normal from A to B and up
	/// to two points with their separations, plus the solver's per-point data.
	/// </summary>
	public class b2Manifold
	{
		internal Vector2 normal;
		internal Vector2[] p = new Vector2[2], rA = new Vector2[2], rB = new Vector2[2];
		internal float[] s = new float[2], nMass = new float[2], tMass = new float[2], bias = new float[2], jn = new float[2], jt = new float[2];
		internal int count;
		/// <summary>Largest separation over all axes; negative when the shapes overlap.</summary>
		internal float sep;
		internal float angleA, angleB, friction, restitution;
	}

	public class b2WorldManifold
	{
		public b2Vec2 normal;
		public b2Vec2[] points = new b2Vec2[2];
	}

	internal static class b2Collide
	{
		/// <summary>Pairs closer than this count as touching.</summary>
		internal const float margin = 0.01f;
		/// <summary>Points this close to the end of the reference face are dropped, so a box sliding
		/// across the joint of two level edges does not catch on the next edge's corner.</summary>
		const float clipTol = 0.01f;

		static float MaxSeparation(b2Fixture a, b2Fixture b, out int face)
		{
			face = 0;
			float best = float.MinValue;
			for (int i = 0; i < a.m_shape.m_count; i++)
			{
				float s = float.MaxValue;
				for (int j = 0; j < b.m_shape.m_count; j++)
					s = MathF.Min(s, Vector2.Dot(a.m_wn[i], b.m_wv[j] - a.m_wv[i]));
				if (s > best)
				{
					best = s;
					face = i;
				}
			}
			return best;
		}

		internal static float Separation(b2Fixture a, b2Fixture b)
		{
			return MathF.Max(MaxSeparation(a, b, out _), MaxSeparation(b, a, out _));
		}

		/// <summary>Fills m for fixtures a and b at their current world geometry.</summary>
		internal static void Evaluate(b2Fixture a, b2Fixture b, b2Manifold m)
		{
			float sa = MaxSeparation(a, b, out int ea);
			float sb = MaxSeparation(b, a, out int eb);
			m.count = 0;
			m.sep = MathF.Max(sa, sb);
			if (m.sep > margin)
				return;
			b2Fixture r = a, inc = b;
			int e = ea;
			bool flip = false;
			if (sb > sa + 0.001f)
			{
				r = b;
				inc = a;
				e = eb;
				flip = true;
			}
			Vector2 n = r.m_wn[e], v1 = r.m_wv[e], v2 = r.m_wv[(e + 1) % r.m_shape.m_count];
			int k = 0;
			float most = float.MaxValue;
			for (int j = 0; j < inc.m_shape.m_count; j++)
			{
				float d = Vector2.Dot(n, inc.m_wn[j]);
				if (d < most)
				{
					most = d;
					k = j;
				}
			}
			m.normal = flip ? -n : n;
			Vector2 c0 = inc.m_wv[k], c1 = inc.m_wv[(k + 1) % inc.m_shape.m_count];
			Vector2 t = v2 - v1;
			float len = t.Length();
			t = len > 1e-6f ? t / len : new Vector2(-n.Y, n.X);
			float tol = MathF.Min(clipTol, 0.25f * len);
			float lo = Vector2.Dot(t, v1) + tol, hi = Vector2.Dot(t, v1) + len - tol;
			float d0 = Vector2.Dot(t, c0), d1 = Vector2.Dot(t, c1);
			if (d0 > d1)
			{
				(c0, c1) = (c1, c0);
				(d0, d1) = (d1, d0);
			}
			if (d1 < lo || d0 > hi)
				return;
			if (d1 - d0 > 1e-9f)
			{
				Vector2 q0 = d0 < lo ? Vector2.Lerp(c0, c1, (lo - d0) / (d1 - d0)) : c0;
				Vector2 q1 = d1 > hi ? Vector2.Lerp(c0, c1, (hi - d0) / (d1 - d0)) : c1;
				c0 = q0;
				c1 = q1;
			}
			AddPoint(m, c0, n, v1);
			AddPoint(m, c1, n, v1);
		}

		static void AddPoint(b2Manifold m, Vector2 q, Vector2 n, Vector2 v1)
		{
			float s = Vector2.Dot(n, q - v1);
			if (s > margin)
				return;
			m.p[m.count] = q - 0.5f * s * n;
			m.s[m.count++] = s;
		}
	}
}
