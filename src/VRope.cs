/*
 * Simulates and draws a rope as a chain of VPoints joined by VSticks, and defines a physics-driven
 * bullet that flies horizontally and kills enemies on contact. VRope takes its ends from a
 * b2RopeJoint's anchors scaled by Common.PTM_RATIO. Each update pins the first and last points to
 * those ends, moves the inner points under gravity, then has each stick pull its pair back toward
 * its rest length. The static pointA and pointB are shared scratch vectors: update fills them
 * right before updateWithPoints reads them, and updateWithPoints and Render overwrite them
 * afterwards. bullet creates a zero-gravity Box2D body, follows it in AdjustPositions and flags
 * itself destroyed when out of range or after a hit; destroyBody then removes the body. Both
 * renderers draw quads with immediate-mode GL, shifting x by a camera offset derived from the
 * hero's position.
 */
using System;
using System.Collections.Generic;
using Box2D.Collision.Shapes;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Dynamics.Joints;
using UnityEngine;

namespace NinjaMission
{
	public class VRope {
		/// <summary>
		/// Shared by every VRope instance rather than held per rope; their contents only mean the
		/// anchors just after update writes them, since updateWithPoints and Render overwrite them
		/// with stick endpoints.
		/// </summary>
		public static b2Vec2 pointA = new b2Vec2(0f, 0f);//cache
		public static b2Vec2 pointB = new b2Vec2(0f, 0f);//cache

		/// <summary>
		/// Its anchors are in Box2D units and are multiplied by Common.PTM_RATIO everywhere they
		/// are read.
		/// </summary>
		public b2RopeJoint joint;
		public List<VPoint> vPoints = new List<VPoint>();
		public List<VStick> vSticks = new List<VStick>();
		public int numPoints;
		/// <summary>
		/// Cast to gameRopeBell or gameRope in updateWithPoints depending on ropeTypeBell, so it
		/// must hold the matching type before the first update.
		/// </summary>
		public GameObjectVelrinor gmRope;

		/// <summary>
		/// Shrinks point spacing by the factor (1 - antiSagHack); createRope sets it to 0, so
		/// points span the full distance.
		/// </summary>
		public float antiSagHack;

		/// <summary>
		/// Midpoint (x, y) of the stick the hero holds, or (-1, -1) when no stick matches
		/// segmentInContactWith.
		/// </summary>
		public float[] segmentInContactWithPos = new float[2];
		public int segmentInContactWith;

		public bool ropeTypeBell;

		/// <summary>
		/// ropeTypeBell is assigned before createRope because createRope picks the point count from
		/// it.
		/// </summary>
		public VRope(ref b2RopeJoint aJoint, bool isBell) {
			joint = aJoint;
			b2Vec2 pointA1 = new b2Vec2(joint.GetAnchorA().x * Common.PTM_RATIO, joint.GetAnchorA().y * Common.PTM_RATIO);
			b2Vec2 pointB1 = new b2Vec2(joint.GetAnchorB().x * Common.PTM_RATIO, joint.GetAnchorB().y * Common.PTM_RATIO);

			ropeTypeBell = isBell;

			createRope(ref pointA1, ref pointB1, joint.GetMaxLength() * Common.PTM_RATIO);
		}
		/// <summary>
		/// Adopts the given lists without building new ones, so the sticks keep indexing into that
		/// same point list; numPoints follows its current count.
		/// </summary>
		public VRope(ref b2RopeJoint aJoint, ref List<VPoint> points, ref List<VStick> sticks) {
			joint = aJoint;
			vPoints = points;
			vSticks = sticks;
			numPoints = vPoints.Count;
		}
		/// <summary>
		/// Length is the straight-line distance between the points and ropeTypeBell stays false,
		/// giving 8 points. joint stays unset here, and reset and update both read it.
		/// </summary>
		public VRope(ref b2Vec2 pointA1, ref b2Vec2 pointB1) {
			createRope(ref pointA1, ref pointB1, (float)Math.Sqrt(Math.Pow((pointA1.x - pointB1.x), 2) + Math.Pow((pointA1.y - pointB1.y), 2)));
		}

