using System;
using Box2D.Common;
using Box2D.Dynamics;
using UnityEngine;

namespace NinjaMission {
	/// <summary>
	/// A bird flapping across the sky from right to left, in screen space and without a body.
	/// Birds are pooled: init re-arms one, and it flags itself destroyed once past the left edge.
	/// </summary>
	public class Bird : GameObjectVelrinor
	{
		float speed;
		int counter;

		public Bird(ref b2World world)
		{
			m_body = null;
			init(ref world);
		}

		/// <summary>
		/// Starts just off the right edge at y 200..299, flying left at 0.6 to 1.5 px a step.
		/// </summary>
		public void init(ref b2World world)
		{
			m_centre = new b2Vec2(490 + Common.rand.Next(120), 200 + Common.rand.Next(100));
			m_dimensions = new b2Vec2(16, 10);
			speed = (0.6f + Common.rand.Next(10) / 10f) / (RenderingEngine.frameRate60 ? 2 : 1);
			counter = Common.rand.Next(20);
			destroyed = false;
		}

		public override void Render()
		{
		}

		/// <summary>
		/// The sheet holds four wing frames side by side.
		/// </summary>
		public override void Render(int number)
		{
			int frame = (counter / (RenderingEngine.frameRate60 ? 8 : 4)) % 4;
			RenderingEngine.rdrEngine.setMaterialPass(37);
			GameController.setTexCoords(frame / 4f, 0, (frame + 1) / 4f, 0, frame / 4f, 1, (frame + 1) / 4f, 1);
			drawSkyQuad(m_centre.x, m_centre.y, m_dimensions.x, m_dimensions.y, Color.white);
		}

		public override void AdjustPositions()
		{
			m_centre.x -= speed;
			counter++;
			if (m_centre.x < -20) {
				destroyed = true;
			}
		}

		public override void endContact()
		{
		}

		public override void destroyBody()
		{
			m_body = null;
		}

		/// <summary>
		/// Draws a quad of size w × h centred at (x, y) in screen space with the texture
		/// coordinates already set.
		/// </summary>
		internal static void drawSkyQuad(float x, float y, float w, float h, Color color)
		{
			GameController.setVerticess(-0.5f, -0.5f, -0.5f, 0.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f, 0.5f, 0.5f, -0.5f);
			GL.MultMatrix(Matrix4x4.TRS(new Vector3(x, y, 0), Quaternion.identity, new Vector3(w, h, 1)));
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(color);
			GameController.globalGLDraw();
			GL.End();
		}
	}

	/// <summary>
	/// A twinkling star (type 0) or the moon (type 1), fixed in the sky.
	/// </summary>
	public class Star : GameObjectVelrinor
	{
		int type;
		int counter;
		int period;

		public Star(ref b2World world, b2Vec2 position, int type)
		{
			m_body = null;
			m_centre = new b2Vec2(position.x, position.y);
			this.type = type;
			m_dimensions = type == 1 ? new b2Vec2(28, 28) : new b2Vec2(4, 4);
			counter = Common.rand.Next(100);
			period = 60 + Common.rand.Next(60);
			destroyed = false;
		}

		public override void Render()
		{
		}

		/// <summary>
		/// The sheet has the star on its left half and the moon on its right. Stars fade in and
		/// out over 60 to 119 frames; the moon stays lit.
		/// </summary>
		public override void Render(int number)
		{
			float alpha = 1;
			if (type == 0) {
				alpha = 0.5f + 0.5f * (float)Math.Sin(2 * Math.PI * counter / period);
				if (!GameController.gamePaused) {
					counter++;
				}
			}
			RenderingEngine.rdrEngine.setMaterialPass(38);
			GameController.setTexCoords(type * 0.5f, 0, type * 0.5f + 0.5f, 0, type * 0.5f, 1, type * 0.5f + 0.5f, 1);
			Bird.drawSkyQuad(m_centre.x, m_centre.y, m_dimensions.x, m_dimensions.y, new Color(1, 1, 1, alpha));
		}

		public override void AdjustPositions()
		{
		}

		public override void endContact()
		{
		}

		public override void destroyBody()
		{
			m_body = null;
		}
	}

	/// <summary>
	/// A firework: twelve sparks fly out from the burst point, fall and fade. Nothing else moves
	/// it, so Render advances it and flags it destroyed when it has burnt out. It drifts with the
	/// scroll divided by PTM_RATIO, the offset its spawn point is given in.
	/// </summary>
	public class Cracker : GameObjectVelrinor
	{
		const int sparks = 12;
		int counter;
		int life;
		Color color;

		public Cracker(ref b2World world, b2Vec2 position)
		{
			m_body = null;
			m_dimensions = new b2Vec2(3, 3);
			init(ref world, position);
		}

		public void init(ref b2World world, b2Vec2 position)
		{
			m_centre = new b2Vec2(position.x, position.y);
			counter = 0;
			life = (RenderingEngine.frameRate60 ? 2 : 1) * 45;
			color = new Color(0.6f + Common.rand.Next(5) / 10f, 0.4f + Common.rand.Next(7) / 10f, 0.3f + Common.rand.Next(8) / 10f, 1);
			destroyed = false;
		}

		public override void Render()
		{
		}

		public override void Render(int number)
		{
			if (destroyed) {
				return;
			}
			Hero hero = GameController.gameInstance.hero;
			float x = m_centre.x - (hero.m_centre.x - hero.m_dimensions.x / 6 - hero.initialX) / Common.PTM_RATIO;
			// Sparks spread to 40 px and sink by up to 15 px as they fade.
			float t = counter / (float)life;
			float radius = 40 * (float)Math.Sqrt(t);
			color.a = 1 - t;
			RenderingEngine.rdrEngine.setMaterialPass(38);
			GameController.setTexCoords(0, 0, 0.5f, 0, 0, 1, 0.5f, 1);
			for (int i = 0; i < sparks; i++) {
				double a = 2 * Math.PI * i / sparks;
				Bird.drawSkyQuad(x + radius * (float)Math.Cos(a), m_centre.y + radius * (float)Math.Sin(a) - 15 * t * t, m_dimensions.x, m_dimensions.y, color);
			}
			if (!GameController.gamePaused) {
				counter++;
			}
			if (counter >= life) {
				destroyed = true;
			}
		}

		public override void AdjustPositions()
		{
		}

		public override void endContact()
		{
		}

		public override void destroyBody()
		{
			m_body = null;
		}
	}
}
