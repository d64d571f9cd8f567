/*
 * Draws one textured, rotated background quad that scrolls behind the hero at a rate set by its
 * layer, and can also give it a static Box2D box. The constructor caches the hero, the texture
 * rectangle for the object's type, and a TRS matrix holding the fixed y position, rotation and
 * size. Each frame, RenderFinal computes a scroll offset from the hero and skips the draw when the
 * rotated bounds fall outside the band it tests. Otherwise it patches the matrix's x translation
 * and emits a four-vertex triangle strip through GL immediate mode. destroyBody removes the
 * physics body if SetPhysicalBody created one.
 */
using System;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision.Shapes;
using UnityEngine;
namespace NinjaMission {
	public class BackgroundObject : GameObjectVelrinor 
	{
		int m_layer;
		int texture_num;
		
		float heroPrevPos;
		
		/// <summary>
		/// Four u,v pairs, in the order they are sent to the strip's four vertices.
		/// </summary>
		float[] texCoordinate = new float[8];

		Hero herolocal;
		
		Quaternion rotationQuaternion = Quaternion.identity;
		Vector3 scaleVector = Vector3.one;
		Vector3 translateVector = Vector3.zero;
		float c, s; //temp values of cos angle, sin angle
		Matrix4x4 m; //gl transform matrix

		public BackgroundObject(ref b2World world, b2Vec2 position, b2Vec2 size, float angle, int layer, int type, int texturenum)
		{
			herolocal = GameController.gameInstance.hero;
			m_body = null;
			m_centre = position;
			m_dimensions = size;
			m_angle = angle;
			m_layer = layer;
			m_type = type;
			texture_num = texturenum;
			// For thorns 
			if (m_type >= 304 && m_type <= 306) {
				texture_num = 24;
			}
			
			destroyed = false;
			
			heroPrevPos = herolocal.m_centre.x;
			
			// Rotation is about z only and in degrees, as eulerAngles expects; c and s below
			// convert the same angle to radians.
			rotationQuaternion.eulerAngles = new Vector3(0,0,m_angle);
			
			for (int i = 0; i < 8; i++) {
					// Each type owns eight consecutive entries: if layer3TexCoords[m_type] is 2,
					// entries 16 to 23 are copied.
					texCoordinate[i] = GameController.gameInstance.layer3TextureIndices[GameController.gameInstance.layer3TexCoords[m_type] * 8 + i];
			}

			c = (float)Math.Cos((Common.DEGTORAD*m_angle));
			s = (float)Math.Sin((Common.DEGTORAD*m_angle));
			
			scaleVector.x = m_dimensions.x;
			scaleVector.y = m_dimensions.y;
			scaleVector.z = 1;
			// Only y is fixed here; x stays 0 in the matrix and is overwritten every frame in
			// RenderFinal.
			translateVector.y = m_centre.y;
			
			m = Matrix4x4.TRS(translateVector, rotationQuaternion, scaleVector);
		}
		public void SetPhysicalBody(ref b2World world)
		{
			// Define the dynamic body. We set its position and call the body factory.
			b2BodyDef bodyDef = new b2BodyDef();
			bodyDef.type = b2BodyType.b2_staticBody;
			bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
			bodyDef.fixedRotation = true;
			// The body's user data points back at this object, so code holding the body can reach
			// it.
			bodyDef.userData = this;
			m_body = world.CreateBody(bodyDef);

			b2PolygonShape dynamicBox = new b2PolygonShape();
			// SetAsBox takes half-extents, so a width w becomes w / (2 * PTM_RATIO) in physics
			// units.
			dynamicBox.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 2), m_dimensions.y / (Common.PTM_RATIO * 2));

