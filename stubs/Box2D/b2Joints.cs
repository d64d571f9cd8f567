// Stand-in for the Box2D port: revolute joints (point constraint, equal limits as an angle lock) and rope joints.
using System;
using System.Numerics;
using Box2D.Common;

namespace Box2D.Dynamics.Joints
{
	public abstract class b2JointDef
	{
		public b2Body BodyA, BodyB;
		public bool CollideConnected;
	}

	public class b2RevoluteJointDef : b2JointDef
	{
		public b2Vec2 localAnchorA, localAnchorB;
		public float referenceAngle;
		/// <summary>Motor and limit values are accepted; only a limit with equal bounds acts, as an angle lock.</summary>
		public bool enableMotor, enableLimit;
		public float maxMotorTorque, motorSpeed, lowerAngle, upperAngle;
	}

	public class b2RopeJointDef : b2JointDef
	{
		public b2Vec2 localAnchorA, localAnchorB;
		public float maxLength;
	}

	public abstract class b2Joint
	{
		internal b2Body m_a, m_b;
		internal bool m_collideConnected;
		/// <summary>Anchors relative to each body origin.</summary>
		internal Vector2 m_la, m_lb;

		internal b2Joint(b2JointDef def, b2Vec2 la, b2Vec2 lb)
		{
			m_a = def.BodyA;
			m_b = def.BodyB;
			m_collideConnected = def.CollideConnected;
			m_la = la.V;
			m_lb = lb.V;
		}

		internal Vector2 RA => b2Math.Rot(m_a.m_a, m_la - m_a.m_lc);

		internal Vector2 RB => b2Math.Rot(m_b.m_a, m_lb - m_b.m_lc);

		internal virtual void InitVelocity()
		{
		}

		internal abstract void SolveVelocity(float dt);

		internal abstract void SolvePosition();

		/// <summary>Relative velocity of the anchor points.</summary>
		internal Vector2 Cdot(Vector2 ra, Vector2 rb)
		{
			return m_b.m_v + b2Math.Cross(m_b.m_w, rb) - m_a.m_v - b2Math.Cross(m_a.m_w, ra);
		}

		internal void Apply(Vector2 P, Vector2 ra, Vector2 rb, bool position)
		{
			if (position)
			{
				m_a.m_c -= m_a.m_invMass * P;
				m_a.m_a -= m_a.m_invI * b2Math.Cross(ra, P);
				m_b.m_c += m_b.m_invMass * P;
				m_b.m_a += m_b.m_invI * b2Math.Cross(rb, P);
			}
			else
			{
				m_a.m_v -= m_a.m_invMass * P;
				m_a.m_w -= m_a.m_invI * b2Math.Cross(ra, P);
				m_b.m_v += m_b.m_invMass * P;
				m_b.m_w += m_b.m_invI * b2Math.Cross(rb, P);
			}
		}
	}

	public class b2RevoluteJoint : b2Joint
	{
		float m_ref;
		bool m_lock;

		internal b2RevoluteJoint(b2RevoluteJointDef def) : base(def, def.localAnchorA, def.localAnchorB)
		{
			m_ref = def.referenceAngle + def.lowerAngle;
			m_lock = def.enableLimit && def.lowerAngle == def.upperAngle;
		}

		/// <summary>Impulse that cancels the anchor error e: the inverse of the 2x2 effective mass times -e.</summary>
		Vector2 Impulse(Vector2 e, Vector2 ra, Vector2 rb)
		{
			float mA = m_a.m_invMass, mB = m_b.m_invMass, iA = m_a.m_invI, iB = m_b.m_invI;
			float k11 = mA + mB + iA * ra.Y * ra.Y + iB * rb.Y * rb.Y;
			float k12 = -iA * ra.X * ra.Y - iB * rb.X * rb.Y;
			float k22 = mA + mB + iA * ra.X * ra.X + iB * rb.X * rb.X;
			float det = k11 * k22 - k12 * k12;
			if (det == 0)
				return Vector2.Zero;
			return -new Vector2(k22 * e.X - k12 * e.Y, k11 * e.Y - k12 * e.X) / det;
		}

