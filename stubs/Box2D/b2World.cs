// Stand-in for the Box2D port: the world (step, contact tracking, solver, bullets), contacts and the listener.
using System;
using System.Collections.Generic;
using System.Numerics;
using Box2D.Common;
using Box2D.Collision;
using Box2D.Dynamics.Contacts;
using Box2D.Dynamics.Joints;

namespace Box2D.Dynamics
{
	public class b2ContactListener
	{
		public virtual void BeginContact(b2Contact contact)
		{
		}

		public virtual void EndContact(b2Contact contact)
		{
		}

		public virtual void PreSolve(b2Contact contact, b2Manifold oldManifold)
		{
		}

		public virtual void PostSolve(b2Contact contact, ref b2ContactImpulse impulse)
		{
		}
	}

	public struct b2ContactImpulse
	{
	}

	public class b2DestructionListener
	{
	}

	public class b2World
	{
		const float slop = 0.005f, baumgarte = 0.2f, maxCorrection = 0.2f, maxTranslation = 2f;
		Vector2 m_gravity;
		b2ContactListener m_listener;
		bool m_continuous;
		internal int m_nextId;
		int m_stamp;
		readonly List<b2Body> m_bodies = new List<b2Body>();
		readonly List<b2Joint> m_joints = new List<b2Joint>();
		readonly List<b2Contact> m_contacts = new List<b2Contact>();
		readonly Dictionary<long, b2Contact> m_pairs = new Dictionary<long, b2Contact>();
		readonly List<b2Fixture> m_sorted = new List<b2Fixture>();
		readonly List<b2Contact> m_begun = new List<b2Contact>(), m_ended = new List<b2Contact>();
		readonly List<(b2Fixture, b2Fixture)> m_cand = new List<(b2Fixture, b2Fixture)>();
		(b2Fixture, b2Fixture) m_hit;
		b2Manifold m_scratch = new b2Manifold();

		public b2World(b2Vec2 gravity)
		{
			m_gravity = gravity.V;
		}

		/// <summary>Bodies never sleep here, so the flag has no effect.</summary>
		public void SetAllowSleeping(bool flag)
		{
		}

		public void SetContinuousPhysics(bool flag)
		{
			m_continuous = flag;
		}

		public void SetContactListener(b2ContactListener listener)
		{
			m_listener = listener;
		}

		public void SetDestructionListener(b2DestructionListener listener)
		{
		}

		public b2Body CreateBody(b2BodyDef def)
		{
			b2Body b = new b2Body(this, def);
			m_bodies.Add(b);
			return b;
		}

		public b2Joint CreateJoint(b2JointDef def)
		{
			b2Joint j = def is b2RopeJointDef rope ? new b2RopeJoint(rope) : new b2RevoluteJoint((b2RevoluteJointDef)def);
			m_joints.Add(j);
			j.m_a.m_joints.Add(j);
			j.m_b.m_joints.Add(j);
			return j;
		}

		public void DestroyJoint(b2Joint joint)
		{
			m_joints.Remove(joint);
			joint.m_a.m_joints.Remove(joint);
			joint.m_b.m_joints.Remove(joint);
		}

		/// <summary>Also destroys the body's joints and ends its contacts.</summary>
		public void DestroyBody(b2Body body)
		{
			while (body.m_joints.Count > 0)
				DestroyJoint(body.m_joints[0]);
			m_ended.Clear();
			m_contacts.RemoveAll(c =>
			{
				if (c.m_fa.m_body != body && c.m_fb.m_body != body)
					return false;
				m_pairs.Remove(c.m_key);
				m_ended.Add(c);
				return true;
			});
			foreach (b2Contact c in m_ended)
				m_listener?.EndContact(c);
			m_ended.Clear();
			m_bodies.Remove(body);
			body.m_fixtures.Clear();
		}

		static bool ShouldCollide(b2Fixture a, b2Fixture b)
		{
			b2Body ba = a.m_body, bb = b.m_body;
			if (ba == bb || (!ba.IsDynamic && !bb.IsDynamic))
				return false;
			foreach (b2Joint j in ba.m_joints)
				if (!j.m_collideConnected && (j.m_a == bb || j.m_b == bb))
					return false;
			return true;
		}