		public void reset() {
			b2Vec2 pointA1 = new b2Vec2(joint.GetAnchorA().x * Common.PTM_RATIO, joint.GetAnchorA().y * Common.PTM_RATIO);
			b2Vec2 pointB1 = new b2Vec2(joint.GetAnchorB().x * Common.PTM_RATIO, joint.GetAnchorB().y * Common.PTM_RATIO);
			resetWithPoints(ref pointA1, ref pointB1);
		}
		public VRope cutRopeInStick(ref VStick stick, ref b2Body newBodyA, ref b2Body newBodyB) {
			return null;
		}
		/// <summary>
		/// The static endpoints are refreshed first because updateWithPoints pins the rope ends to
		/// whatever pointA and pointB hold when it starts.
		/// </summary>
		public void update(float dt) {
			pointA.x = joint.GetAnchorA().x * Common.PTM_RATIO;
			pointA.y = joint.GetAnchorA().y * Common.PTM_RATIO;

			pointB.x = joint.GetAnchorB().x * Common.PTM_RATIO;
			pointB.y = joint.GetAnchorB().y * Common.PTM_RATIO;

			updateWithPoints(dt);
		}
		/// <summary>
		/// Parameters shadow the static fields. Points and sticks are appended to the existing
		/// lists, not replacing them.
		/// </summary>
		public void createRope(ref b2Vec2 pointA, ref b2Vec2 pointB, float distance) {
			segmentInContactWith = -1;
			segmentInContactWithPos[0] = 0;
			segmentInContactWithPos[1] = 0;
			int ropefragmentDistance = 40;
			// This count is overwritten below: plain ropes get 8 points and bell ropes 2, whatever
			// the distance.
			numPoints = (int)(distance / ropefragmentDistance);

			antiSagHack = 0f;
			if (!ropeTypeBell) {
				numPoints = 8;
			} else {
				numPoints = 2;
			}

			// Calculate the direction vector
			b2Vec2 direction = new b2Vec2(pointB.x - pointA.x, pointB.y - pointA.y);
			// Normalise the distance between each ropePoint
			float normalisedDistance = distance / (numPoints - 1);

			// Add each ropePoint
			for (int i = 0; i < numPoints; i++) {
				// Normalise the direction vector
				float hypotenuse = (float)Math.Sqrt(Math.Pow(direction.x, 2) + Math.Pow(direction.y, 2));
				// Points are spaced evenly from pointA toward pointB: with distance 280 and 8
				// points the spacing is 280 / 7 = 40, so point i sits 40 * i along the unit
				// direction and the last lands on pointB. Coincident ends make hypotenuse 0, and
				// the float division then gives NaN coordinates.
				b2Vec2 normalisedDirection = new b2Vec2(direction.x / hypotenuse, direction.y / hypotenuse);

				// Scale the normalised direction by the normalised distance times which ropePoint we are adding (50, 100, 150...)
				normalisedDirection = new b2Vec2(normalisedDirection.x * normalisedDistance * i * (1.0f - antiSagHack), normalisedDirection.y * normalisedDistance * i * (1.0f - antiSagHack));

				// Sum the pointA and normalisedDirection
				b2Vec2 sum = new b2Vec2(pointA.x + normalisedDirection.x, pointA.y + normalisedDirection.y);
				VPoint newPoint = new VPoint();
				newPoint.setPos(sum.x, sum.y);
				vPoints.Add(newPoint);
			}

			// Create the sticks
			for (int i = 0; i < numPoints - 1; i++) {
				// Each stick links points i and i + 1 and records their current gap as its rest
				// length, so sticks are built only after every point is placed.
				VStick stick = new VStick(ref vPoints, i);
				vSticks.Add(stick);
			}
		}
		/// <summary>
		/// Lays the existing points back out on the straight line between the ends without adding
		/// or removing any; it relies on numPoints and vPoints from earlier construction and leaves
		/// stick rest lengths unchanged.
		/// </summary>
		public void resetWithPoints(ref b2Vec2 pointA, ref b2Vec2 pointB) {
			// Calculate the direction vector
			float distance = (float)Math.Sqrt(Math.Pow((pointA.x - pointB.x), 2) + Math.Pow((pointA.y - pointB.y), 2));
			b2Vec2 direction = new b2Vec2(pointB.x - pointA.x, pointB.y - pointA.y);
			// Normalise the distance between each ropePoint
			float normalisedDistance = distance / (numPoints - 1);

			// Move each ropePoint
			for (int i = 0; i < numPoints; i++) {
				// Normalise the direction vector
				float hypotenuse = (float)Math.Sqrt(Math.Pow(direction.x, 2) + Math.Pow(direction.y, 2));
				b2Vec2 normalisedDirection = new b2Vec2(direction.x / hypotenuse, direction.y / hypotenuse);

				// Scale the normalised direction by the normalised distance times which ropePoint we are adding (50, 100, 150...)
				normalisedDirection = new b2Vec2(normalisedDirection.x * normalisedDistance * i * (1.0f - antiSagHack), normalisedDirection.y * normalisedDistance * i * (1.0f - antiSagHack));

				// Sum the pointA and normalisedDirection
				b2Vec2 sum = new b2Vec2(pointA.x + normalisedDirection.x, pointA.y + normalisedDirection.y);
				vPoints[i].x = sum.x;
				vPoints[i].y = sum.y;
			}
		}
		/// <summary>
		/// Needs gmRope set and the static pointA and pointB holding the anchors, as update
		/// arranges.
		/// </summary>
		public void updateWithPoints(float dt) {
			// Ends are pinned before the inner points move, so gravity and the stick pass work
			// against the current anchors.
			vPoints[0].setPos(pointA.x, pointA.y);
			vPoints[numPoints - 1].setPos(pointB.x, pointB.y);

			// Only inner points get gravity; the pinned ends are skipped.
			for (int i = 1; i < numPoints - 1; i++) {
				vPoints[i].applyGravity(dt);
				vPoints[i].update();
			}

			// Apply contractions. Each stick wants to be of a fixed length,
			// so it contracts/expands in order to reach the correct length.
			for (int i = 1; i > 0; i--) {
				for (int o = numPoints - 2; o >= 0; o--) {
					vSticks[o].contract();
				}
			}

			//Find which segement is close to hero (connected to rope)
			if ((ropeTypeBell && ((gameRopeBell)gmRope).holdingHero) || (!ropeTypeBell && ((gameRope)gmRope).holdingHero)) {
				if (ropeTypeBell) {
					segmentInContactWith = (int)(((gameRopeBell)gmRope).hypotAtTimeOfContact / (((gameRopeBell)gmRope).ropeLenght / (numPoints / 2f)));
				} else {
					segmentInContactWith = (int)(((gameRope)gmRope).hypotAtTimeOfContact / 40f);
				}
			} else {
				segmentInContactWith = -1;
			}

			// Reset each update so no old midpoint survives; an index of -1 or past the last stick
			// leaves both at -1.
			segmentInContactWithPos[0] = -1;
			segmentInContactWithPos[1] = -1;
			//cache it in pointA and pointB
			for (int i = 0; i < numPoints - 1; i++) {
				pointA.x = vSticks[i].pointList[vSticks[i].index].x;
				pointA.y = vSticks[i].pointList[vSticks[i].index].y;

				pointB.x = vSticks[i].pointList[vSticks[i].index + 1].x;
				pointB.y = vSticks[i].pointList[vSticks[i].index + 1].y;

				if (i == segmentInContactWith) {
					segmentInContactWithPos[0] = (pointA.x + pointB.x) / 2f;
					segmentInContactWithPos[1] = (pointA.y + pointB.y) / 2f;
                }
			}
		}