		internal override void SolveVelocity(float dt)
		{
			float iSum = m_a.m_invI + m_b.m_invI;
			if (m_lock && iSum > 0)
			{
				// The lock's angular impulse is solved on its own and not accumulated, unlike
				// Box2D, which solves equal limits and the point constraint together as one 3x3
				// system.
				float l = -(m_b.m_w - m_a.m_w) / iSum;
				m_a.m_w -= m_a.m_invI * l;
				m_b.m_w += m_b.m_invI * l;
			}
			Vector2 ra = RA, rb = RB;
			Apply(Impulse(Cdot(ra, rb), ra, rb), ra, rb, false);
		}

		internal override void SolvePosition()
		{
			float iSum = m_a.m_invI + m_b.m_invI;
			if (m_lock && iSum > 0)
			{
				// The whole angle error is corrected at once, unlike Box2D, which clamps an
				// equal-limit correction to its maximum angular correction.
				float l = -(m_b.m_a - m_a.m_a - m_ref) / iSum;
				m_a.m_a -= m_a.m_invI * l;
				m_b.m_a += m_b.m_invI * l;
			}
			Vector2 ra = RA, rb = RB;
			Apply(Impulse(m_b.m_c + rb - m_a.m_c - ra, ra, rb), ra, rb, true);
		}
	}

	/// <summary>Keeps the two anchors no further apart than the maximum length.</summary>
	public class b2RopeJoint : b2Joint
	{
		float m_max, m_impulse;

		internal b2RopeJoint(b2RopeJointDef def) : base(def, def.localAnchorA, def.localAnchorB)
		{
			m_max = def.maxLength;
		}

		public b2Vec2 GetAnchorA() => m_a.GetWorldPoint(b2Vec2.From(m_la));

		public b2Vec2 GetAnchorB() => m_b.GetWorldPoint(b2Vec2.From(m_lb));

		public float GetMaxLength() => m_max;

		/// <summary>Unit direction A to B, stretch beyond the maximum length, and inverse effective mass.</summary>
		bool Geometry(Vector2 ra, Vector2 rb, out Vector2 u, out float c, out float k)
		{
			Vector2 d = m_b.m_c + rb - m_a.m_c - ra;
			float len = d.Length();
			u = len > 1e-6f ? d / len : Vector2.Zero;
			c = len - m_max;
			float ca = b2Math.Cross(ra, u), cb = b2Math.Cross(rb, u);
			k = m_a.m_invMass + m_b.m_invMass + m_a.m_invI * ca * ca + m_b.m_invI * cb * cb;
			return len > 1e-6f && k > 0;
		}

		/// <summary>
		/// The rope impulse restarts at zero every step, unlike Box2D, which carries it over from
		/// the previous step when warm starting is on.
		/// </summary>
		internal override void InitVelocity()
		{
			m_impulse = 0;
		}

		internal override void SolveVelocity(float dt)
		{
			Vector2 ra = RA, rb = RB;
			if (!Geometry(ra, rb, out Vector2 u, out float c, out float k))
				return;
			float cdot = Vector2.Dot(u, Cdot(ra, rb));
			if (c < 0)
				cdot += c / dt;
			float old = m_impulse;
			m_impulse = MathF.Min(0, m_impulse - cdot / k);
			Apply((m_impulse - old) * u, ra, rb, false);
		}

		internal override void SolvePosition()
		{
			Vector2 ra = RA, rb = RB;
			if (!Geometry(ra, rb, out Vector2 u, out float c, out float k) || c <= 0)
				return;
			Apply(-MathF.Min(c, 0.2f) / k * u, ra, rb, true);
		}
	}
}
