// Stand-in for the Box2D port: bodies, fixtures and their definitions.
using System;
using System.Collections.Generic;
using System.Numerics;
using Box2D.Common;
using Box2D.Collision;
using Box2D.Collision.Shapes;
using Box2D.Dynamics.Joints;

namespace Box2D.Dynamics
{
	public enum b2BodyType
	{
		b2_staticBody = 0,
		b2_dynamicBody = 2
	}

	public class b2BodyDef
	{
		public b2BodyType type;
		public b2Vec2 position;
		public bool fixedRotation;
		public object userData;
		public float gravityScale = 1;
		public bool allowSleep = true;
		public bool bullet;
	}

	public class b2FixtureDef
	{
		public b2Shape shape;
		public float density;
		public float friction = 0.2f;
		public float restitution;
		public object userData;
		public bool isSensor;
	}

	public class b2Fixture
	{
		internal b2Body m_body;
		internal b2Shape m_shape;
		internal float m_density, m_friction, m_restitution;
		internal bool m_sensor;
		internal int m_id;
		/// <summary>World vertices, normals and bounding box, refreshed by Sync.</summary>
		internal Vector2[] m_wv = new Vector2[4], m_wn = new Vector2[4];
		internal Vector2 m_lo, m_hi;

		public object UserData { get; set; }

		public b2Body Body => m_body;

		internal void Sync(Vector2 origin, float angle)
		{
			m_lo = new Vector2(float.MaxValue);
			m_hi = new Vector2(float.MinValue);
			for (int i = 0; i < m_shape.m_count; i++)
			{
				m_wv[i] = origin + b2Math.Rot(angle, m_shape.m_v[i]);
				m_wn[i] = b2Math.Rot(angle, m_shape.m_n[i]);
				m_lo = Vector2.Min(m_lo, m_wv[i]);
				m_hi = Vector2.Max(m_hi, m_wv[i]);
			}
			m_lo -= new Vector2(b2Collide.margin);
			m_hi += new Vector2(b2Collide.margin);
		}
	}

	public class b2Body
	{
		/// <summary>Linear velocity of the centre of mass, read and written by the game directly.</summary>
		public b2Vec2 m_linearVelocity;

		internal b2World m_world;
		internal b2BodyType m_type;
		internal object m_userData;
		/// <summary>World centre of mass, angle, angular velocity, local centre of mass.</summary>
		internal Vector2 m_c, m_c0, m_lc, m_v, m_force;
		internal float m_a, m_w, m_torque;
		internal float m_invMass, m_invI, m_gravityScale, m_minExtent;
		internal bool m_fixedRotation, m_bullet;
		internal List<b2Fixture> m_fixtures = new List<b2Fixture>();
		internal List<b2Joint> m_joints = new List<b2Joint>();

		internal b2Body(b2World world, b2BodyDef def)
		{
			m_world = world;
			m_type = def.type;
			m_userData = def.userData;
			m_c = def.position.V;
			m_gravityScale = def.gravityScale;
			m_fixedRotation = def.fixedRotation;
			m_bullet = def.bullet;
			m_invMass = m_type == b2BodyType.b2_dynamicBody ? 1 : 0;
		}

		internal bool IsDynamic => m_type == b2BodyType.b2_dynamicBody;

		internal Vector2 Origin => m_c - b2Math.Rot(m_a, m_lc);

		/// <summary>The body origin, not the centre of mass.</summary>
		public b2Vec2 Position => b2Vec2.From(Origin);

		public float Angle => m_a;

		public b2Vec2 WorldCenter => b2Vec2.From(m_c);

		public b2Vec2 LocalCenter => b2Vec2.From(m_lc);

		public b2World World => m_world;

		public object UserData => m_userData;

		/// <summary>Moves the origin and sets the angle; velocities are kept.</summary>
		public void SetTransform(b2Vec2 position, float angle)
		{
			m_a = angle;
			m_c = position.V + b2Math.Rot(angle, m_lc);
		}

		/// <summary>The force acts during the next step only.</summary>
		public void ApplyForce(b2Vec2 force, b2Vec2 point)
		{
			if (!IsDynamic)
				return;
			m_force += force.V;
			m_torque += b2Math.Cross(point.V - m_c, force.V);
		}

		public b2Vec2 GetWorldPoint(b2Vec2 localPoint) => b2Vec2.From(Origin + b2Math.Rot(m_a, localPoint.V));

		/// <summary>Copies the definition and its shape, then recomputes the mass.</summary>
		public b2Fixture CreateFixture(b2FixtureDef def)
		{
			b2Fixture f = new b2Fixture();
			f.m_body = this;
			f.m_shape = def.shape.Clone();
			f.m_density = def.density;
			f.m_friction = def.friction;
			f.m_restitution = def.restitution;
			f.m_sensor = def.isSensor;
			f.UserData = def.userData;
			f.m_id = m_world.m_nextId++;
			m_fixtures.Add(f);
			ResetMass();
			return f;
		}

		/// <summary>Mass is density times area over all fixtures; a dynamic body with none weighs 1.</summary>
		void ResetMass()
		{
			Vector2 origin = Origin;
			float mass = 0, inertia = 0;
			Vector2 centre = Vector2.Zero;
			m_minExtent = float.MaxValue;
			foreach (b2Fixture f in m_fixtures)
			{
				mass += f.m_density * f.m_shape.m_area;
				centre += f.m_density * f.m_shape.m_area * f.m_shape.m_centroid;
				inertia += f.m_density * f.m_shape.m_inertia;
				if (f.m_shape.m_count > 2)
					m_minExtent = MathF.Min(m_minExtent, f.m_shape.m_minExtent);
			}
			m_lc = Vector2.Zero;
			m_invMass = m_invI = 0;
			if (IsDynamic)
			{
				if (mass > 0)
				{
					m_lc = centre / mass;
					inertia -= mass * m_lc.LengthSquared();
				}
				else
					mass = 1;
				m_invMass = 1 / mass;
				m_invI = m_fixedRotation || inertia <= 0 ? 0 : 1 / inertia;
			}
			m_c = origin + b2Math.Rot(m_a, m_lc);
		}
	}
}