			// Define the dynamic body fixture.
			b2FixtureDef fixtureDef = new b2FixtureDef();
			fixtureDef.shape = dynamicBox;
			fixtureDef.density = 0.0f;
			fixtureDef.friction = 0.1f;
			fixtureDef.restitution = 0.0f;
			fixtureDef.userData = 3;
			fixtureDef.isSensor = false;
			m_body.CreateFixture(fixtureDef);
			// Box2D rotations are in radians, so the stored degree angle is converted; the
			// position is kept.
			m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
		}
		
		~BackgroundObject()
		{
		}
		
		public void RenderTextureSet()
		{
		}
		
		public override void Render()
		{
		}
		
		public override void Render(int number)
		{		
			RenderFinal(number);
		}
		
		public void RenderOuterBox()
		{
			if (c < 0.0f)
				c *= -1;
			if (s < 0.0f)
				s *= -1;

			float outerBoxWidth = m_dimensions.x * c + m_dimensions.y * s;
			float outerBoxHeight = m_dimensions.y * c + m_dimensions.x * s;

		}
		
		public void RenderFinal(int number)
		{
			GameController.totalObjsCount++;
			
			// Parallax scales scrolling relative to the hero: layer 3 uses 0.05, layer 2 uses 0.05
			// on mobile and 0.2 otherwise, and any other layer uses 1.
			float parallax = 1.0f;
			if (m_layer == 3) {
				parallax = 0.05f;
			}
			else if (m_layer == 2) {
				if (RenderingEngine.mobileTrue) {
					parallax = 0.05f;
				}
				else {
					parallax = 0.2f;
				}
			}
			
			// The rotated bounding box is w|c| + h|s| wide; for w 100 and h 40 at 30 degrees that
			// is 86.6 + 20 = 106.6. The object is not drawn when its left edge is more than 480
			// past the scroll offset, or its right edge is before it.
			if (m_centre.x > (herolocal.m_centre.x) * parallax) {
				if (c < 0.0f)
					c *= -1;
				if (s < 0.0f)
					s *= -1;
				
				float outerBoxLeftEdge = m_centre.x - (m_dimensions.x * c + m_dimensions.y * s) / 2;
				// With hero x 1000, hero width 60, initialX 100 and parallax 0.05: (1000 - 10 -
				// 100) * 0.05 = 44.5.
				float scrollOffset = (herolocal.m_centre.x - herolocal.m_dimensions.x / 6 - herolocal.initialX) * parallax;
				float diff = outerBoxLeftEdge - scrollOffset;
				if (diff > 480f) {
					return;
				}
			} else if (m_centre.x < (herolocal.m_centre.x) * parallax) {
				if (c < 0.0f)
					c *= -1;
				if (s < 0.0f)
					s *= -1;

				float outerBoxRightEdge = m_centre.x + (m_dimensions.x * c + m_dimensions.y * s) / 2;
				float scrollOffset = (herolocal.m_centre.x - herolocal.m_dimensions.x / 6 - herolocal.initialX) * parallax;
				float diff = outerBoxRightEdge - scrollOffset;
				if (diff < 0.0f) {
					return;
				}
			}
			
			// These counters advance only for objects that pass the culling tests; the incoming
			// number is replaced by the next mesh index.
			number = GameController.meshCount++;
			GameController.totalObjsRendered++;
			
			
			RenderingEngine.rdrEngine.setMaterialPass(texture_num);
			GameController.setTexCoords(texCoordinate[0], texCoordinate[1], texCoordinate[2], texCoordinate[3], texCoordinate[4], texCoordinate[5], texCoordinate[6], texCoordinate[7]);
			translateVector.x = m_centre.x - (herolocal.m_centre.x - herolocal.m_dimensions.x / 6 - herolocal.initialX) * parallax;
			
			// The quad spans -0.5 to 0.5, so the matrix's width and height scale gives the object
			// its size.
			GameController.setVerticess(-0.5f,-0.5f,-0.5f,0.5f,-0.5f,-0.5f,-0.5f,0.5f,-0.5f,0.5f,0.5f,-0.5f);
			
			
			// Row 0, column 3 holds only the x translation, and rotation and scale never touch it,
			// so writing it equals rebuilding the TRS matrix with the new x.
			m[0,3] = translateVector.x;
			GL.MultMatrix(m);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
			GL.Vertex3(GameController.vertices[0].x,GameController.vertices[0].y,0);
			
			GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
			GL.Vertex3(GameController.vertices[1].x,GameController.vertices[1].y,0);
			
			GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
			GL.Vertex3(GameController.vertices[2].x,GameController.vertices[2].y,0);
			
			GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
			GL.Vertex3(GameController.vertices[3].x,GameController.vertices[3].y,0);
			GL.End();
		}
		
		public override void AdjustPositions()
		{
		}
		
		public void startContact(int collideWithFeature)
		{
		}
		
		public override void endContact()
		{
		}
		
		public override void destroyBody()
		{
			// Nulling m_body makes a second call, or a call when no body was made, do nothing.
			if (m_body != null) 
			    m_body.World.DestroyBody(m_body);
			m_body = null;
		}
	}
}
