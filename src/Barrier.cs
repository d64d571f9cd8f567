using System;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision.Shapes;
using UnityEngine;

namespace NinjaMission {
	/// <summary>
	/// A hanging obstacle: a static box (fixture tag 6) carried on a bell rope, which moves it to
	/// the rope end every step. The hero slides under it; running or jumping into it costs a life.
	/// </summary>
	public class Barrier : GameObjectVelrinor
	{
		public int texture_type;
		int texture_num;
		public gameRopeBell gmRope;

		/// <summary>
		/// anchor is where the rope hangs from. The barrier's top edge sits at the rope end, which
		/// settles 1.1 × ropeLength below the anchor.
		/// </summary>
		public Barrier(ref b2World world, b2Vec2 anchor, b2Vec2 size, int textype, int texturenum, int ropeLength)
		{
			texture_type = textype;
			texture_num = texturenum;
			m_dimensions = size;
			m_centre = new b2Vec2(anchor.x + 15, anchor.y - ropeLength - size.y / 2);
			m_angle = 0;
			// Type 2 marks a breakable barrier for bullets, the laser and the bomb.
			m_type = 2;
			destroyed = false;
			m_body = createBox(ref world, this, m_centre, m_dimensions);
			gmRope = new gameRopeBell(world, anchor, true, 0, ropeLength, this);
		}

		/// <summary>
		/// A static solid box with fixture tag 6, the tag only barriers may use.
		/// </summary>
		internal static b2Body createBox(ref b2World world, GameObjectVelrinor owner, b2Vec2 centre, b2Vec2 size)
		{
			b2BodyDef bodyDef = new b2BodyDef();
			bodyDef.type = b2BodyType.b2_staticBody;
			bodyDef.position.Set(centre.x / Common.PTM_RATIO, centre.y / Common.PTM_RATIO);
			bodyDef.fixedRotation = true;
			bodyDef.userData = owner;
			b2Body body = world.CreateBody(bodyDef);

			b2PolygonShape shape = new b2PolygonShape();
			shape.SetAsBox(size.x / (Common.PTM_RATIO * 2), size.y / (Common.PTM_RATIO * 2));
			b2FixtureDef fixtureDef = new b2FixtureDef();
			fixtureDef.shape = shape;
			fixtureDef.density = 0;
			fixtureDef.friction = 0;
			fixtureDef.restitution = 0;
			fixtureDef.userData = 6;
			fixtureDef.isSensor = false;
			body.CreateFixture(fixtureDef);
			return body;
		}

		/// <summary>
		/// Draws a barrier quad from its rect on the 512 × 512 layer-1 sheet, scrolled with the
		/// world like a Path. Quads wholly off screen are skipped.
		/// </summary>
		internal static void drawQuad(GameObjectVelrinor obj, int[] rect, int textureNum)
		{
			Hero hero = GameController.gameInstance.hero;
			float x = obj.m_centre.x - (hero.m_centre.x - hero.m_dimensions.x / 6 - hero.initialX);
			float halfWidth = (obj.m_dimensions.x + obj.m_dimensions.y) / 2;
			if (x - halfWidth > 480 || x + halfWidth < 0) {
				return;
			}
			RenderingEngine.rdrEngine.setMaterialPass(textureNum);
			GameController.setTexCoords(rect[0] / 512f, (512f - (rect[1] + rect[3])) / 512f
				, (rect[0] + rect[2]) / 512f, (512f - (rect[1] + rect[3])) / 512f
				, rect[0] / 512f, (512f - rect[1]) / 512f
				, (rect[0] + rect[2]) / 512f, (512f - rect[1]) / 512f);
			GameController.setVerticess(-obj.m_dimensions.x / 2, -obj.m_dimensions.y / 2, -0.5f
				, obj.m_dimensions.x / 2, -obj.m_dimensions.y / 2, -0.5f
				, -obj.m_dimensions.x / 2, obj.m_dimensions.y / 2, -0.5f
				, obj.m_dimensions.x / 2, obj.m_dimensions.y / 2, -0.5f);
			GameController.rotation.eulerAngles = new Vector3(0, 0, obj.m_angle);
			GL.MultMatrix(Matrix4x4.TRS(new Vector3(x, obj.m_centre.y + GameController.gameInstance.yDisturbance, 0)
				, GameController.rotation, Vector3.one));
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();
		}

		/// <summary>
		/// Sheet rect of a hanging barrier texture (116..118).
		/// </summary>
		internal static int[] upRect(int textureType)
		{
			switch (textureType) {
			case 117:
				return GameController.layer1BarrierUp2Rect;
			case 118:
				return GameController.layer1BarrierUp3Rect;
			default:
				return GameController.layer1BarrierUp1Rect;
			}
		}

		public override void Render()
		{
			if (gmRope != null) {
				gmRope.Render();
			}
			drawQuad(this, upRect(texture_type), texture_num);
		}

		/// <summary>
		/// The bell rope swings and places the body; the centre and angle are read back from it.
		/// </summary>
		public override void AdjustPositions()
		{
			if (gmRope != null) {
				gmRope.AdjustPositions();
			}
			if (m_body != null) {
				m_centre.x = m_body.Position.x * Common.PTM_RATIO;
				m_centre.y = m_body.Position.y * Common.PTM_RATIO;
				m_angle = m_body.Angle * Common.RADTODEG;
			}
		}

		public override void endContact()
		{
		}

		/// <summary>
		/// Frees the rope and the box. Safe to call twice.
		/// </summary>
		public override void destroyBody()
		{
			if (gmRope != null) {
				gmRope.destroyBody();
				gmRope = null;
			}
			if (m_body != null) {
				m_body.World.DestroyBody(m_body);
			}
			m_body = null;
		}
	}

	/// <summary>
	/// A static obstacle standing on the ground (fixture tag 6) that the hero has to jump.
	/// </summary>
	public class BarrierLower : GameObjectVelrinor
	{
		public int texture_type;
		int texture_num;

		/// <summary>
		/// position is the middle of the barrier's bottom edge.
		/// </summary>
		public BarrierLower(ref b2World world, b2Vec2 position, b2Vec2 size, int textype, int texturenum)
		{
			texture_type = textype;
			texture_num = texturenum;
			m_dimensions = size;
			m_centre = new b2Vec2(position.x, position.y + size.y / 2);
			m_angle = 0;
			m_type = 2;
			destroyed = false;
			m_body = Barrier.createBox(ref world, this, m_centre, m_dimensions);
		}

		public override void Render()
		{
			int[] rect;
			switch (texture_type) {
			case 112:
				rect = GameController.layer1BarrierDown2Rect;
				break;
			case 113:
				rect = GameController.layer1BarrierDown3Rect;
				break;
			case 114:
				rect = GameController.layer1BarrierDown4Rect;
				break;
			case 115:
				rect = GameController.layer1BarrierDown5Rect;
				break;
			default:
				rect = GameController.layer1BarrierDown1Rect;
				break;
			}
			Barrier.drawQuad(this, rect, texture_num);
		}

		public override void AdjustPositions()
		{
		}

		public override void endContact()
		{
		}

		public override void destroyBody()
		{
			if (m_body != null) {
				m_body.World.DestroyBody(m_body);
			}
			m_body = null;
		}
	}
}
