/*
 * A collectible jewel with three modes chosen by jewelType. Type 1 follows a dynamic Box2D body.
 * Type 2 is launched by a rock with an initial velocity and, once it settles, becomes type 3, a
 * bodiless jewel picked up by box overlap with the hero. Each update, AdjustPositions copies the
 * body position into m_centre (pixels = Box2D units × PTM_RATIO), then handles the magnet pull,
 * scoring and the pickup sound. Render draws either the jewel quad or, after pickup, a burst
 * animation that ends with destroyed being set. Positions are world pixels, shifted on screen by
 * the hero-based offset shared with GameController.
 */
using System;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision;
using Box2D.Collision.Shapes;
using UnityEngine;

namespace NinjaMission
{
	public class Jewel : GameObjectVelrinor
	{
		public bool straightNotBack;
		/// <summary>
		/// For type 2 jewels this is copied straight into the body's linear velocity, so it acts as
		/// the launch velocity in Box2D units per second, not as a target point.
		/// </summary>
		public b2Vec2 finalPosition;
		public Int32 jewelType;
		/// <summary>
		/// Zeroed by startContact on the first contact; for type 2, a zero value stops horizontal
		/// body motion.
		/// </summary>
		public Int32 curspeedX;
		/// <summary>
		/// Once set, the body is gone and AdjustPositions moves m_centre by hand every update until
		/// pickup, or until the jewel is more than 200 pixels behind the hero.
		/// </summary>
		public bool attractedToMagnet;
		public Int32 jewelCounter;								// used to observe the behavior of jewels created by rocks
		public Int32 jewelColumnNumber;
		public Int32 jewelShapeNumber;
		public Int32 jewelValue;
		/// <summary>
		/// Set at pickup; from then on AdjustPositions only advances destroyCounter, and Render
		/// shows the burst frames.
		/// </summary>
		public bool isdestroying;
		public Int32 destroyCounter;
		/// <summary>
		/// Scale of the burst quad relative to the jewel: 29 × 1.5 = 43.5 pixels for the 29-pixel
		/// jewel.
		/// </summary>
		public float destroySize;
		public int pointsScored;
		/// <summary>
		/// Render uses these as the absolute cosine and sine of the box's rotation to estimate its
		/// horizontal half-extent for culling.
		/// </summary>
		private float c;
		private float s;
		/// <summary>
		/// Shared draw matrix; Render writes only its translation column, so the rest stays
		/// identity and the jewel is drawn unrotated.
		/// </summary>
		private Matrix4x4 m = Matrix4x4.identity;

		/// <summary>
		/// Builds a 29-pixel jewel with starting speed 6, worth 6 when type is 2 and 1 otherwise. A
		/// body is built only for types 1 and 2, so a type 3 jewel starts without one and is
		/// collected by overlap.
		/// </summary>
		public Jewel(ref b2World world, b2Vec2 position, bool strDirection, float angle, Int32 type, b2Vec2 finalPoint)
		{
			m_body = null;
			finalPosition.x = finalPoint.x;
			finalPosition.y = finalPoint.y;
			jewelType = type;

			m_centre = new b2Vec2(position.x, position.y);
			m_dimensions.x = 29.0f;
			m_dimensions.y = 29.0f;
			m_angle = angle;
			straightNotBack = strDirection;
			m_type = (Int32)(JEWEL_TYPES.JEWEL);

			SetPhysicalBody(ref world);
			destroyed = false;
			curspeedX = 6 * (RenderingEngine.frameRate60 ? 1 : 1);
			jewelCounter = 0;
			attractedToMagnet = false;
			jewelColumnNumber = -1;
			jewelShapeNumber = 0;
			jewelValue = (jewelType == 2)?6:1;
			isdestroying = false;
			destroyCounter = 0;
			destroySize = 1.5f;
		}