		/// <summary>
		/// Draws each stick as a textured quad centred on its midpoint and turned along its
		/// direction.
		/// </summary>
		public void Render() {
			for (int i = 0; i < numPoints - 1; i++) {
				pointA.x = vSticks[i].pointList[vSticks[i].index].x;
				pointA.y = vSticks[i].pointList[vSticks[i].index].y;

				pointB.x = vSticks[i].pointList[vSticks[i].index + 1].x;
				pointB.y = vSticks[i].pointList[vSticks[i].index + 1].y;

				// Atan2 of (A - B) gives the stick direction in degrees; the +90 applied below
				// turns the quad's local y axis along the stick.
				float angle = (float)(Math.Atan2(pointA.y - pointB.y, pointA.x - pointB.x)) * Common.RADTODEG;
				float pythagoras = (float)Math.Sqrt(Math.Pow((pointA.x - pointB.x), 2) + Math.Pow((pointA.y - pointB.y), 2));

				// Vertices are set only for the first stick and a bell rope's last stick, so other
				// sticks reuse the first stick's quad: ±4 in local x and ±pythagoras of that first
				// stick in local y.
				if (i == 0) {
					GameController.setTexCoords(0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 1.0f, 1.0f, 1.0f);
					GameController.setVerticess(-4, -pythagoras, -0.5f, 4, -pythagoras, -0.5f, -4, pythagoras, -0.5f, 4, pythagoras, -0.5f);

					RenderingEngine.rdrEngine.setMaterialPass(8);
				}
				// The bell's last stick gets an uneven quad, from -0.55 to +0.7 of its own length.
				if (ropeTypeBell && i == numPoints - 2) {
					GameController.setTexCoords(0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 1.0f, 1.0f, 1.0f);
					GameController.setVerticess(-4, -pythagoras * 0.55f, -0.5f, 4, -pythagoras * 0.55f, -0.5f, -4, pythagoras * 0.7f, -0.5f, 4, pythagoras * 0.7f, -0.5f);

					RenderingEngine.rdrEngine.setMaterialPass(8);
				}

				GameController.rotation.eulerAngles = new UnityEngine.Vector3(0, 0, angle + 90);

				// x is shifted by hero.m_centre.x - hero.m_dimensions.x / 6 - hero.initialX, the
				// same offset bullet.Render uses; y is not shifted here.
				Matrix4x4 tempMatrix = Matrix4x4.TRS(new UnityEngine.Vector3((pointA.x + pointB.x) / 2f - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX), (pointA.y + pointB.y) / 2f, 0), GameController.rotation, new UnityEngine.Vector3(1f, 1f, 1f));

				GameController.setColor(0.5f, 0.5f, 0.5f, 1.0f);

				GL.MultMatrix(tempMatrix);
				GL.Begin(GL.TRIANGLE_STRIP);
				GL.Color(GameController.renderColorObject);
				GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
				GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0);
				GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
				GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0);
				GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
				GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0);
				GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
				GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0);
				GL.End();
			}
		}
		/// <summary>
		/// Removing index 0 and stepping i back each time empties both lists; the objects are only
		/// dropped from the lists.
		/// </summary>
		public void destroy() {
			for (int i = 0; i < vSticks.Count; i++) {
				vSticks.RemoveAt(i); i--; // Destroy/remove Sticks
			}

			for (int i = 0; i < vPoints.Count; i++) {
				vPoints.RemoveAt(i); i--; // Destroy/remove Points
			}
		}
	}

	/// <summary>
	/// Holds neighbouring points index and index + 1 of a shared list at the distance they had when
	/// the stick was built.
	/// </summary>
	public class VStick 
    {
		public List<VPoint> pointList;
		/// <summary>
		/// Rest length, measured once in the constructor.
		/// </summary>
		public float hypotenuse;
		public int index;

		public VStick(ref List<VPoint> ptList, int indexI) {
			pointList = ptList;
			index = indexI;
			hypotenuse = (float)Math.Sqrt(Math.Pow((pointList[index].x - pointList[index + 1].x), 2) + Math.Pow((pointList[index].y - pointList[index + 1].y), 2));
		}

		/// <summary>
		/// Moves both points along their joining line by 0.6 of the length error each, so one call
		/// corrects 1.2 times the error. Example: rest 40, current 50 along x gives diff -10 and
		/// offsetx -6; the first point moves +6, the second -6, leaving 38.
		/// </summary>
		public void contract() {
			float differencex = pointList[index + 1].x - pointList[index].x;
			float differencey = pointList[index + 1].y - pointList[index].y;

			// Coincident points make startEndDis 0, and the divisions below then give NaN or
			// infinite offsets.
			float startEndDis = (float)Math.Sqrt(Math.Pow((pointList[index].x - pointList[index + 1].x), 2) + Math.Pow((pointList[index].y - pointList[index + 1].y), 2));
			float diff = hypotenuse - startEndDis;

			// If you think its not contracting/expanding fast enough then change it now
			// 0.5 is a reasonable number too though, not only 1.
			float offsetx = diff * differencex / startEndDis * 0.6f;
			float offsety = diff * differencey / startEndDis * 0.6f;

			// contract the sticks
			pointList[index].x -= offsetx;
			pointList[index].y -= offsety;
			pointList[index + 1].x += offsetx;
			pointList[index + 1].y += offsety;
		}
	}

	/// <summary>
	/// Horizontal projectile backed by a Box2D body, drawn in two sprite passes and flagged
	/// destroyed on contact or when far from the hero.
	/// </summary>
	public class bullet : GameObjectVelrinor {
		/// <summary>
		/// True flies toward +x, false toward -x; it also mirrors the second sprite pass.
		/// </summary>
		bool straightNotBack;
		/// <summary>
		/// Animation counter, starting at 2, advanced by each unpaused Render and by each contact.
		/// </summary>
		int counter;
		//cache
		Matrix4x4 m;
		float c, s;
		/// <summary>
		/// type 0 maps to m_type 3, anything else to 10; m_type is set before SetPhysicalBody
		/// because the fixture tag is chosen from it.
		/// </summary>
		public bullet(ref b2World world, b2Vec2 position, bool strDirection, float angle, int type) {
			m_body = null;
			m_centre = new b2Vec2(position.x, position.y); m_dimensions.x = 15; m_dimensions.y = 15;
			m_angle = angle;
			straightNotBack = strDirection;

			//set type, for function bullet specific in manager attack
			if (type == 0) {
				m_type = 3;
			} else {
				m_type = 10;
			}

			SetPhysicalBody(ref world);

			destroyed = false;

			counter = 2;

			// Pitch is 0.5 plus 0 to 9 twentieths, so 0.5 to 0.95.
			AudioManager.instance.bullet.pitch = (0.5f + Common.rand.Next(10) / 20f);
			AudioManager.instance.bullet.Play();

		}

		/// <summary>
		/// Fixed-rotation dynamic body with gravityScale 0, so it keeps the velocity set at the end
		/// and flies straight; bullet = true turns on Box2D continuous collision for fast bodies.
		/// </summary>
		public void SetPhysicalBody(ref b2World world) 
		{
			b2BodyDef bodyDef = new b2BodyDef();
			bodyDef.type = b2BodyType.b2_dynamicBody;
			bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
			bodyDef.fixedRotation = true;
			bodyDef.userData = this;

			bodyDef.bullet = true;
			bodyDef.gravityScale = 0f;

			m_body = world.CreateBody(bodyDef);

			b2PolygonShape dynamicBox = new b2PolygonShape();

			// Half-extents in meters: width 15 / (2 * PTM_RATIO) and height divided by a further
			// 2.5, giving a box 15 px wide and 6 px tall.
			dynamicBox.SetAsBox(m_dimensions.x / (2 * Common.PTM_RATIO), m_dimensions.y / (2 * 2.5f * Common.PTM_RATIO));

			b2FixtureDef fixtureDef = new b2FixtureDef();
			fixtureDef.shape = dynamicBox;
			fixtureDef.density = 0.0f;
			fixtureDef.friction = 0.0f;
			fixtureDef.restitution = 0.0f;
			if (m_type == 3) {
				fixtureDef.userData = 7; //to let heroContactFix know what it collided with
			} else {
				fixtureDef.userData = 16; //to let heroContactFix know what it collided with
			}
			m_body.CreateFixture(fixtureDef);

			// The body is turned to m_angle degrees, but the velocity set below is purely
			// horizontal: 45 when powerNumber is a multiple of 5 or head start is on, else 30,
			// signed by straightNotBack.
			m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
			if (GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn) {
				m_body.m_linearVelocity.x = 45 * (straightNotBack == true ? 1 : -1);
				m_body.m_linearVelocity.y = 0;
			} else {
				m_body.m_linearVelocity.x = 30 * (straightNotBack == true ? 1 : -1);
				m_body.m_linearVelocity.y = 0;
			}
		}

		~bullet() {
		}

		public override void Render() {
			// Culling uses the half-width of the rotated box, (w|cos| + h|sin|) / 2, which is 7.5
			// at angle 0: a bullet right of the hero is skipped once its left edge's screen x
			// passes 480, one left of the hero once its right edge is below 0. At exactly the
			// hero's x nothing is culled.
			if (m_centre.x > GameController.gameInstance.hero.m_centre.x) {
				float temp1 = (float)Math.Cos(Common.DEGTORAD * m_angle);
				float temp2 = (float)Math.Sin(Common.DEGTORAD * m_angle);

				if (temp1 < 0) {
					temp1 = temp1 * -1;
				}

				if (temp2 < 0) {
					temp2 = temp2 * -1;
				}

				float s = m_centre.x - (m_dimensions.x * temp1 + m_dimensions.y * temp2) / 2f;
				float t = GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX;
				float x = s - t;
				if (x > 480)
					return;
			} else if (m_centre.x < GameController.gameInstance.hero.m_centre.x) {
				float temp1 = (float)Math.Cos(Common.DEGTORAD * m_angle);
				float temp2 = (float)Math.Sin(Common.DEGTORAD * m_angle);

				if (temp1 < 0) {
					temp1 = temp1 * -1;
				}

				if (temp2 < 0) {
					temp2 = temp2 * -1;
				}

				float s = m_centre.x + (m_dimensions.x * temp1 + m_dimensions.y * temp2) / 2f;
				float t = GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX;
				float y = s - t;
				if (y < 0)
					return;
			}

			// First pass: a 2-frame strip on a 128-wide texture; frame = counter % 2 picks u 0 to
			// 0.5 or 0.5 to 1.
			RenderingEngine.rdrEngine.setMaterialPass(25);
			GameController.setVerticess(-m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2, -m_dimensions.y / 2f, -0.5f, -m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f);
			const float textureIncr = 128.0f;
			const int numImg = 2;
			int frame = (counter % numImg) * 1;
			GameController.setTexCoords(((frame) * 64) / textureIncr, 0.0f, ((frame + 1) * 64) / textureIncr, 0.0f, ((frame) * 64) / textureIncr, 1.0f, ((frame + 1) * 64) / textureIncr, 1.0f);

			GameController.rotation.eulerAngles = new UnityEngine.Vector3(0, 0, m_angle);
			Matrix4x4 tempMatrix = Matrix4x4.TRS(new UnityEngine.Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX), m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new UnityEngine.Vector3(1f, 1f, 1f));

			GL.MultMatrix(tempMatrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(UnityEngine.Color.white);
			GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
			GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0);
			GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
			GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0);
			GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
			GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0);
			GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
			GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0);
			GL.End();

			RenderingEngine.rdrEngine.setMaterialPass(23);
			GameController.setVerticess(-m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2, -m_dimensions.y / 2f, -0.5f, -m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f);
			// Second pass: four 64-px columns across a 256x128 sheet, row 0 giving v 0.5 to 1,
			// column = counter % 4. Example counter 5: first pass frame 1 (u 0.5 to 1), second
			// pass column 1 (u 0.25 to 0.5).
			int j = counter + 1;
			int column = (j - 1) % 4;
			int row = (0);
			float frameWidth = 64 * 1.0f;
			float frameHeight = 64 * 1.0f;
			const float spriteSheetWidth = 256;
			const float spriteSheetHeight = 128;

			GameController.setTexCoords((column * frameWidth) / spriteSheetWidth, ((spriteSheetHeight - (row + 1) * frameHeight) / spriteSheetHeight), ((column + 1) * frameWidth) / spriteSheetWidth, (spriteSheetHeight - (row + 1) * frameHeight) / spriteSheetHeight, (column * frameWidth) / spriteSheetWidth, (spriteSheetHeight - (row) * frameHeight) / spriteSheetHeight, ((column + 1) * frameWidth) / spriteSheetWidth, (spriteSheetHeight - (row) * frameHeight) / spriteSheetHeight);
			GameController.rotation.eulerAngles = new UnityEngine.Vector3(0, 0, 0);
			// Unrotated, scaled 2 in y and ±2 in x, so twice the bullet size and mirrored when
			// flying backwards.
			tempMatrix = Matrix4x4.TRS(new UnityEngine.Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX), m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new UnityEngine.Vector3((straightNotBack == true ? 2 : -2), 2, 1f));

			GL.MultMatrix(tempMatrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(UnityEngine.Color.white);
			GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
			GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0);
			GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
			GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0);
			GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
			GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0);
			GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
			GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0);
			GL.End();
			if (!GameController.gamePaused && !GameController.gameOver) {
				counter++;
			}
		}

		/// <summary>
		/// Syncs m_centre from the body in pixels, then flags destruction once the bullet is more
		/// than 200 left of the hero or more than 500 right of it; the flag is left for other code
		/// to act on.
		/// </summary>
		public override void AdjustPositions() {

			m_centre.x = m_body.Position.x * Common.PTM_RATIO;
			m_centre.y = m_body.Position.y * Common.PTM_RATIO;
			if ((GameController.gameInstance.hero.m_centre.x - m_centre.x) > 200 || (GameController.gameInstance.hero.m_centre.x - m_centre.x) < -500) {
				destroyed = true;
			}
		}

		public void startContact(ref GameObjectVelrinor gameObject) {

			counter++;
			//If we are overlapping with an enemy ... kill enemy
			if (gameObject.m_type == Common.RUNNING_ENEMY || gameObject.m_type == Common.RUNNING_ENEMY_WITH_WEAPON || gameObject.m_type == Common.MOTORBIKE_ENEMY || gameObject.m_type == Common.MOTORBIKE_SHOOTER_ENEMY) {
				// This return skips the final destroyed = true, so a bullet touching an already
				// falling enemy, or during the tutorial an enemy more than 360 ahead of the hero,
				// keeps flying.
				if (((Enemy)gameObject).state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn && gameObject.m_centre.x - GameController.gameInstance.hero.m_centre.x > 360)) {
					return;
				} else {
												GameController.gameInstance.coinCounter = 3;							

						// Refreshed from the body so bulletPos, the hit offset from the enemy
						// centre, uses the contact-time position.
						m_centre.x = m_body.Position.x * Common.PTM_RATIO;
						m_centre.y = m_body.Position.y * Common.PTM_RATIO;

						AudioManager.instance.enemy_die_bullet.pitch = 0.9f + (Common.rand.Next(10) / 100f);
						AudioManager.instance.enemy_die_bullet.Play (); 
					
						((Enemy)gameObject).hitByBullet = true;
						((Enemy)gameObject).bulletPos.x = m_centre.x - ((Enemy)gameObject).m_centre.x;
						((Enemy)gameObject).bulletPos.y = m_centre.y - ((Enemy)gameObject).m_centre.y;

						((Enemy)gameObject).state = Common.ENEMY_DEAD_FALLING;
						((Enemy)gameObject).counter = 0;
						if (((Enemy)gameObject).m_centre.x >= GameController.gameInstance.hero.m_centre.x) {
							((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = true;
						} else {
							((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = false;
						}
					((Enemy)gameObject).enemyDropBag();

						// 201 times 2 when powerNumber is a multiple of 17 (else 1), times
						// multiplierGame / 10, truncated. Small enemies add 101 on the same scale,
						// so at multiplierGame 10 a small kill scores 302 and a big one 201.
						GameController.gameInstance.pointsScored += (int)(201 * ((GameController.gameInstance.powerNumber % 17 != 0) ? 1 : 2) * GameController.multiplierGame / 10f);
						if (((Enemy)gameObject).bigNotSmall == true) {
							GameController.gameInstance.enemiesKilledGunBig++;
						} else {
							GameController.gameInstance.enemiesKilledGunSmall++;
							GameController.gameInstance.pointsScored += (int)(101 * ((GameController.gameInstance.powerNumber % 17 != 0) ? 1 : 2) * GameController.multiplierGame / 10f);
						}
					}
			} else if (gameObject.m_type != 2) {
				// Any non-enemy object other than m_type 2 is destroyed outright.
				gameObject.destroyed = true;
			} else {
				destroyed = true;

				// With kids mode nonzero the m_type 2 object breaks with effect 1 sized 60x80 at
				// its centre; otherwise only the bullet goes, with effect 4 sized 10x10 at the
				// bullet. staticb2Vec2 is shared scratch, filled just before each effect reads it.
				if (Game.kidsModeEnabled != 0) {
					AudioManager.instance.barrier_blast.pitch = 0.9f + (Common.rand.Next(10) / 100f);
					AudioManager.instance.barrier_blast.Play();

					gameObject.destroyed = true; //break the barrier
					GameController.staticb2Vec2.x = 60; GameController.staticb2Vec2.y = 80;
					effectsVelrinor effect = new effectsVelrinor(ref GameController.gameInstance.m_world, gameObject.m_centre, GameController.staticb2Vec2, 1/*effectindex*/, true, 0.0f);
					GameController.gameInstance.effectsList.Add(effect);
				} else {
					//just the bullet dies and makes a bouncing up effect
					GameController.staticb2Vec2.x = 10; GameController.staticb2Vec2.y = 10;
					effectsVelrinor effect = new effectsVelrinor(ref GameController.gameInstance.m_world, m_centre, GameController.staticb2Vec2, 4/*effectindex*/, true, 0.0f);
					GameController.gameInstance.effectsList.Add(effect);
				}
			}

			// Every path without the early return ends with the bullet flagged destroyed.
			destroyed = true;
		}

		public override void endContact() {
		}

		/// <summary>
		/// Removes the body from its world and clears the reference, so a second call does nothing.
		/// </summary>
		public override void destroyBody() {
			if (m_body != null)
				m_body.World.DestroyBody(m_body);
			m_body = null;
		}
	}
}