		static long Key(b2Fixture a, b2Fixture b) => Math.Min(a.m_id, b.m_id) * (1L << 32) + Math.Max(a.m_id, b.m_id);

		void SyncAll()
		{
			foreach (b2Body b in m_bodies)
			{
				Vector2 o = b.Origin;
				foreach (b2Fixture f in b.m_fixtures)
					f.Sync(o, b.m_a);
			}
		}

		/// <summary>
		/// Finds the touching fixture pairs from the current poses, then reports new pairs to
		/// BeginContact and vanished ones to EndContact. Sensors touch when they overlap, solid
		/// pairs when they have at least one contact point.
		/// </summary>
		void UpdateContacts()
		{
			SyncAll();
			m_sorted.Clear();
			foreach (b2Body b in m_bodies)
				m_sorted.AddRange(b.m_fixtures);
			m_sorted.Sort((p, q) => p.m_lo.X.CompareTo(q.m_lo.X));
			m_stamp++;
			m_begun.Clear();
			m_ended.Clear();
			for (int i = 0; i < m_sorted.Count; i++)
			{
				b2Fixture p = m_sorted[i];
				for (int j = i + 1; j < m_sorted.Count && m_sorted[j].m_lo.X <= p.m_hi.X; j++)
				{
					b2Fixture q = m_sorted[j];
					if (q.m_lo.Y > p.m_hi.Y || q.m_hi.Y < p.m_lo.Y || !ShouldCollide(p, q))
						continue;
					b2Fixture fa = p.m_id < q.m_id ? p : q, fb = fa == p ? q : p;
					b2Collide.Evaluate(fa, fb, m_scratch);
					bool touching = fa.m_sensor || fb.m_sensor ? m_scratch.sep < 0 : m_scratch.count > 0;
					if (!touching)
						continue;
					long key = Key(fa, fb);
					bool known = m_pairs.TryGetValue(key, out b2Contact c);
					if (!known)
					{
						c = new b2Contact(fa, fb, key);
						m_pairs[key] = c;
						m_begun.Add(c);
					}
					// Impulses carry over to the next step while the point count stays the same.
					known = known && c.m_manifold.count == m_scratch.count;
					for (int k = 0; k < 2; k++)
					{
						m_scratch.jn[k] = known ? c.m_manifold.jn[k] : 0;
						m_scratch.jt[k] = known ? c.m_manifold.jt[k] : 0;
					}
					(c.m_manifold, m_scratch) = (m_scratch, c.m_manifold);
					c.m_stamp = m_stamp;
				}
			}
			m_contacts.RemoveAll(c =>
			{
				if (c.m_stamp == m_stamp)
					return false;
				m_pairs.Remove(c.m_key);
				m_ended.Add(c);
				return true;
			});
			m_contacts.AddRange(m_begun);
			if (m_listener == null)
				return;
			foreach (b2Contact c in m_begun)
				m_listener.BeginContact(c);
			foreach (b2Contact c in m_ended)
				m_listener.EndContact(c);
		}

		/// <summary>
		/// Updates contacts, then (for dt &gt; 0) calls PreSolve on touching solid pairs, integrates
		/// forces and gravity, solves joints and contacts, moves the bodies, corrects overlap and
		/// sweeps fast bodies. Forces are cleared afterwards, so each acts for one step; a zero dt
		/// moves nothing.
		/// </summary>
		public void Step(float dt, int velocityIterations, int positionIterations)
		{
			UpdateContacts();
			if (dt > 0)
			{
				for (int i = 0; i < m_contacts.Count; i++)
				{
					b2Contact c = m_contacts[i];
					c.m_enabled = true;
					if (!c.IsSensor)
						m_listener?.PreSolve(c, c.m_manifold);
					if (!c.m_enabled)
						c.m_manifold.jn[0] = c.m_manifold.jn[1] = c.m_manifold.jt[0] = c.m_manifold.jt[1] = 0;
				}
				Solve(dt, velocityIterations, positionIterations);
			}
			foreach (b2Body b in m_bodies)
			{
				b.m_force = Vector2.Zero;
				b.m_torque = 0;
			}
		}