		/// <summary>
		/// Builds a plain jewel that is always type 1: a 15-pixel square following its dynamic
		/// body, worth 3, with curspeedX 0. jewelShapeNumber and jewelColumnNumber keep the int
		/// default of 0.
		/// </summary>
		public Jewel(ref b2World world, b2Vec2 position, bool strDirection, float angle)
		{
			m_body = null;
			finalPosition.x = 0.0f;
			finalPosition.y = 0.0f;
			jewelType = 1;
			
			m_centre = new b2Vec2(position.x, position.y);
			m_dimensions.x = 15.0f;
			m_dimensions.y = 15.0f;
			m_angle = angle;
			straightNotBack = strDirection;
			m_type = (Int32)(JEWEL_TYPES.JEWEL);

			SetPhysicalBody(ref world);
			curspeedX = 0;
			destroyed = false;
			attractedToMagnet = false;
			jewelCounter = 0;
			jewelValue = 3;
			isdestroying = false;
			destroyCounter = 0;
			destroySize = 1.5f;
		}

		/// <summary>
		/// Positions are divided by PTM_RATIO to get Box2D units, and SetAsBox takes half-extents,
		/// hence the extra factor of 2. The angle is stored in degrees and converted with DEGTORAD.
		/// Types 1 and 2 differ only in density (0 versus 2) and in type 2 getting finalPosition as
		/// its launch velocity. Any other type leaves m_body null.
		/// </summary>
		public void SetPhysicalBody(ref b2World world)
		{
			if (jewelType == 1)
			{
				b2BodyDef bodyDef = new b2BodyDef();
				bodyDef.type = b2BodyType.b2_dynamicBody;
				bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
				bodyDef.fixedRotation = true;
				bodyDef.userData = this;
				m_body = world.CreateBody(bodyDef);
				
				b2PolygonShape boxShape = new b2PolygonShape();
				boxShape.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 2.0f), m_dimensions.y / (Common.PTM_RATIO * 2.0f));
				b2FixtureDef boxFixtureDef = new b2FixtureDef();
				boxFixtureDef.shape = boxShape;
				boxFixtureDef.density = 0.0f;
				boxFixtureDef.friction = 0.0f;
				boxFixtureDef.restitution = 0.0f;
				boxFixtureDef.userData = (Int32)(OBJECT_FEATURES.jewel_FEATURE);
				boxFixtureDef.isSensor = false;
				(m_body).CreateFixture(boxFixtureDef);
				
