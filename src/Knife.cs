/*
 * A thrown knife: a gravity-free Box2D sensor that slides horizontally at constant speed, with a
 * fixture tag that marks it as flying forward or back. AdjustPositions copies the body position
 * into pixel coordinates and retires the knife when it is far behind or far ahead of the hero.
 * Render draws one rotated quad at the camera-shifted position.
 */
using System;
using UnityEngine;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision;
using Box2D.Collision.Shapes;

namespace NinjaMission
{
	public class Knife : GameObjectVelrinor
	{
		private bool straightNotBack;
		
		/// <summary>
		/// type 0 makes a forward knife and any other value a backward one. SetPhysicalBody reads
		/// straightNotBack and m_type, so both must be set before it is called.
		/// </summary>
		public Knife(ref b2World world, b2Vec2 position, bool strDirection, float angle, Int32 type)
		{		
			m_body = null;
			m_centre = new b2Vec2(position.x, position.y);
			m_dimensions.x = 100.0f;
			m_dimensions.y = 30.0f;
			m_angle = angle;
			straightNotBack = strDirection;
			
			if (type == 0)
				m_type = (Int32)(ENEMY_TYPES.KNIFE_TO_FRONT);
			else m_type = (Int32)(ENEMY_TYPES.KNIFE_TO_BACK);
			
			SetPhysicalBody(ref world);
			destroyed = false;
		}
		
		/// <summary>
		/// With a sensor fixture, overlaps are reported but the knife pushes nothing; gravityScale
		/// 0 keeps it level.
		/// </summary>
		public void SetPhysicalBody(ref b2World world)
		{
			b2BodyDef bodyDef = new b2BodyDef();
			bodyDef.type = b2BodyType.b2_dynamicBody;
			bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
			bodyDef.fixedRotation = true;
			bodyDef.userData = this;
			bodyDef.bullet = false;
			bodyDef.gravityScale = 0.0f;
			m_body = world.CreateBody(bodyDef);
			
			b2PolygonShape boxShape = new b2PolygonShape();
			boxShape.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 2.0f), m_dimensions.y / (Common.PTM_RATIO * 2.0f));
			b2FixtureDef boxFixtureDef = new b2FixtureDef();
			boxFixtureDef.shape = boxShape;
			boxFixtureDef.density = 0.6f;
			boxFixtureDef.friction = 0.0f;
			boxFixtureDef.restitution = 0.0f;
			if (m_type == (Int32)(ENEMY_TYPES.KNIFE_TO_FRONT)) boxFixtureDef.userData = (Int32)(OBJECT_FEATURES.knifeToFront_FEATURE);
			else boxFixtureDef.userData = (Int32)(OBJECT_FEATURES.knifeToBack_FEATURE);
			boxFixtureDef.isSensor = true;

			(m_body).CreateFixture(boxFixtureDef);
			
			m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
			// 2 Box2D units per second, i.e. 2 × PTM_RATIO pixels per second, positive when
			// straightNotBack is true.
			m_body.m_linearVelocity.x = 2* (straightNotBack?1:-1);		// can also move in the opposite direction
			m_body.m_linearVelocity.y = 0.0f;
		}

		~Knife()
		{}

		/// <summary>
		/// One quad on the sheet the running knife thrower is drawn from, at the knife's centre and
		/// angle, scrolled with the hero. No cell of that sheet is known for the knife, so the quad
		/// takes the full 0..1 texture rect as a placeholder.
		/// </summary>
		public override void Render()
		{
			RenderingEngine.rdrEngine.setMaterialPass(11);
			GameController.setVerticess(-m_dimensions.x / 2, -m_dimensions.y / 2, -0.5f, m_dimensions.x / 2, -m_dimensions.y / 2, -0.5f, -m_dimensions.x / 2, m_dimensions.y / 2, -0.5f, m_dimensions.x / 2, m_dimensions.y / 2, -0.5f);
			GameController.setTexCoords(0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 1.0f, 1.0f, 1.0f);
			// Unity Euler angles are in degrees, so m_angle is used as stored.
			GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
			Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX), m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(1, 1, 1));
			GL.MultMatrix(matrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();
		}
		
		public override void AdjustPositions()
		{
			m_centre.x = m_body.Position.x*Common.PTM_RATIO;
			m_centre.y = m_body.Position.y*Common.PTM_RATIO;
			
			// The knife is retired once it is more than 200 pixels behind or more than 960 pixels
			// ahead of the hero.
			if ((GameController.gameInstance.hero.m_centre.x-m_centre.x)>200.0f ) destroyed = true;
			if ((GameController.gameInstance.hero.m_centre.x-m_centre.x)<-960.0f) destroyed = true;
		}

		/// <summary>
		/// This is not an override, since its parameter differs from the feature-number
		/// startContact, so it runs only when called with an object. It flags both that object and
		/// the knife for removal.
		/// </summary>
		public void startContact(ref GameObjectVelrinor gameObject)
		{	
			gameObject.destroyed = true;
			destroyed = true;
		}

		public override void endContact()
		{		}
		
		/// <summary>
		/// Repeated calls are harmless, but m_body is null afterwards, so AdjustPositions must not
		/// run after this.
		/// </summary>
		public override void destroyBody()
		{
			if (m_body != null) m_body.World.DestroyBody(m_body);
			m_body = null;
		}
	}
}