		void Solve(float dt, int velocityIterations, int positionIterations)
		{
			foreach (b2Body b in m_bodies)
			{
				if (!b.IsDynamic)
				{
					b.m_v = Vector2.Zero;
					b.m_w = 0;
					continue;
				}
				b.m_v = b.m_linearVelocity.V + dt * (b.m_gravityScale * m_gravity + b.m_invMass * b.m_force);
				b.m_w = b.m_invI == 0 ? 0 : b.m_w + dt * b.m_invI * b.m_torque;
			}
			List<b2Contact> active = m_contacts.FindAll(c => c.m_enabled && !c.IsSensor);
			foreach (b2Contact c in active)
				InitContact(c, dt);
			foreach (b2Joint j in m_joints)
				j.InitVelocity();
			for (int it = 0; it < velocityIterations; it++)
			{
				foreach (b2Joint j in m_joints)
					j.SolveVelocity(dt);
				foreach (b2Contact c in active)
					SolveContact(c);
			}
			foreach (b2Body b in m_bodies)
			{
				b.m_c0 = b.m_c;
				if (!b.IsDynamic)
					continue;
				float d = b.m_v.Length() * dt;
				if (d > maxTranslation)
					b.m_v *= maxTranslation / d;
				if (MathF.Abs(b.m_w * dt) > MathF.PI / 2)
					b.m_w = MathF.Sign(b.m_w) * MathF.PI / 2 / dt;
				if (MathF.Abs(b.m_v.X) < 1e-6f)
					b.m_v.X = 0;
				if (MathF.Abs(b.m_v.Y) < 1e-6f)
					b.m_v.Y = 0;
				b.m_linearVelocity = b2Vec2.From(b.m_v);
				b.m_c += dt * b.m_v;
				b.m_a += dt * b.m_w;
			}
			for (int it = 0; it < positionIterations; it++)
			{
				foreach (b2Joint j in m_joints)
					j.SolvePosition();
				foreach (b2Contact c in active)
					CorrectContact(c);
			}
			if (m_listener != null)
			{
				b2ContactImpulse impulse = new b2ContactImpulse();
				foreach (b2Contact c in active)
					m_listener.PostSolve(c, ref impulse);
			}
			Sweep();
		}

		void InitContact(b2Contact c, float dt)
		{
			b2Manifold m = c.m_manifold;
			b2Body a = c.m_fa.m_body, b = c.m_fb.m_body;
			m.friction = MathF.Sqrt(c.m_fa.m_friction * c.m_fb.m_friction);
			m.restitution = MathF.Max(c.m_fa.m_restitution, c.m_fb.m_restitution);
			m.angleA = a.m_a;
			m.angleB = b.m_a;
			Vector2 n = m.normal, t = new Vector2(n.Y, -n.X);
			for (int i = 0; i < m.count; i++)
			{
				Vector2 ra = m.p[i] - a.m_c, rb = m.p[i] - b.m_c;
				m.rA[i] = ra;
				m.rB[i] = rb;
				m.nMass[i] = InvMass(a, b, ra, rb, n);
				m.tMass[i] = InvMass(a, b, ra, rb, t);
				float vn = Vector2.Dot(n, RelVel(a, b, ra, rb));
				// A gap may close within the step; a restitution bounce needs a real approach speed.
				m.bias[i] = m.s[i] > 0 ? -m.s[i] / dt : 0;
				if (vn < -1)
					m.bias[i] = MathF.Max(m.bias[i], -m.restitution * vn);
				ApplyImpulse(a, b, ra, rb, m.jn[i] * n + m.jt[i] * t);
			}
		}

		static float InvMass(b2Body a, b2Body b, Vector2 ra, Vector2 rb, Vector2 n)
		{
			float ca = b2Math.Cross(ra, n), cb = b2Math.Cross(rb, n);
			float k = a.m_invMass + b.m_invMass + a.m_invI * ca * ca + b.m_invI * cb * cb;
			return k > 0 ? 1 / k : 0;
		}