				m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
			}
			else if (jewelType == 2)
			{
				b2BodyDef bodyDef = new b2BodyDef();
				bodyDef.type = b2BodyType.b2_dynamicBody;
				bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
				bodyDef.fixedRotation = true;
				bodyDef.userData = this;
				m_body = world.CreateBody(bodyDef);
				
				b2PolygonShape boxShape = new b2PolygonShape();
				boxShape.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 2.0f), m_dimensions.y / (Common.PTM_RATIO * 2.0f));
				b2FixtureDef boxFixtureDef = new b2FixtureDef();
				boxFixtureDef.shape = boxShape;
				boxFixtureDef.density = 2.0f;
				boxFixtureDef.friction = 0.0f;
				boxFixtureDef.restitution = 0.0f;
				boxFixtureDef.userData = (Int32)(OBJECT_FEATURES.jewel_FEATURE);
				boxFixtureDef.isSensor = false;
				(m_body).CreateFixture(boxFixtureDef);
				
				m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
				if (jewelType == 2) m_body.m_linearVelocity = finalPosition;
			}
		}

		~Jewel()
		{}

		/// <summary>
		/// Skips jewels whose quad would fall outside the visible strip, then draws either the
		/// still jewel or the burst animation, translated into screen space relative to the hero.
		/// </summary>
		public override void Render()
		{
			if (m_centre.x > GameController.gameInstance.hero.m_centre.x)		// optimizing by not rendering objects in front of the character
			{
				if (c<0.0f) c*=(-1.0f);
				if (s<0.0f) s*=(-1.0f);
				Single finalX = m_centre.x - (m_dimensions.x*c+m_dimensions.y*s)/2.0f;
				// referenceX is the world x shown at the screen's left edge, the same offset
				// subtracted in the translation below. Example: hero at 1000, width 60, initialX
				// 100 gives 1000 − 10 − 100 = 890, so a jewel whose left edge is at 1385.5 has
				// diffX 495.5 and is not drawn.
				Single referenceX = GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x/6.0f - GameController.gameInstance.hero.initialX;
				Single diffX = finalX - referenceX;
				if (diffX > 480.0f) return;	// This is done to avoid flipping caused by some out of display range coordinates used in GL.vertex3, only necessary here, not on menus, since
											// textures there are always at the right position
			}
			else if (m_centre.x < GameController.gameInstance.hero.m_centre.x)	// optimizing by not rendering objects behind the character
			{
				if (c<0.0f) c*=(-1.0f);
				if (s<0.0f) s*=(-1.0f);
				// Here the right edge is used, so a jewel is skipped only when its whole quad lies
				// left of the screen edge.
				Single finalX = m_centre.x + (m_dimensions.x*c+m_dimensions.y*s)/2.0f;
				Single referenceX = GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x/6.0f - GameController.gameInstance.hero.initialX;
				Single diffX = finalX - referenceX;
				if (diffX < 0) return;	// This is done to avoid flipping caused by some out of display range coordinates used in GL.vertex3, only necessary here, not on menus, since
										// textures there are always at the right position
			}

			if (!isdestroying)
			{
				RenderingEngine.rdrEngine.setMaterialPass(18);
				
				Single halfWidth = this.m_dimensions.x/2.0f;
				Single halfHeight = this.m_dimensions.y/2.0f;
				
				GameController.setVerticess(-halfWidth,-halfHeight,-0.5f, halfWidth,-halfHeight,-0.5f,-halfWidth, halfHeight,-0.5f, halfWidth, halfHeight,-0.5f);
				GameController.setTexCoords(0.0f,0.0f, 1.0f,0.0f, 0.0f,1.0f, 1.0f,1.0f);
				
				// Screen x is world x minus referenceX; screen y is world y plus the shared
				// vertical shake offset.
				m[0,3] = this.m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x/6.0f - GameController.gameInstance.hero.initialX);
				m[1,3] = this.m_centre.y + GameController.gameInstance.yDisturbance;

				GL.MultMatrix(m);
				GL.Begin (GL.TRIANGLE_STRIP);
				GL.Color (UnityEngine.Color.white);
				GameController.globalGLDraw ();
				GL.End ();	
			}
			else
			{
				RenderingEngine.rdrEngine.setMaterialPass(34);
				
				Int32 frame = destroyCounter<2?destroyCounter/(RenderingEngine.frameRate60?2:1):(destroyCounter/(2*(RenderingEngine.frameRate60?2:1)))+1;		// 2 frames by update (in 60fps)
				Int32 colN = frame%4;
				// The sheet holds 4 × 2 cells of 64 pixels on a 256 × 128 texture. At 60 fps,
				// destroyCounter 0–12 maps to frames 0–4; at 30 fps, to frames 0–7 (counter 12
				// gives 12/2 + 1 = 7, which is column 3, row 1).
				Int32 rowN = frame/4;
				Single frameWidth = 64.0f;
				Single frameHeight = 64.0f;
				Single spriteSheetWidth = 256.0f;
				Single spriteSheetHeight = 128.0f;
				
				// V runs bottom-up, so row 0 is the top half: row 0 spans v 0.5 to 1.0 and row 1
				// spans 0 to 0.5, while column 1 spans u 0.25 to 0.5.
				GameController.setTexCoords(colN*frameWidth/spriteSheetWidth, (spriteSheetHeight-(rowN+1)*frameHeight)/spriteSheetHeight, (colN+1)*frameWidth/spriteSheetWidth, (spriteSheetHeight-(rowN+1)*frameHeight)/spriteSheetHeight, colN*frameWidth/spriteSheetWidth, (spriteSheetHeight-rowN*frameHeight)/spriteSheetHeight, (colN+1)*frameWidth/spriteSheetWidth, (spriteSheetHeight-rowN*frameHeight)/spriteSheetHeight);
				Single halfWidth = this.m_dimensions.x*destroySize/2.0f;
				Single halfHeight = this.m_dimensions.y*destroySize/2.0f;
				
				GameController.setVerticess(-halfWidth,-halfHeight,-0.5f, halfWidth,-halfHeight,-0.5f,-halfWidth, halfHeight,-0.5f, halfWidth, halfHeight,-0.5f);				
				
				m[0,3] = this.m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x/6.0f - GameController.gameInstance.hero.initialX);
				m[1,3] = this.m_centre.y + GameController.gameInstance.yDisturbance;
				GL.MultMatrix(m);
				GL.Begin (GL.TRIANGLE_STRIP);	
				GL.Color (UnityEngine.Color.white);
				
				// The four corners are emitted here one by one with z 0, each paired with its
				// texture coordinate in strip order.
				GL.TexCoord2 (GameController.texCoords[0], GameController.texCoords[1]);
				GL.Vertex3 (GameController.vertices[0].x, GameController.vertices[0].y, 0.0f);
				
				GL.TexCoord2 (GameController.texCoords[2], GameController.texCoords[3]);
				GL.Vertex3 (GameController.vertices[1].x, GameController.vertices[1].y, 0.0f);
				
				GL.TexCoord2 (GameController.texCoords[4], GameController.texCoords[5]);
				GL.Vertex3 (GameController.vertices[2].x, GameController.vertices[2].y, 0.0f);
				
				GL.TexCoord2 (GameController.texCoords[6], GameController.texCoords[7]);
				GL.Vertex3 (GameController.vertices[3].x, GameController.vertices[3].y, 0.0f);
				
				GL.End ();
			}
		}

		/// <summary>
		/// One update step, in this order: the burst countdown (which returns early), the shape
		/// trigger, the magnet, the per-type movement and pickup, and finally the behind-the-hero
		/// check.
		/// </summary>
		public override void AdjustPositions()
		{
			if (isdestroying)
			{
				destroyCounter++;
				// Counter values 0 to 12 are rendered; at 13 the object is flagged for removal.
				if (destroyCounter>=13) destroyed = true;
				return;
			}

			if (jewelShapeNumber != -1)
			{
				// The trigger distance grows with hero speed: at currentSpeed 10, a jewel within
				// 350 + 80 = 430 pixels ahead updates the game's shape number. The update happens
				// only if this jewel's number is higher than the current one.
				if (m_centre.x < (GameController.gameInstance.hero.m_centre.x + 350.0f + 40.0f*(GameController.gameInstance.hero.currentSpeed-8.0f)) 
				    && GameController.gameInstance.currentCoinShapeNumber<jewelShapeNumber)
				{
					GameController.gameInstance.currentCoinShapeNumber = jewelShapeNumber;
					GameController.gameInstance.hideJewelNumber = 16;
				}
			}

			// powerNumber is tested by divisibility: a multiple of 7 enables the magnet, a
			// multiple of 17 doubles pickup points, and a multiple of 5 widens the hit box, so 35
			// means magnet plus wider box. Only jewels within 200 pixels of the hero horizontally
			// are caught, and their body is destroyed so physics no longer drives m_centre.
			if ((GameController.gameInstance.powerNumber%7==0 )&& 
			    ((GameController.gameInstance.hero.m_centre.x-m_centre.x)<200.0f) && ((GameController.gameInstance.hero.m_centre.x-m_centre.x)>-200.0f) && !attractedToMagnet)
			{
				attractedToMagnet = true;
				destroyBody();
			}

			if (attractedToMagnet)
			{
				if ((GameController.gameInstance.hero.m_centre.x-m_centre.x)>200.0f) destroyed = true;
				else
				{
					// Within 40 pixels, each axis snaps onto the hero: x to its centre, y to its
					// top edge. Pickup needs both to match exactly, so it happens only after both
					// snaps.
					if (m_centre.x<(GameController.gameInstance.hero.m_centre.x+40.0f) && (m_centre.x>GameController.gameInstance.hero.m_centre.x-40.0f))
					{
						m_centre.x = GameController.gameInstance.hero.m_centre.x;
					}
					if ((m_centre.y<(GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f+40.0f)) && 
					    (m_centre.y>GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f-40.0f))
					{
						m_centre.y = GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f;
					}
					
					if ((m_centre.x == GameController.gameInstance.hero.m_centre.x) && 
					    (m_centre.y == GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f))
					{
						// Stops a jewel already flagged for removal from scoring.
						if (destroyed) {return;}
						
						GameController.gameInstance.jewelsTaken++;
						// Points are 50, doubled when powerNumber is a multiple of 17, scaled by
						// multiplierGame/10 and truncated: multiplierGame 15 gives 75, or 150 when
						// doubled.
						GameController.gameInstance.pointsScored += (int)(50*((GameController.gameInstance.powerNumber%17!=0)?1:2)*GameController.multiplierGame/10.0f);
						pointsScored = (int)(50*((GameController.gameInstance.powerNumber%17!=0)?1:2)*GameController.multiplierGame/10.0f);	// calculation made to take power and multiplier into account !
						isdestroying = true;
						destroyCounter = 0;
						GameController.gameInstance.coinCounter = 3;
						
						DateTime newDate = System.DateTime.Now;
						// A pickup within 400 ms of the last one raises multiplierCoin, otherwise
						// it resets to 0. The pitch is 0.7 + n/30, so n = 9 plays at 1.0; n has
						// no upper bound.
						if (newDate>GameController.counterLastCoin) Hero.multiplierCoin=0; else Hero.multiplierCoin++;
						int soundIndex = AudioManager.instance.freeCoinSoundIndex();
						// When this returns -1, no sound plays, but the jewel has already been
						// scored.
						if (soundIndex != -1)
						{
							AudioManager.instance.coin[soundIndex].pitch = 0.7f+((float)Hero.multiplierCoin)/30.0f;
							AudioManager.instance.coin[soundIndex].Play();
						}
						// The deadline is set after the comparison, so each pickup opens a new 400
						// ms window for the next one.
						GameController.counterLastCoin = newDate.AddMilliseconds(400);
					}
					else if (GameController.gameInstance.hero.m_centre.x >= m_centre.x)
					{
						// When the hero is level with or ahead of the jewel, the jewel closes
						// 25/40 = 62.5% of the gap to the hero's top each update. A 100-pixel gap
						// becomes 37.5, which is inside the 40-pixel snap on the next update.
						m_centre.x += ((GameController.gameInstance.hero.m_centre.x-m_centre.x)*25.0f/40.0f);
						m_centre.y += ((GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f-m_centre.y)*25.0f/40.0f);
					}
					else
					{
						// When the jewel is ahead of the hero, PTM_RATIO cancels out, so x moves
						// back by (200 + dx)/4 and y moves by dy/4. A jewel 100 pixels ahead moves
						// 25 pixels back.
						Single distX = (200.0f + (GameController.gameInstance.hero.m_centre.x-m_centre.x))*10.0f/Common.PTM_RATIO;
						Single distY = 0.0f;
						distY = (GameController.gameInstance.hero.m_centre.y+GameController.gameInstance.hero.m_dimensions.y/2.0f-m_centre.y)*10.0f/Common.PTM_RATIO;
						m_centre.x -= (distX*Common.PTM_RATIO/40.0f);
						m_centre.y += (distY*Common.PTM_RATIO/40.0f);
					}
				}
				return;
			}

			// Counts non-magnet updates; type 2 uses it to delay settling (over 30) and to stop
			// horizontal drift (over 500).
			jewelCounter++;

			if (jewelType == 1)
			{
				// Type 1 only mirrors its body here.
				m_centre.x = m_body.Position.x*Common.PTM_RATIO;
				m_centre.y = m_body.Position.y*Common.PTM_RATIO;
			}
			else if (jewelType == 2)		// if the jewel has been created by a rock
			{
				m_centre.x = m_body.Position.x*Common.PTM_RATIO;
				m_centre.y = m_body.Position.y*Common.PTM_RATIO;
				// Horizontal motion ends after the first contact or after 500 updates; vertical
				// motion is left to Box2D.
				if (curspeedX == 0 || jewelCounter>500) m_body.m_linearVelocity.x = 0;
				
				// Settling needs both velocity components exactly zero and more than 30 updates,
				// so the jewel cannot convert in its first frames.
				if ((m_body.m_linearVelocity.y == 0.0f) && (m_body.m_linearVelocity.x == 0.0f) && jewelCounter>30)
				{
					jewelType = 3;			// Change it to a jewel that can interact with the character
					destroyBody();
				}
			}
			else if (jewelType == 3)
			{
				// Type 3 has no body and stays where it settled; it is collected by overlap with
				// the hero's hit box, scored the same way as a magnet pickup.
				if (testAABBAABB())
				{
					if (destroyed) {return;}
					
					GameController.gameInstance.jewelsTaken++;
					GameController.gameInstance.pointsScored += (int)(50*((GameController.gameInstance.powerNumber%17!=0)?1:2)*GameController.multiplierGame/10.0f);
					pointsScored = (int)(50*((GameController.gameInstance.powerNumber%17!=0)?1:2)*GameController.multiplierGame/10.0f);		// calculation made to take power and multiplier into account !
					isdestroying = true;
					destroyCounter = 0;
					GameController.gameInstance.coinCounter = 3;
					
					DateTime newDate = System.DateTime.Now;
					if (newDate>GameController.counterLastCoin) Hero.multiplierCoin=0; else Hero.multiplierCoin++;
					int soundIndex = AudioManager.instance.freeCoinSoundIndex();
					if (soundIndex != -1)
					{
						AudioManager.instance.coin[soundIndex].pitch = 0.7f+((float)Hero.multiplierCoin)/30.0f;
						AudioManager.instance.coin[soundIndex].Play();
					}
					GameController.counterLastCoin = newDate.AddMilliseconds(400);
				}
			}
			
			// Any non-magnet jewel more than 200 pixels behind the hero is flagged for removal.
			if ((GameController.gameInstance.hero.m_centre.x-m_centre.x)>200.0f) destroyed = true;
		}
 
		/// <summary>
		/// Any contact stops the horizontal push; the feature number is ignored.
		/// </summary>
		public override void startContact(Int32 featureToCollideWith)
		{
			curspeedX = 0;
		}
		
		/// <summary>
		/// Tests overlap with a hero hit box whose centre is offset from the hero's centre by the
		/// same amount used as its half-extent. On x that is width/7, or width/(7 − powerSpeed/12)
		/// with a multiple-of-5 power or head start; on y it is height × 0.65, or × 0.5 in state 3.
		/// The jewel's x half-extent is width/1.8. Example: hero 60 wide, jewel 29 wide gives 8.6 +
		/// 16.1, a hit when |dx| ≤ 24.7.
		/// </summary>
		public bool testAABBAABB()
		{
			Single distXf;
			if ((GameController.gameInstance.powerNumber%5==0 || GameController.gameInstance.headStartOn)) distXf = GameController.gameInstance.hero.m_centre.x + GameController.gameInstance.hero.m_dimensions.x/(7.0f-GameController.gameInstance.hero.powerSpeed/12.0f) - m_centre.x;
			else distXf = GameController.gameInstance.hero.m_centre.x + GameController.gameInstance.hero.m_dimensions.x/7.0f - m_centre.x;
			Single distYf;
			if (GameController.gameInstance.hero.state != 3) distYf = GameController.gameInstance.hero.m_centre.y + GameController.gameInstance.hero.m_dimensions.y*.65f - m_centre.y;
			else distYf = GameController.gameInstance.hero.m_centre.y + GameController.gameInstance.hero.m_dimensions.y*.5f - m_centre.y;
			
			Single distX = Math.Abs(distXf);
			Single distY = Math.Abs(distYf);
			
			// The two conditions are complementary, so exactly one x limit applies.
			if ((GameController.gameInstance.powerNumber%5==0 || GameController.gameInstance.headStartOn))
			if (distX > ((GameController.gameInstance.hero.m_dimensions.x/(7.0f-GameController.gameInstance.hero.powerSpeed/12.0f) + m_dimensions.x/1.8f))) return false;
			if ((GameController.gameInstance.powerNumber%5!=0) && !(GameController.gameInstance.headStartOn))
			if (distX > ((GameController.gameInstance.hero.m_dimensions.x/7.0f + m_dimensions.x/1.8f))) return false;
			
			if (GameController.gameInstance.hero.state != 3 && distY > ((GameController.gameInstance.hero.m_dimensions.y*.65f + m_dimensions.y/2.0f))) return false;
			if (GameController.gameInstance.hero.state == 3 && distY > ((GameController.gameInstance.hero.m_dimensions.y*.5f + m_dimensions.y/2.0f))) return false;
			
			return true;
		}

		public override void endContact()
		{		}
		
		/// <summary>
		/// The null check makes repeated calls harmless; the body is removed from its own world.
		/// </summary>
		public override void destroyBody()
		{
			if (m_body != null) m_body.World.DestroyBody(m_body);
			m_body = null;
		}
	}
}