		static Vector2 RelVel(b2Body a, b2Body b, Vector2 ra, Vector2 rb)
		{
			return b.m_v + b2Math.Cross(b.m_w, rb) - a.m_v - b2Math.Cross(a.m_w, ra);
		}

		static void ApplyImpulse(b2Body a, b2Body b, Vector2 ra, Vector2 rb, Vector2 P)
		{
			a.m_v -= a.m_invMass * P;
			a.m_w -= a.m_invI * b2Math.Cross(ra, P);
			b.m_v += b.m_invMass * P;
			b.m_w += b.m_invI * b2Math.Cross(rb, P);
		}

		/// <summary>Sequential impulses: friction clamped by the normal impulse, normal impulse kept non-negative.</summary>
		static void SolveContact(b2Contact c)
		{
			b2Manifold m = c.m_manifold;
			b2Body a = c.m_fa.m_body, b = c.m_fb.m_body;
			Vector2 n = m.normal, t = new Vector2(n.Y, -n.X);
			for (int i = 0; i < m.count; i++)
			{
				Vector2 ra = m.rA[i], rb = m.rB[i];
				float max = m.friction * m.jn[i];
				float jt = Math.Clamp(m.jt[i] - m.tMass[i] * Vector2.Dot(t, RelVel(a, b, ra, rb)), -max, max);
				ApplyImpulse(a, b, ra, rb, (jt - m.jt[i]) * t);
				m.jt[i] = jt;
				float jn = MathF.Max(0, m.jn[i] - m.nMass[i] * (Vector2.Dot(n, RelVel(a, b, ra, rb)) - m.bias[i]));
				ApplyImpulse(a, b, ra, rb, (jn - m.jn[i]) * n);
				m.jn[i] = jn;
			}
		}

		/// <summary>Pushes overlapping pairs apart, leaving a small overlap (the slop) so resting pairs stay touching.</summary>
		static void CorrectContact(b2Contact c)
		{
			b2Manifold m = c.m_manifold;
			b2Body a = c.m_fa.m_body, b = c.m_fb.m_body;
			Vector2 n = m.normal;
			for (int i = 0; i < m.count; i++)
			{
				Vector2 pa = a.m_c + b2Math.Rot(a.m_a - m.angleA, m.rA[i]);
				Vector2 pb = b.m_c + b2Math.Rot(b.m_a - m.angleB, m.rB[i]);
				float C = Math.Clamp(baumgarte * (m.s[i] + Vector2.Dot(n, pb - pa) + slop), -maxCorrection, 0);
				if (C == 0)
					continue;
				Vector2 ra = pa - a.m_c, rb = pb - b.m_c;
				Vector2 P = -C * InvMass(a, b, ra, rb, n) * n;
				a.m_c -= a.m_invMass * P;
				a.m_a -= a.m_invI * b2Math.Cross(ra, P);
				b.m_c += b.m_invMass * P;
				b.m_a += b.m_invI * b2Math.Cross(rb, P);
			}
		}

		/// <summary>
		/// Continuous collision. A bullet body that moved more than half its smallest size is swept
		/// in sub-steps and stops just inside the first fixture it newly overlaps, sensors included.
		/// Any other dynamic body that ends deep in a static solid edge it was not touching is moved
		/// back to where it first touched, keeping its motion along the edge, so landings do not
		/// sink and catch on the corners where ground blocks meet. The next step reports and
		/// resolves both.
		/// </summary>
		void Sweep()
		{
			SyncAll();
			foreach (b2Body b in m_bodies)
			{
				Vector2 c0 = b.m_c0, d = b.m_c - c0;
				if (!b.IsDynamic || d == Vector2.Zero)
					continue;
				float half = 0.5f * (b.m_minExtent < float.MaxValue && b.m_minExtent > 0 ? b.m_minExtent : 0.05f);
				bool bullet = m_continuous && b.m_bullet && d.Length() > half;
				m_cand.Clear();
				foreach (b2Fixture f in b.m_fixtures)
				{
					if (!bullet && f.m_sensor)
						continue;
					Vector2 lo = Vector2.Min(f.m_lo, f.m_lo - d), hi = Vector2.Max(f.m_hi, f.m_hi - d);
					foreach (b2Fixture g in m_sorted)
						if (g.m_body != b && g.m_lo.X <= hi.X && g.m_hi.X >= lo.X && g.m_lo.Y <= hi.Y && g.m_hi.Y >= lo.Y
							&& (bullet || (!g.m_body.IsDynamic && !g.m_sensor && g.m_shape.m_count == 2 && b2Collide.Separation(f, g) < -2 * slop))
							&& ShouldCollide(f, g) && !m_pairs.ContainsKey(Key(f, g)))
							m_cand.Add((f, g));
				}
				Vector2 end = b.m_c;
				if (m_cand.Count > 0 && (bullet || !Overlaps(b, c0, -slop)))
				{
					int n = bullet ? Math.Min((int)MathF.Ceiling(d.Length() / half), 100) : 1;
					float depth = bullet ? 0 : -slop, lo = 0, hi = -1;
					for (int k = 1; k <= n && hi < 0; k++)
					{
						if (Overlaps(b, c0 + d * k / n, depth))
							hi = (float)k / n;
						else
							lo = (float)k / n;
					}
					for (int k = 0; k < 8 && hi > 0; k++)
					{
						float mid = 0.5f * (lo + hi);
						if (Overlaps(b, c0 + d * mid, depth))
							hi = mid;
						else
							lo = mid;
					}
					if (hi > 0 && bullet)
						end = c0 + d * hi;
					else if (hi > 0)
					{
						// Stop at the touching point, but keep the rest of the motion along the surface.
						Overlaps(b, c0 + d * hi, depth);
						b2Collide.Evaluate(m_hit.Item1, m_hit.Item2, m_scratch);
						Vector2 nrm = m_scratch.normal;
						end = c0 + d * lo + (1 - lo) * (d - Vector2.Dot(d, nrm) * nrm);
					}
				}
				b.m_c = end;
				Vector2 o = b.Origin;
				foreach (b2Fixture f in b.m_fixtures)
					f.Sync(o, b.m_a);
			}
		}

		/// <summary>True if the body, centred at c, overlaps a candidate by more than -depth.</summary>
		bool Overlaps(b2Body b, Vector2 c, float depth)
		{
			b.m_c = c;
			Vector2 o = b.Origin;
			foreach (b2Fixture f in b.m_fixtures)
				f.Sync(o, b.m_a);
			foreach ((b2Fixture f, b2Fixture g) in m_cand)
				if (b2Collide.Separation(f, g) < depth)
				{
					m_hit = (f, g);
					return true;
				}
			return false;
		}
	}
}

namespace Box2D.Dynamics.Contacts
{
	/// <summary>A touching fixture pair. Its manifold normal points from fixture A to fixture B.</summary>
	public class b2Contact
	{
		internal b2Fixture m_fa, m_fb;
		internal b2Manifold m_manifold = new b2Manifold();
		internal bool m_enabled = true;
		internal int m_stamp;
		internal long m_key;

		internal b2Contact(b2Fixture a, b2Fixture b, long key)
		{
			m_fa = a;
			m_fb = b;
			m_key = key;
		}

		internal bool IsSensor => m_fa.m_sensor || m_fb.m_sensor;

		public b2Fixture GetFixtureA() => m_fa;

		public b2Fixture GetFixtureB() => m_fb;

		/// <summary>Disables the contact for the current step only.</summary>
		public void SetEnabled(bool flag)
		{
			m_enabled = flag;
		}

		/// <summary>Fills the normal (A to B) and points; both are zero when the pair has no contact point.</summary>
		public void GetWorldManifold(ref b2WorldManifold worldManifold)
		{
			if (worldManifold == null)
				worldManifold = new b2WorldManifold();
			if (worldManifold.points == null || worldManifold.points.Length < 2)
				worldManifold.points = new b2Vec2[2];
			b2Manifold m = m_manifold;
			worldManifold.normal = m.count > 0 ? b2Vec2.From(m.normal) : b2Vec2.Zero;
			for (int i = 0; i < 2; i++)
				worldManifold.points[i] = i < m.count ? b2Vec2.From(m.p[i]) : b2Vec2.Zero;
		}
	}
}
