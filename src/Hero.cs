/*
 * Runs the player character of a side-scrolling runner. It builds the hero's two Box2D bodies,
 * moves and scores the hero each step in AdjustPositions, draws every layer of the hero each frame
 * in Render, and reacts to the contact methods called for ground, ropes, barriers, enemies,
 * knives, jewels and jump sensors. The integer state is shared by all of these: 1 running, 2
 * jumping, 3 sliding, 6 on a rope, 8 dying. Within each state, counter, imgIdx and slidingCounter
 * time the animation. Input only queues a request in changeState, and Render acts on it on its
 * next frame. The power values read from GameController (powerNumber, headStartOn) and
 * throwDarkHero decide whether barriers and enemies kill the hero or are destroyed.
 */
using System;
using System.Linq;
using UnityEngine;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Dynamics.Joints;
using Box2D.Collision.Shapes;
using Box2D.Collision;

namespace NinjaMission
{
	/// <summary>
	/// Player object. It keeps a gravity-driven main body and a gravity-free head body joined by a
	/// revolute joint, plus the animation, speed and power-up state that Render, AdjustPositions
	/// and the contact handlers all read and write.
	/// </summary>
	public class Hero : GameObjectVelrinor
	{
		/// <summary>
		/// Set by startContact when the hero lands while jumping or hanging. Whichever of Render or
		/// AdjustPositions runs next clears it and switches the hero back to running, with frame 1
		/// and counter 3.
		/// </summary>
		public bool changeToRunFromJump;
		public int[] shopItemsBought = new int[10];

		/// <summary>
		/// Fixed screen x for the hero. Render anchors the hero sprite and all its effects on this
		/// value rather than on m_centre.x, so the hero stays in one place on screen while the
		/// world scrolls.
		/// </summary>
		public float initialX;
		/// <summary>
		/// Horizontal velocity written to the main body each running step when no power is on.
		/// AdjustPositions moves it back toward originalSpeed after a slowdown, and slowly past it
		/// toward maxSpeed.
		/// </summary>
		public float currentSpeed;
		/// <summary>
		/// True from a startContact until the endContact that brings numberInContact back to zero.
		/// AdjustPositions uses both values to detect that the hero has left the ground.
		/// </summary>
		public bool m_contacting;
		public b2Body m_bodyHead;
		public bool sliding;
		/// <summary>
		/// Number of ground contacts currently open. startContact adds one and endContact removes
		/// one, clamped at zero; jumps, bounces and rope grabs set it straight to zero.
		/// </summary>
		public int numberInContact;
		/// <summary>
		/// Counts down from 45 during a slide. Render uses it to pick slide frames and dust frames.
		/// AdjustPositions uses it to tip the body forward and back, and ends the slide when it
		/// gets small.
		/// </summary>
		public int slidingCounter;
		public gameRope gmRope;
		public bool holdingRope;
		public float maxSpeed;
		/// <summary>
		/// Speed the hero recovers to after being slowed. It follows currentSpeed upward during the
		/// slow creep. It also scales the enemy window in chooseJumpType and picks the points
		/// bracket in AdjustPositions.
		/// </summary>
		public float originalSpeed;
		/// <summary>
		/// World position of the ghost image thrown when a life is lost. AdjustPositions moves it
		/// along an arc and RenderDarkHero converts it to screen space.
		/// </summary>
		public b2Vec2 m_centre_darkHero;

		public int imgIdx;
		/// <summary>
		/// Hero state: 1 running, 2 jumping, 3 sliding, 6 on a rope, 8 dying and falling.
		/// </summary>
		public int state;
		/// <summary>
		/// Pending request read by Render. The value 4 starts a jump (set by startJump), 5 starts a
		/// slide, and -1 means nothing is pending.
		/// </summary>
		public int changeState;
		
		/// <summary>
		/// Frame timer for the current state, reset on every state change. Render adds 1 per
		/// unpaused frame, or 2 while powerNumber is a multiple of 5 or a head start is on, so
		/// animations run twice as fast then.
		/// </summary>
		public int counter;
		/// <summary>
		/// Ticks per frame for the jump, slide and fall cycles: 5 at 30 fps and 10 at 60 fps, so
		/// each cycle lasts the same time at either rate.
		/// </summary>
		public int frameSpeed;
		public bool showGun;
		/// <summary>
		/// How many more frames may still be swapped for a gun frame. Each swap in Render lowers it
		/// by one.
		/// </summary>
		public int showGunCounter;

		public bool heroLeftShoot;
		public int heroLeftShootCounter;

		public b2RevoluteJoint m_joint;

		/// <summary>
		/// Run, jump or slide frame most recently replaced by a gun frame. It is 0 once the gun
		/// overlay has been cut off.
		/// </summary>
		public int lastBulletImagePositionShown;
		public bool positionRightOfHeroAtTimeOfDeath; //if true then hero should be on right of barrier at time of his death

		/// <summary>
		/// World x of the body, stored every step. While dying, m_centre.x stops updating, so
		/// Render shifts the sprite by m_centreDuringFalling - m_centre.x and the body visibly
		/// drifts away.
		/// </summary>
		public float m_centreDuringFalling;

		/// <summary>
		/// x position at the last progress check in AdjustPositions. prevValueCounter counts the
		/// steps until the next check.
		/// </summary>
		public b2Vec2 prevValue;
		public int prevValueCounter; 

		/// <summary>
		/// Horizontal velocity used while the run-fast power or a head start is active, and the
		/// upper end of the blend as that power runs out.
		/// </summary>
		public float powerSpeed;

		public bool throwDarkHero;
		/// <summary>
		/// Set to 120 when a life is lost or the run-fast power ends, then counted down. It drives
		/// the ghost's arc, the ghost's frames while above 75, and the hero's blinking.
		/// </summary>
		public int throwDarkHeroCounter;
	
		/// <summary>
		/// Drives the pulse of the small magnet quad through magnetCounter % 40, and is refilled to
		/// 400 when it reaches 0.
		/// </summary>
		public int magnetCounter;
		
		/// <summary>
		/// Consecutive running steps with no ground contact. At 5 the hero is switched to the jump
		/// state, so walking off a ledge shows falling frames.
		/// </summary>
		public int offTheGround; 
		
		/// <summary>
		/// Ticks per run-cycle frame: 3 at 30 fps and 6 at 60 fps.
		/// </summary>
		public float heroFrameSpeedRunning;
		
		/// <summary>
		/// Contact-normal angle in degrees recorded on a fatal hit. The dying knock-back is scaled
		/// by its cosine, and Render tilts the falling sprite by it only when it lies within -60 to
		/// 60.
		/// </summary>
		public float angleAtTimeOfDeath;

		public int jumpType; //0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
		public int slideType; // type 1 for normal slides and type 2 for slides which hit type 0 barriers
		
		/// <summary>
		/// Avatar index taken from Game.characterType and used as the first index into
		/// magnetPosition.
		/// </summary>
		public int avatar;
		public int textPosition;
		public int sharkSheildLeft;
		public int currentAvatar;
		/// <summary>
		/// Count of coins taken in a row, each within 400 ms of the one before. It raises the coin
		/// sound's pitch by 0.1 per coin.
		/// </summary>
		public static int multiplierCoin;
		public static int multiplierCoinRate;

		private b2Vec2 bulletPos = b2Vec2.Zero; //bulletPos is position of bullet on which enemy died , this is used while drawing the effect that makes it look as if enemy died because of hit by bullet in image
		/// <summary>
		/// Set when a fatal enemy contact records bulletPos. While the hero is in state 8 and
		/// counter is at most 6 (12 at 60 fps), the kick effect is drawn; after that, or in any
		/// other state, the flag is cleared.
		/// </summary>
		private bool kickEffect =  false;
	
		/// <summary>
		/// Scratch vectors reused by the contact and jump methods for effect sizes, contact
		/// positions and jump forces. Every use writes both components first, so no value carries
		/// over from an earlier call.
		/// </summary>
		private b2Vec2 startContactB2vec2 = new b2Vec2(0,0);
	    private b2Vec2 startContact1B2vec2 = new b2Vec2(0,0);

		/// <summary>
		/// Per avatar, one row per sprite frame. Entries 0 and 1 are the magnet's position in
		/// pixels on the whole sprite sheet, from which Render subtracts the corner of the frame's
		/// 113-pixel cell. Entry 2 is a rotation in degrees that Render negates. Rope frames use
		/// rows shifted by 36.
		/// </summary>
		float[,,] magnetPosition = {{{93.5f ,  59, 22.5f}, {202.6f,  70.5f, 32.8f}, {298.1f,  72, 83}, {379.6f,  63.5f, 122.4f}, {483.1f,  75, 139.1f}, {597.2f,  72.5f, 162.5f}, {748.7f,  72.5f, 86.6f},{868.8f,  67.5f, 75.4f},{950.3f,  67.5f, 120.4f}, {38,187.6f, 150.9f}, {189.6f, 190.6f, 23.1f},{311.1f,  195, 22.6f},{427.6f,  184.1f, 37.1f} ,{490.1f, 182.1f, 169.3f}, {595.2f,  168.1f, 179.8f}, {695.7f,177.6f, 179.8f}, {823.8f, 192.6f, 126.8f},{998.8f,  170.1f, 25.6f}, {89.5f, 296.6f,  25.6f} , {155.5f,  294.6f,122.3f}, {264.6f,  299.1f, 152.3f}, {416.1f,  302.6f, 15.5f}, {537.7f,  309.6f,  23.7f}, {595.7f, 282.1f, 171.5f}, { 698.2f, 294.6f, 161.1f}, {884.8f,  283.6f, 18}, { 992.3f,  296.6f,  22.5f}, {41.5f,  405.6f, 116.9f}, 
{ 150,  411.6f,  149.2f}, {302.6f,  413.6f, 16.9f}, {424.1f,  421.1f,  16.9f} ,{482.6f, 395.6f, 164.7f},{584.7f,  406.6f, 163.5f}, {733.2f,  421.1f,  114.6f}, {881.8f, 391.1f,  16.8f},{989.3f,  402.1f, 26}, {40.5f,  79.5f, 143.7f}, {210.6f, 20  , -3}, {299.1f,  2.5f, -59.3f}, {417.1f,  12,  -28}, {534.7f, 4.5f,  11.2f}, {660.2f,  17,  -0.3f}, {783.2f,  43,  19.9f},{896.3f,  66.5f,  48.9f}, { 0  ,  0  ,  0},

 {33.5f, 175.1f,141.2f},{131,  165.1f, 174.5f} ,{303.1f,  152,  3.3f},{406.6f,  159,-18.3f} ,{502.6f,  -2.5f,  -65.8f}, {650.2f,  37.5f,  -5.6f},{774.2f,  73.5f, 29.4f},{895.8f , 64.5f, 17.4f} ,{0  ,  0  ,  0}},

{{86.5f ,  51.5f,  1.5f} ,  
{198.6f,  60,  -6.7f}, {304.1f,  67.5f, 35.8f}, {381.1f,  50.5f, 132.8f}, {492.2f,  66.5f, 122.6f}, {603.7f, 70,    155.1f}, {755.2f,  67.5f,  36.9f}, {877.8f,  46,   17.2f}, {988.3f,  65,    25.9f}, {34.5f, 181.1f, -176.1f}, {187.1f, 207.6f, 54.1f},
{298.6f,  209.1f, 57.6f}, {419.1f,  201.6f,  46.6f}, {501.7f,  178.1f, 148.9f}, {606.7f, 178.1f,  165.6f}, {709.6f,  179.1f, 155.4f}, {836.8f,  190.1f,  90.2f}, {988.8f, 165.1f,    2.7f}, 
{85.3f , 284.8f, -13.9f},{197.1f,  298.1f, 21.3f}, {265.6f,  290.6f,-166},  {399.1f,  321.6f, 50.8f}, {521.7f, 322.6f,   50.8f}, {606.2f,  291.1f, 162.9f}, {706.7f,  292.1f, 168.6f}, {877.5f,  278.3f,  2.6f}, {1004.6f, 280.8f,2.6f}, {84.5f , 403.1f,  21.1f},
{149  , 406.6f,  -174.9f}, {287.1f, 435.6f, 65.3f},  {409.6f,  433.6f, 52.6f}, {492.2f,  405.1f, 167.4f}, {596.7f,  404.6f, 167.4f}, {738.7f, 412.1f,57.7f},  {822.8f,  404.1f, 164}    ,{936.3f,  405.6f, -179.8f},{34.5f,  73.5f,  175}   , {213.6f, 31.5f,  18.7f}, {302.1f,  19,  -37.3f}, {410.6f,  22,  -43.2f}, 
{513.2f, 12,    -71.7f}, {650.2f, 34,  -13.4f}, {774.2f,61.5f,  1.4f}, {891.8f,67.5f,  21.1f}, {0,0,0},  {38.5f, 175.6f, 154.1f}, {144.5f, 183.6f,  144.2f}, { 294.1f,157,   -0.1f},{406.1f,  176.1f,  -21.1f},
{513.2f, 12,    -71.7f}, {650.2f, 34,  -13.4f}, {774.2f,61.5f,  1.4f},  {891.8f,67.5f,  21.1f},  {0,0,0}
},

{{91 , 61.5f,   14.3f},{200.6f,  54,  -16.8f} ,{ 296.1f,  73,   67.7f},{ 374.1f,  57.5f, 156.7f }, {477.6f,  59,  174.9f}, {597.2f, 63,  -177.3f} , {749.7f, 73, 59.9f}, {874.3f,  58.5f, 42.9f} ,  {1002.3f, 34.5f, -10.2f} ,{100, 180.1f, -13.3f},{183.6f, 188.1f, 2.9f}, 
{293.6f, 201.1f, 56.8f},{426.6f, 190.6f, 13.3f}, {538.2f, 197.6f, 34.6f}  , {661.2f, 177.1f, 74},   {753.2f,  181.1f, -15.7f}, {872.8f,  163, -34.5f}, {992.8f,  173.1f, 12.5f}, 
{ 88, 279.6f,  -18.7f},{208.6f,  257.6f, -18.7f},{325.6f, 295.6f,   3},    {415.6f,  299.1f,   3}   , {527.7f,  310.1f,  47.5f}, {657.2f,  290.1f,  77.7f}, {761.2f,  294.6f,  -10.3f},
 
 {883.3f,  287.6f, 3.2f},{992.8f,  280.6f,-13}, {101.5f, 374.1f, -13},{210.6f,  415.1f, 11.7f}, {299.1f, 413.1f, 0}, {416.6f,  415.1f, 38.9f}, {443.3f, 402.1f,  81.6f}, {638.7f,  406.1f,  -14.5f}, {742.7f, 417.6f,65.9f},
 {881.8f,  401.1f, 7.4f}, {992.8f,  394.1f, -14.3f},{47,76,98.7f}, {211.6f,  21,  3},  {302.1f, 5.5f,  -40.1f}, {411.1f, 15,  -54.2f}, {522.2f,  2.5f,  -54.2f}, {650.2f,  32.5f,  -0.3f}, 
 { 771.7f,73.5f,  17.4f}, {875.8f,  67,  26.1f}, {0,  0,  0},
{33.5f , 176.1f, 111.2f},{155,  175.1f,  81.5f}, {818.6f, 150.5f, 18},   {403.1f, 156,   -31}, {524.1f,15 ,  -54.2f} , {637.1f,  15, -54.2f} , {750.1f,  15, -54.2f}, {863.1f,  15, -54.2f}, {0,  0,  0}}};
	    
		/// <summary>
		/// Places the hero at initialX and at the y given in theCenter[1]. It sets the 77 × 62 size
		/// before SetPhysicalBody, because both bodies and the joint are sized from m_dimensions.
		/// It then resets the flags and picks the 30 or 60 fps timings.
		/// </summary>
		public Hero(float[] theCenter){
			initialX = 100 - (Game.isHomeScreenVisible ? 20 : 0);
			m_centre.x = initialX;
			m_centre.y = theCenter[1];
			
			prevValue.x = m_centre.x;
			prevValue.y = m_centre.y;
			prevValueCounter = 0;
			
			m_dimensions.x = 77;
			m_dimensions.y = 62;
			currentSpeed = 5.472f;
			m_angle = 0;
			m_type = 0; //being player
			
			SetPhysicalBody(ref GameController.gameInstance.m_world);
			
			sliding = true;
			m_contacting = false;
			numberInContact = 0;
			slidingCounter = 0; 
			gmRope = null;
			holdingRope = false;
			
			// Normal mode gives 12 × 0.76 × 0.9 = 8.208. When kidsModeEnabled is not 0 the cap is
			// 10 × 0.76 × 0.9 = 6.84. The starting speed of 5.472 lies below both.
			maxSpeed = (Game.kidsModeEnabled == 0 ? 12.0f : 10.0f) * 0.76f * 0.9f;
			originalSpeed = currentSpeed;
			
			imgIdx = 1;
			state = 1;
			changeToRunFromJump = false;
			changeState = -1;			
			counter = 0;
			// At 30 fps each animation uses half the ticks it uses at 60 fps, so every cycle takes
			// the same real time. The magnet pulse likewise starts at 300 or 600.
			if(!RenderingEngine.frameRate60){
				frameSpeed = 5;
				magnetCounter = 300;
				heroFrameSpeedRunning = 3.0f;
			}
			else{
				frameSpeed = 10; //this is the speed of all the cycles
				magnetCounter = 600;
				heroFrameSpeedRunning = 6.0f;
			}
			showGun = false;
			showGunCounter = 0;
			heroLeftShoot = false;
			heroLeftShootCounter = 0;
			
			lastBulletImagePositionShown = 0;
			positionRightOfHeroAtTimeOfDeath = false;
			
			m_centreDuringFalling = 0;
			
			powerSpeed = 15.84f;
			
			throwDarkHero = false;
			throwDarkHeroCounter = 0;
			m_centre_darkHero.x = m_centre.x;
			m_centre_darkHero.y = m_centre.y;
			
			offTheGround = 0;
			
			angleAtTimeOfDeath = 0;

			jumpType = 0; 
			
			avatar = Game.characterType;
			
			slideType = 0;
		}
		
		/// <summary>
		/// Builds both dynamic bodies with fixed rotation and this hero as userData. The head is a
		/// 22 × 68.2 pixel box tagged 1, centred 41 pixels above m_centre.y, with gravity scale 0.
		/// The main body's origin sits 11 pixels left of and 31 pixels below m_centre. It holds a
		/// 22 × 62 box tagged 0 spanning m_centre.x ± 11, a foot sensor tagged 2 and a front sensor
		/// tagged 14. The contact methods compare featureHero and fixtureSide against the values 0,
		/// 1 and 14 used here.
		/// </summary>
		public void SetPhysicalBody(ref b2World world){
			b2BodyDef bodyDef = new b2BodyDef();
			
			bodyDef.type = b2BodyType.b2_dynamicBody;
			bodyDef.position.Set( (m_centre.x ) / Common.PTM_RATIO,
						             ( m_centre.y + m_dimensions.y / 2 + 10) / Common.PTM_RATIO);	
			bodyDef.fixedRotation = true;
			bodyDef.userData = this;
			bodyDef.gravityScale = 0;
			
			m_bodyHead = world.CreateBody (bodyDef);
			
			b2PolygonShape polygonShape = new b2PolygonShape ();
			// Half extents are 77 / 7 = 11 pixels and 1.1 × 62 / 2 = 34.1 pixels, divided by
			// PTM_RATIO to turn pixels into physics units.
			polygonShape.SetAsBox((m_dimensions.x / (Common.PTM_RATIO * 7)), 1.1f * m_dimensions.y / (Common.PTM_RATIO * 2));
			
			b2FixtureDef circleDef = new b2FixtureDef ();
			circleDef.shape = polygonShape;
			circleDef.density = 0.0001f;
			circleDef.friction = 0.0f;
			circleDef.restitution = 0.00f;
			circleDef.userData = 1;
			circleDef.isSensor = false;
			m_bodyHead.CreateFixture (circleDef);
			
			// The same body definition is reused for the main body, so gravity is switched back on
			// here; the main body alone falls and drags the head along through the joint.
			bodyDef.gravityScale = 1;
			
			bodyDef.type = b2BodyType.b2_dynamicBody;
			bodyDef.position.Set( (m_centre.x - (m_dimensions.x/7)) / Common.PTM_RATIO,
						             ( m_centre.y - m_dimensions.y / 2) / Common.PTM_RATIO);	
			bodyDef.fixedRotation = true;
			bodyDef.userData = this;
			m_body = world.CreateBody (bodyDef);
			
			polygonShape.SetAsBox((m_dimensions.x / (Common.PTM_RATIO * 7)), m_dimensions.y / (Common.PTM_RATIO * 2), 
						new b2Vec2(m_dimensions.x / 7 / Common.PTM_RATIO, m_dimensions.y /2 / Common.PTM_RATIO), 0);
			
			circleDef.shape = polygonShape;
			circleDef.density = 2.6f;
			circleDef.friction = 0.0f;
			circleDef.restitution = 0.00f;
			circleDef.userData = 0;
			circleDef.isSensor = false;
			m_body.CreateFixture (circleDef);
			
			// The foot sensor is 9.6 × 19.2 pixels, centred 2.4 pixels behind the body origin,
			// which puts it about 13.4 pixels behind m_centre.x at the bottom of the main box.
			polygonShape.SetAsBox(4.8f / (Common.PTM_RATIO), 9.6f / (Common.PTM_RATIO), 
						new b2Vec2(-2.399952f / (Common.PTM_RATIO), 0), 0);
			
			circleDef.shape = polygonShape;
			circleDef.isSensor = true;
			circleDef.density = 0.0001f;
			
			b2Fixture footFixture = m_body.CreateFixture(circleDef);
			footFixture.UserData = 2;
			
			// Anchor A is the bottom centre of the main box. Anchor B lies 36 pixels, that is (62
			// + 10) / 2, below the head's centre. The motor turns at up to 360 degrees per second
			// with at most 60 torque, and the limit keeps the relative angle within ±135 degrees.
			b2RevoluteJointDef jDef = new b2RevoluteJointDef();
			jDef.BodyA = m_body;
			jDef.BodyB = m_bodyHead;
			jDef.CollideConnected = false;
			jDef.localAnchorA.Set(m_dimensions.x / (Common.PTM_RATIO * 7), 0 / Common.PTM_RATIO);
			jDef.localAnchorB.Set(0, (-m_dimensions.y - 10) / (Common.PTM_RATIO * 2));
			jDef.referenceAngle = 0;
			
			jDef.enableMotor = true; 
			jDef.maxMotorTorque = 60.0f; 
			jDef.motorSpeed = 360 * Common.DEGTORAD; 
			jDef.enableLimit = true;
			jDef.lowerAngle= -135*Common.DEGTORAD;
			jDef.upperAngle = 135*Common.DEGTORAD;
	
			m_joint = (b2RevoluteJoint)world.CreateJoint(jDef);
			
			circleDef.density = 0;
			// Front sensor: half extents of 25.7 × 44 pixels, centred 64.2 pixels right of and 40
			// pixels above the body origin, about 53 pixels ahead of m_centre.x. It lets contacts
			// with barriers and jump sensors register before the body reaches them.
			polygonShape.SetAsBox(m_dimensions.x/ (Common.PTM_RATIO * 3), 44 / (Common.PTM_RATIO), 
					new b2Vec2((m_dimensions.x) * 5 / (Common.PTM_RATIO * 6), 80 / (Common.PTM_RATIO * 2)), 0);
			circleDef.isSensor = true;
			
			footFixture = m_body.CreateFixture(circleDef);
			footFixture.UserData = 14;
		}
		
		~Hero(){
		}
		
		/// <summary>
		/// Called once per frame. It first applies a pending landing, then advances the frame
		/// choice for the current state, which may start a queued jump or slide, and then bumps
		/// counter. After that it swaps in gun frames and draws, in order, the magnet, the hero,
		/// slide dust, the hook, the speed trail, the ghost and the kick flash. Each layer sets a
		/// material pass, a quad through setVerticess and setTexCoords, and a transform, then draws
		/// a triangle strip.
		/// </summary>
		public override void Render ()
		{
			if(changeToRunFromJump){
				changeToRunFromJump = false; 
				if(state == 2 || state == 6){
					state = 1;
					imgIdx = 1;
					counter = 3;
				}
			}
			
			// Scales the cycle lengths. A jump times out at 8 × frameSpeed × 2 - 1, which is 79 at
			// 30 fps and 159 at 60 fps.
			int jumpFrames = 8;
			
			switch(state){
			case 1: 
				if(changeState == 4){ //1 for jump 3 for slide 
					GameController.gameInstance.jumpsPerformed++;
					changeState = -1;
					startActualJump();
					chooseJumpType();
					state = 2;
					if(Game.characterType == 1){
						AudioManager.instance.female_jump.pitch =(0.9f + (Common.rand.Next(6)/50f));
						AudioManager.instance.female_jump.Play();
					}
					else{
						AudioManager.instance.man_jump.pitch =(0.9f + (Common.rand.Next(6)/50f));
						AudioManager.instance.man_jump.Play();
					}
					switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
					case 1: //jump from dark top
						imgIdx = 9;
						break;
					case 2: //jump from dark bottom
						imgIdx = 14;
						break;
					default:
						imgIdx = 9; 	//from running to jump
						break;
					}
					// Set to -1 so that the increment at the end of this call starts the jump
					// timer at 0.
					counter = -1;
				}
				else if(changeState == 5){ //1 for jump 3 for slide 
					GameController.gameInstance.slidesPerformed++;
					changeState = -1;
					slidingCounter = 45; //time to complete the sliding animation
					// One slide in five (when Next(5) returns 0) gets slideType 1, which uses
					// frames 14 and 34 and is drawn spinning further down.
					slideType = (Common.rand.Next(5) == 0 ? 1 : 0);
					sliding = true;
					state = 3;
					AudioManager.instance.slide.pitch =(0.8f + (Common.rand.Next(10)/50f)); 
					AudioManager.instance.slide.Play();
					imgIdx = 11;
					counter = -1;
				}
				else{
					// The run cycle has 8 frames. counter 0..23 at 30 fps (3 ticks per frame) or
					// 0..47 at 60 fps maps to frames 1..8, then wraps to -1, which stays while
					// paused and still shows frame 1. Frames 1 and 2 are each swapped half the
					// time for the variants 35 and 36.
					imgIdx = (int)(Math.Max(counter, 0) / heroFrameSpeedRunning + 1.0f);
					if(counter >= jumpFrames * heroFrameSpeedRunning - 1){
						counter = -1;
					}
					if(imgIdx == 1 && Common.rand.Next(2) == 0){
						imgIdx = 35;
					}
					else if(imgIdx == 2 && Common.rand.Next(2)==0){
						imgIdx = 36;
					}
				}
				break;
			case 2:
				// Jump frames depend on the sign of the vertical velocity and on m_angle, which
				// AdjustPositions raises by 16 per step while rising. Rising frames go from 9 to
				// 10, or from 14 through 15 to 16 for jumpType 2, as the angle grows.
				if(m_body.m_linearVelocity.y >= 0){
					if(m_angle < 30){
						switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
						case 1: //jump from dark top
							imgIdx = 9;
							break;
						case 2: //jump from dark bottom
							imgIdx = 14;
							break;
						default:
							imgIdx = 9; 	//from running to jump
							break;
						}
					 }
					else if(m_angle < 60){
						switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
						case 1: //jump from dark top
							imgIdx = 9;
							break;
						case 2: //jump from dark bottom
							if(m_angle > 50){
								imgIdx = 15;
							}					
							else{
								imgIdx = 14;
							}
							break;
						default:
							imgIdx = 9; 	//from running to jump
							break;
						}
					}
					else{
						switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
						case 1: //jump from dark top
							imgIdx = 10;
							break;
						case 2: //jump from dark bottom
								if(m_angle < 80){
								imgIdx = 15;
							}
							else {
								imgIdx = 16;
							}
							break;
						default:
							imgIdx = 10; 	//from running to jump
							break;
						}
					}
				}
				else{
					// Falling: above 70 degrees the high frame is held; below that the frame moves
					// toward 1 or 17 for the landing. For jumpType 1 between 30 and 50 degrees,
					// imgIdx keeps its previous value.
					if(m_angle > 70){
						switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
						case 1: //jump from dark top
							imgIdx = 10;
							break;
						case 2: //jump from dark bottom
							imgIdx = 16;
							break;
						default:
							imgIdx = 10; 	//from running to jump
							break;
						}
					}
					else{
						switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
						case 1: //jump from dark top
							if(m_angle < 30){
								imgIdx = 1;
							}
							else if(m_angle > 50){
								imgIdx = 10;							
							}
							break;
						case 2: //jump from dark bottom
							if(m_angle > 45){
								imgIdx = 16;
							}					
							else{
								imgIdx = 17;
							}
							break;
						case 3: //jump from dark bottom
								imgIdx = 1;
							break;
						case 0:{
								if(m_angle < 30){
									imgIdx = 1;
								}
								else if(m_angle < 60){
									
										imgIdx = 17;
								}
								else {
									imgIdx = 1;
								}
								break;
							}
						case 4:
						case 5:
						case 6:
								imgIdx = 1;
								break;
						default:
							imgIdx = 1; 	//from running to jump
							break;
						}
					}
				}
				// Timeout in case no landing arrives: 79 counts at 30 fps or 159 at 60 fps, after
				// which the hero is put back to running with the angle cleared.
				if(counter >= jumpFrames * frameSpeed * 2 - 1){
					state = 1;
					imgIdx = 1;
					counter = 3;
					m_angle = 0;
				}
				break;
			// i shifts the slide thresholds by 11 at 60 fps. Worked example for slideType 0: with
			// slidingCounter below 34 - i and m_angle 40, imgIdx is 12 + 50 × 3 / 90 = 13. With
			// m_angle 0 it would be 15, which is clamped to 14.
			case 3:
				float i = 11;
				
				if(!RenderingEngine.frameRate60){
					i = 0.0f;
				}
				
				if(slideType == 0){
					imgIdx = (int)(11 + (counter * 4) / (jumpFrames * frameSpeed * 1.0f));
					if(slidingCounter >= 34 - i && m_angle < 25){
						imgIdx = 11;
					}
					else if(slidingCounter < 34 - i && m_angle < 70){
						imgIdx = (int)(12 + (90 - m_angle) *3 / 90);
					}
					else{
						imgIdx = 12;
					}
					if(imgIdx >= 14){
						imgIdx = 14;
					}
				}
				else{
					if(slidingCounter >= 42 - i && m_angle < 25){
						imgIdx = 14;
					}
					else if(slidingCounter < 34 - i && m_angle < 25){
						imgIdx = 14;					
					}
					else{
						imgIdx = 34;										
					}				
				}
				// A jump request made during a slide waits until imgIdx reaches 12. Here
				// chooseJumpType runs before startActualJump, and the counter starts at 0, not -1.
				if(changeState == 4 && imgIdx >= 12){
					GameController.gameInstance.jumpsPerformed++;
					changeState = -1;
					chooseJumpType();
					startActualJump();
					state = 2;
					if(Game.characterType == 1){
						AudioManager.instance.female_jump.pitch = (0.9f + (Common.rand.Next(6)/50f));
						AudioManager.instance.female_jump.Play();
					}
					else{
						AudioManager.instance.man_jump.pitch = (0.9f + (Common.rand.Next(6)/50f));
						AudioManager.instance.man_jump.Play();
					}
					switch(jumpType){ 	//0 - normal jump, 1 - jump from dark top, 2 - jump from dark bottom
					case 1: //jump from dark top
						imgIdx = 9;
						break;
					case 2: //jump from dark bottom
						imgIdx = 14;
						break;
					default:
						imgIdx = 9; 	//from running to jump
						break;
					}
					counter = 0;
					m_angle = 0;
					slidingCounter = 0; 
					sliding = false;
				}
				else{
					// j sets the slide length. counter ≥ 8 × 4.8 - 1 = 37.4 at 60 fps, or 8 × 2.8
					// - 1 = 21.4 at 30 fps, ends the slide and zeroes slidingCounter, even if
					// AdjustPositions has not finished counting it down.
					float j = 4.8f;
					if(!RenderingEngine.frameRate60){
						j = 2.8f;
					}
					
					if(counter >= jumpFrames * j - 1){
						slidingCounter = 0; 
						sliding = false;
						state = 1;
						imgIdx = 1;
						counter = -1;
						m_angle = 0;
					}
				}
				break;
			// Every rope threshold doubles at 60 fps. Frames 2, 3 and 4 play first. Between 24 and
			// 31 the counter jumps to a random 30..69, and counter / 6 then picks the frame. For
			// example, 45 / 6 = 7 gives frame 16 and 72 / 6 = 12 gives frame 15. A quotient of 13
			// or more sends the counter back to 10 with frame 4, so the swing repeats.
			case 6:
				if(holdingRope){
					if(counter < 2 * (!RenderingEngine.frameRate60 ? 1 : 2)){
						imgIdx = 2;
					}   // setting the initial image of hero on rope
					else if(counter < 10 * (!RenderingEngine.frameRate60 ? 1 : 2)){
						imgIdx = 3;
					
					}
					else {
						if(counter < 24 * (!RenderingEngine.frameRate60 ? 1 : 2)){ 
							imgIdx = 4;
						}	//repeating from here
						else if(counter < 31  * (!RenderingEngine.frameRate60 ? 1 : 2)){
							counter = (30 + Common.rand.Next(40)) * (!RenderingEngine.frameRate60 ? 1 : 2); //we dont want any image between 19 and 18,
						}											//replacing it with some random between 20 to 30 
						if(counter >= 30  * (!RenderingEngine.frameRate60 ? 1 : 2)){
							switch(counter / (6 * (!RenderingEngine.frameRate60 ? 1 : 2))){ // position may increase if heros speed increases, its a guess
								case 5: case 6:			// showing legs upward facing left
									imgIdx = 14; break;
								case 7:		//left facing head but arms visible
									imgIdx = 16; break;
								case 8:			//showing legs upward facing left
									imgIdx = 14; break;
								case 9: case 10:			//showing one arm
									imgIdx = 15; break;
								case 11:			//normal
									imgIdx = 17; break;
								case 12:			//normal
									imgIdx = 15; break;	
								default:			//normal
									counter = 10  * (!RenderingEngine.frameRate60 ? 1 : 2); imgIdx = 4; break;
							}
						}  					
					} 
				}
				else{
					// In state 6 after letting go of the rope: frame 5 until counter 15, then
					// frame 6. This limit is not doubled at 60 fps.
					if(counter < 15){
						imgIdx = 5;	
					}
					else{
						imgIdx = 6;
					}			
				}
			break;
			// Dying frames run from 10 to 13. At 30 fps the frame is 10 + counter × 15 / 40, so
			// counter 8 already reaches 13, and the cap holds it there.
			case 8:
				imgIdx = (int)(10 + (counter * 15) / (jumpFrames * frameSpeed * 1.0f));
				
				if(imgIdx > 13){
					imgIdx = 13;
				}
				break;
			}
			
			//Incrementing counter
			if(!GameController.gamePaused && !GameController.gameOver){
				counter++;
				// powerNumber 0 also satisfies % 5 == 0, % 7 == 0 and % 17 == 0. Tests in this
				// class that have no powerNumber != 0 guard therefore treat 0 like those power
				// values.
				if(GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn){
					counter++;
				}
			}
			
			//		Showing gun images
			if(showGunCounter > 0 && state != 6 && state != 8){
				if(lastBulletImagePositionShown != 0) {
					if(imgIdx == 1 || imgIdx == 5 || imgIdx == 9 || imgIdx == 11 || imgIdx == 15) {
						if(lastBulletImagePositionShown != 1 && lastBulletImagePositionShown != 5 && lastBulletImagePositionShown != 9 && lastBulletImagePositionShown != 11 
						   && lastBulletImagePositionShown != 15) {
							lastBulletImagePositionShown = 0;	
							showGunCounter = 0;
						}
					}
				}
				if(showGunCounter > 0){
				// heroLeftShoot selects replacement frames 18 to 25, otherwise 26 to 33. Every
				// replacement records the frame it replaced in lastBulletImagePositionShown and
				// uses up one showGunCounter.
				if(heroLeftShoot){
					if(state == 2){
						if(imgIdx == 15){
							lastBulletImagePositionShown = imgIdx;
							imgIdx = 24;
							showGunCounter--;
						}
						else if(imgIdx == 16){
							lastBulletImagePositionShown = imgIdx;
							imgIdx = 25;
							showGunCounter--;
						}
						else if(imgIdx == 9){
							lastBulletImagePositionShown = imgIdx;
							imgIdx = 20;
							showGunCounter--;
						}
						else if(imgIdx == 10){
							lastBulletImagePositionShown = imgIdx;
							imgIdx = 21;
							showGunCounter--;
						}
					}
					else if(imgIdx == 1 || imgIdx == 5){
						lastBulletImagePositionShown = imgIdx;
						imgIdx = 18;
						showGunCounter--;
					}
					else if(imgIdx == 2 || imgIdx == 6){
						lastBulletImagePositionShown = imgIdx;
						imgIdx = 19;
						showGunCounter--;
					}
					else if(imgIdx == 11){
						lastBulletImagePositionShown = imgIdx;
						imgIdx = 22;
						showGunCounter--;
					}
					else if(imgIdx == 12){
						lastBulletImagePositionShown = imgIdx;
						imgIdx = 23;
						showGunCounter--;
					}
				}
				else{
					// While jumping with jumpType 0, 1 or 2, frames 15, 16, 9 and 10 map to 32,
					// 33, 28 and 29. Other jump frames are left alone.
					if((jumpType == 1 || jumpType == 2 || jumpType == 0) && state == 2){	
							if(imgIdx == 15){
								lastBulletImagePositionShown = imgIdx;
								imgIdx = 32;
								showGunCounter--;
							}
							else if(imgIdx == 16){
								lastBulletImagePositionShown = imgIdx;
								imgIdx = 33;
								showGunCounter--;
							}
							else if(imgIdx == 9){
								lastBulletImagePositionShown = imgIdx;
								imgIdx = 28;
								showGunCounter--;
							}
							else if(imgIdx == 10){
								lastBulletImagePositionShown = imgIdx;
								imgIdx = 29;
								showGunCounter--;
							}
					}
				
				else if(imgIdx == 1 || imgIdx == 5){
					lastBulletImagePositionShown = imgIdx;
					imgIdx = 26;
					showGunCounter--;
				}
				else if(imgIdx == 2 || imgIdx == 6){
					lastBulletImagePositionShown = imgIdx;
					imgIdx = 27;
					showGunCounter--;
				}
				else if(imgIdx == 11){
					lastBulletImagePositionShown = imgIdx;
					imgIdx = 30;
					showGunCounter--;
				}
				else if(imgIdx == 12){
					lastBulletImagePositionShown = imgIdx;
					imgIdx = 31;
					showGunCounter--;
				}
				}
				}
				if(showGunCounter <= 0){
					showGunCounter = 0;
				}
			}
			
			// Magnet layer, drawn when powerNumber % 7 == 0 and the hero is not dying. The table
			// position minus the frame's cell corner in the 9-wide, 113-pixel grid gives the
			// magnet's place inside the frame. That offset is scaled from 113 pixels to the 77 ×
			// 93 quad and anchored at the hero's screen position.
			if(GameController.gameInstance.powerNumber % 7 == 0 && state != 8){
				//enabling the shader
				RenderingEngine.rdrEngine.setMaterialPass(26);

				//setting the textures in a shader
				
				float inttl = m_dimensions.x * 64f/226f; //64f instead of 64 as it gives float division
				float intw = m_dimensions.y * 1.5f * 64f/226f;
				
				GameController.setVerticess(-inttl, -intw, -0.5f, inttl, -intw, -0.5f, -inttl, intw, -0.5f, inttl, intw, -0.5f);
				GameController.setTexCoords(0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 1.0f,1.0f, 1.0f);
				
				int x = (imgIdx - 1) % 9;
				int y = (imgIdx-1) / 9;
				
				// Rope frames come from a different sheet, so their rows start 36 further down the
				// table. For example, rope frame 4 reads row 4 + 36 - 1 = 39.
				int imgIdxInMagnetPosition = ((state != 6) ? (imgIdx) :  (imgIdx + 36));
				float xtl = (magnetPosition[avatar, imgIdxInMagnetPosition - 1 ,0] - (x) * 113) * m_dimensions.x / 113;
				float ytl = (113 - (magnetPosition[avatar, imgIdxInMagnetPosition - 1 ,1] - y * 113) - m_dimensions.y / 2 - 5) * m_dimensions.y * 1.5f / 113;
				
				xtl += initialX - m_dimensions.x/4;
				ytl += (m_centre.y + m_dimensions.y / 2 - 5);
				if(state == 6)
					ytl += 15;
				//creating transformation matrix 
				GameController.rotation.eulerAngles = new Vector3(0, 0, -magnetPosition[avatar, imgIdxInMagnetPosition - 1, 2]);
				Matrix4x4 transformation = Matrix4x4.TRS (new Vector3(xtl, ytl, 0), GameController.rotation, new Vector3(1, 1, 1));
				GL.MultMatrix (transformation);
				
				GL.Begin (GL.TRIANGLE_STRIP);
				GL.Color(GameController.renderColorObject);
				GameController.globalGLDraw ();
				GL.End ();
				
				// Second magnet quad: a quarter of the size, turned 30 degrees further, moved 12
				// units along its own x axis, and scaled by (magnetCounter % 40) / 160 + 0.25,
				// which pulses between 0.25 and about 0.49 every 40 counts.
				RenderingEngine.rdrEngine.setMaterialPass(30);

				GameController.setVerticess(-inttl /4, -intw /4, -0.5f, inttl/4, -intw /4, -0.5f, -inttl /4, intw /4, -0.5f, inttl /4, intw /4, -0.5f);
				GameController.rotation.eulerAngles = new Vector3(0, 0, -magnetPosition[avatar, imgIdxInMagnetPosition-1,2] + 30);
				
				
				transformation = Matrix4x4.TRS (new Vector3(xtl , ytl, 0), GameController.rotation, new Vector3(1, 1, 1));
				
				Matrix4x4 transformation1 = Matrix4x4.TRS (new Vector3(12, 0 , 0), Quaternion.identity, new Vector3((magnetCounter % 40)/(160.0f) + 0.25f, (magnetCounter % 40)/(160.0f)  + 0.25f, 1));
				GL.MultMatrix (transformation * transformation1);
				
				//drawing
				GL.Begin (GL.TRIANGLE_STRIP);
				
				GL.Color(Color.white);
				GameController.globalGLDraw ();
				GL.End ();
				
				// The pulse counts down only while play is running, and wraps to 400 at zero.
				if(!GameController.gamePaused && !GameController.gameOver){
					magnetCounter--;
				}
				if(magnetCounter <= 0){
					magnetCounter = 400;
				}
			}
			
			// Blink after a lost life. Alpha drops to 0 on one frame in 4 while the counter is
			// above 100, two in 6 between 60 and 100, and two in 8 below 60, so the blinking slows
			// over time; counts of exactly 60 and 100 never blink. As the run-fast power ends, its
			// last 49 counts blink one frame in 4.
			if(throwDarkHero && throwDarkHeroCounter != 0){
				float scolor = 1.0f;
				if(throwDarkHeroCounter > 100 && throwDarkHeroCounter % (4) == 0){
					scolor = 0.0f;
				}
				else if(throwDarkHeroCounter < 100 && throwDarkHeroCounter > 60 && (throwDarkHeroCounter % (6) == 0 || throwDarkHeroCounter % (6) == 1)){
					scolor = 0.0f;
				}
				else if(throwDarkHeroCounter < 60 && (throwDarkHeroCounter % (8) == 0 || throwDarkHeroCounter % (8) == 1)){
					scolor = 0.0f;
				}
				if(scolor < 0){
					scolor = 0.1f;
				}
				
				GameController.setColor(1.0f, 1.0f, 1.0f, scolor);
			}
			else if(GameController.gameInstance.powerRunFastCounter < 50 && GameController.gameInstance.powerRunFastCounter > 0){
				float scolor = 1.0f;
				if(GameController.gameInstance.powerRunFastCounter % 4 == 0){
					scolor = 0.0f;
				}
				
				GameController.setColor(1.0f, 1.0f, 1.0f, scolor);
			}
			else{
				GameController.setColor(1.0f, 1.0f, 1.0f, 1.0f);
			}
			
			// Rope and dying frames come from a 1024 × 256 sheet on pass 10; all other frames come
			// from a 1024 × 512 sheet on pass 3.
			if(state != 6 && state != 8){
				RenderingEngine.rdrEngine.setMaterialPass(3);
			}
			else{
				RenderingEngine.rdrEngine.setMaterialPass(10);
			}
			
			//creating transformation matrix
			GameController.setVerticess(0, -m_dimensions.y / 2, -0.5f, m_dimensions.x, -m_dimensions.y / 2, -0.5f, 0, m_dimensions.y, -0.5f, m_dimensions.x, m_dimensions.y, -0.5f);
			// Frames 1 to 9 fill row 0 and 10 to 18 fill row 1, counted from the top. For example,
			// imgIdx 11 is column 1, row 1: u runs from 113/1024 to 226/1024 and v from (512 -
			// 226)/512 to (512 - 113 - 1)/512, with one texel trimmed from the top edge.
			int x1= (imgIdx - 1)%9;
			int y1 = (imgIdx - 1)/9;
			float inttl1 = 113;
			float frameHeight = 113;
			float texWidth = 1024;
			float texHeight = ((state == 6 || state == 8)? 256 : 512);
			
			GameController.setTexCoords(x1 * inttl1 /texWidth, (texHeight - (y1 + 1) * frameHeight) / texHeight, (x1 + 1) * inttl1 / texWidth, (texHeight - (y1 + 1) * frameHeight) /texHeight,
			                            x1 * inttl1 / texWidth, (texHeight - (y1) * frameHeight - 1) / texHeight, (x1 + 1)  * inttl1 / texWidth, (texHeight - (y1) * frameHeight - 1) /texHeight);
			
			// The hero quad is anchored at initialX - 19.25 and m_centre.y + 26, and spans -31 to
			// 62 vertically around that point.
			float xtl1 = (initialX - m_dimensions.x / 4); 
			float ytl1 = (m_centre.y + m_dimensions.y / 2 - 5);
			
			float theAngle = 0;

			if(state == 8){
				xtl1 += (m_centreDuringFalling - m_centre.x);
			}
			if(state == 6)
				ytl1 += 15;
			
			if(state == 8 ){
				if(angleAtTimeOfDeath <= 60 && angleAtTimeOfDeath >= -60){
					theAngle += angleAtTimeOfDeath;
				}
			}
			else if(state == 3 && slideType == 1 && m_angle > 25){
				GameController.setVerticess(-m_dimensions.x / 2, -m_dimensions.y * 0.75f, -0.5f, 
				                         m_dimensions.x / 2, -m_dimensions.y * 0.75f, -0.5f, -m_dimensions.x / 2, m_dimensions.y * 0.75f, -0.5f, 
				                         m_dimensions.x / 2, m_dimensions.y * 0.75f, -0.5f);  
				xtl1 += m_dimensions.x / 2;
				ytl1 += -5;
				
				float slideAngleFrameSpeed = 45;
				if(!RenderingEngine.frameRate60){
					slideAngleFrameSpeed = 90;
				}
				theAngle += (45 - slidingCounter) * -slideAngleFrameSpeed; 
			}
			
			GameController.rotation.eulerAngles = new Vector3(0, 0, theAngle); 
			Matrix4x4 heroTransformation = Matrix4x4.TRS (new Vector3(xtl1, ytl1, 0), GameController.rotation, new Vector3(1, 1, 1));
			
			//setting the transformation matrix
			GL.MultMatrix (heroTransformation);			
			GL.Begin (GL.TRIANGLE_STRIP);
			GL.Color(GameController.renderColorObject);
			GameController.globalGLDraw ();
			GL.End ();
			
			//Show sliding
			if(sliding && slidingCounter > 31 && numberInContact != 0 && state == 3){
				
      		    GameController.setColor(1.0f, 1.0f, 1.0f, 0.6f);
				
				RenderingEngine.rdrEngine.setMaterialPass(28);
				float intw = m_dimensions.x / 2;
				float inth = m_dimensions.y * 1.5f / 2;
				
				GameController.setVerticess(-20, 0, -0.5f, 20f, 0f, -0.5f, -20f, 20f, -0.5f, 20f, 20f, -0.5f);			
				
				int x = ((45-slidingCounter)/4) % 7;
				int x2 = x % 4;
				int y = x / 4;
				float inttl = 64;
				float intw1= 64;
				float c1 = 256;
				float c2 = 128;
				
				GameController.setTexCoords(x2 * inttl / c1,(c2 - (y + 1) * intw1) / c2, (x2 + 1) * inttl / c1, (c2 - (y + 1) * intw1) / c2,
				                            x2 * inttl / c1, (c2 - (y) * intw1) / c2, (x2 + 1)  * inttl / c1, (c2 - (y) * intw1) / c2);
				
				float xtl = (initialX - 20);
				float ytl = (m_centre.y - 38);
				
				GameController.rotation.eulerAngles = new Vector3(0, 0, 0); 
				Matrix4x4 dustTransformation = Matrix4x4.TRS (new Vector3(xtl , ytl , 0), GameController.rotation, new Vector3(3, 4, 1));
				GL.MultMatrix (dustTransformation);
				GL.Begin (GL.TRIANGLE_STRIP);
				GL.Color(GameController.renderColorObject);
				GameController.globalGLDraw ();
				GL.End ();
			}
			
			//Show hook motion
			if(numberInContact != 0 && state == 1 && ((((counter - 1 )/ 2) %4)) != 0 && (((counter - 1) / 2) % 4) != 3){
				
				RenderingEngine.rdrEngine.setMaterialPass(12);
				
				GameController.setVerticess(-15,-15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);			
				
				int x = (counter+1-1) % 2;
				float inttl = 64;
				float intw= 64;
				float c1 = 256;
				
				GameController.setTexCoords(x * inttl / c1,0, (x + 1) * inttl / c1, 0, x * inttl / c1, 1, (x + 1)  * inttl / c1, 1);
				
				float xtl = 0;
				float ytl = 0;
				
				if(((counter-1)/2)%4 == 2){
					xtl += (initialX + 10);
					ytl += (m_centre.y - 2);
				}
				else{
					xtl += (initialX + 21);
					ytl += (m_centre.y - 2);
				}
				
				GameController.setColor(0.7f, 0.7f, 0.7f, 0.7f);
				GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
				Matrix4x4 transformation = Matrix4x4.TRS (new Vector3(xtl , ytl , 0), GameController.rotation, new Vector3(1, 1, 1));
				GL.MultMatrix (transformation);
				GL.Begin (GL.TRIANGLE_STRIP);
				GL.Color(GameController.renderColorObject);
				GameController.globalGLDraw ();
				GL.End ();
			}
			
			// Speed trail during the run-fast power or a head start. The width is 200 + 30 ×
			// powerUpsStatus[5], or 250 for a head start; powerRunFastCounter is subtracted from
			// it, the result is reduced mod 5 and offset by 60. Below 40 counts the cell advances
			// half as often. The puff sits 3.5 × theCounter1 pixels behind the hero, scaled by x +
			// 61.
			if(GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn){
				GameController.setColor(1.0f, 1.0f, 1.0f, 0.5f);
				int swidth = 200 + 30 * Common.powerUpsStatus[5];
				
				if(GameController.gameInstance.headStartOn){
					swidth = 250;
				}
				
				int theCounter1 = 0;
				if(swidth/2 > GameController.gameInstance.powerRunFastCounter){
					theCounter1 = swidth - GameController.gameInstance.powerRunFastCounter ;
				}
				else{
					theCounter1 = 0 + (swidth - GameController.gameInstance.powerRunFastCounter); 
				}
				
				theCounter1 = 60 + (theCounter1 % 5);
				
				//enabling the shader
				RenderingEngine.rdrEngine.setMaterialPass(32);
				
				//setting the textures in a shader
				
				GameController.setVerticess(-7.5f, -7.5f, -0.5f, 7.5f, -7.5f, -0.5f, -7.5f, 7.5f, -0.5f, 7.5f, 7.5f, -0.5f);
				
				int x = theCounter1 / (GameController.gameInstance.powerRunFastCounter >= 40 ? 1 : 2) % 5;
				int x2 = x % 4;
				int y = (x / 4);
				float inttl = 64;
				float intw = 64;
				float c1 = 256;
				float c2 = 128;
				
				GameController.setTexCoords(x2 * inttl / c1,(c2 - (y + 1) * intw) / c2, (x2 + 1) * inttl / c1, (c2 - (y + 1) * intw) / c2,
				                            x2 * inttl / c1, (c2 - (y) * intw) / c2, (x2 + 1)  * inttl / c1, (c2 - (y) * intw) / c2);
				float xtl = initialX - m_dimensions.x/4 + m_dimensions.x/2 - 3.5f * theCounter1;
				float ytl = (m_centre.y + m_dimensions.y / 2 - 5);
				
				GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
				Matrix4x4 transformation2 = Matrix4x4.TRS (new Vector3(xtl, ytl, 0), GameController.rotation, new Vector3(x + 1 + 60, x + 1 + 60, 1));
				GL.MultMatrix (transformation2);
				GL.Begin (GL.TRIANGLE_STRIP);
				GL.Color(GameController.renderColorObject);
				GameController.globalGLDraw ();
				GL.End ();
				
			}
			
			// The ghost is drawn only for the first 45 of its 120 counts.
			if(throwDarkHeroCounter > 75){	
				RenderDarkHero();		
			}
			
			// The kick flash lasts while counter is at most 6 (12 at 60 fps) after the fall
			// begins; in any other state the flag is cleared at once.
			if(kickEffect && state == 8){
				if(counter <= 6 * (!RenderingEngine.frameRate60 ? 1 : 2)){ //used 6 so that the time of effect is minimum 14 so that it shows at the time of falling
					kickRenderEffect();
				}
				else{
					kickEffect = false;
				}
			}
			else{
				kickEffect = false;
			}
		}
		
		/// <summary>
		/// Draws the ghost in 40% grey at 60% alpha from the 256-high sheet. Its frame is 10 + (120
		/// - throwDarkHeroCounter) × 15 / (10 × frameSpeed), capped at 13: at 30 fps, counter 117
		/// gives 10 + 45 / 50 = frame 10, and counter 110 gives 13. The hero's scroll, m_centre.x -
		/// initialX of the game's hero instance, is subtracted from the ghost's world x.
		/// </summary>
		public void RenderDarkHero()
		{
			int jumpFrames = 10;
			int imgIdxDark = (int)(10 + ((120 - throwDarkHeroCounter)) * 15 / (jumpFrames * frameSpeed * 1.0f));
			if(imgIdxDark > 13){
				imgIdxDark = 13;
			}
			
			GameController.setColor(0.4f, 0.4f, 0.4f, 0.6f);
			
			RenderingEngine.rdrEngine.setMaterialPass(10);
			
			GameController.setVerticess(0, -m_dimensions.y / 2, -0.5f, m_dimensions.x, -m_dimensions.y / 2, -0.5f, 0, m_dimensions.y, -0.5f, m_dimensions.x, m_dimensions.y, -0.5f);
			
			int x1= (imgIdxDark - 1)%9;
			int y1 = (imgIdxDark - 1)/9;
			float inttl1 = 113;
			float intw1 = 113;
			float c1 = 1024;
			float c2 = 256;
			
			GameController.setTexCoords(x1 * inttl1 /c1, (c2 - (y1 + 1) * intw1) / c2, (x1 + 1) * inttl1  / c1, (c2 - (y1 + 1) * intw1) / c2,
			                            x1 * inttl1 / c1, (c2 - (y1) * intw1 - 1) / c2, (x1 + 1)  * inttl1 / c1, (c2 - (y1) * intw1 - 1) /c2);
			
			float xtl1 = m_centre_darkHero.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX);
			float ytl1 = m_centre_darkHero.y;
			
			float theAngle = 0;

			GameController.rotation.eulerAngles = new Vector3(0, 0, theAngle); 
			Matrix4x4 transformation1 = Matrix4x4.TRS (new Vector3(xtl1, ytl1, 0), GameController.rotation, new Vector3(1, 1, 1));
			
			GL.MultMatrix (transformation1);			
			GL.Begin (GL.TRIANGLE_STRIP);
			GL.Color(GameController.renderColorObject);
			GameController.globalGLDraw ();
			GL.End ();
			
			// Repeats the kick-flash timing used in Render.
			if(kickEffect && state == 8){
				if(counter <= 6 * (!RenderingEngine.frameRate60 ? 1 : 2)){ //used 6 so that the time of effect is minimum 14 so that it shows at the time of falling
					kickRenderEffect();
				}
				else{
					kickEffect = false;
				}
			}
			else{
				kickEffect = false;
			}
		}
		
		/// <summary>
		/// Draws three 30 × 30 quads from cells 2, 1 and 0 of a 256-wide strip, placed at bulletPos
		/// plus 30 from the hero's screen anchor and rotated by m_angle. Below counter 3 the scale
		/// ramps up from 0; after that cells 2 and 1 grow by 2.5 + counter / 4, while cell 0 uses 2
		/// - counter / 4, with the rates halved at 60 fps. For example, at 30 fps and counter 2,
		/// cell 1 is scaled 0.66 × 3 = 1.98.
		/// </summary>
		public void kickRenderEffect(){
			RenderingEngine.rdrEngine.setMaterialPass(29);
			
			GameController.setVerticess(-15,-15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);			
			
			int x = 2;
			float inttl = 64;
			float intw= 64;
			float c1 = 256;
			
			GameController.setTexCoords(x * inttl / c1,0, (x + 1) * inttl / c1, 0, x * inttl / c1, 1, (x + 1)  * inttl / c1, 1);
			
			float xtl = (initialX - m_dimensions.x/4) + bulletPos.x + 30;
			float ytl = m_centre.y + bulletPos.y;
			
			if(state == 8){
				xtl+=(m_centreDuringFalling - m_centre.x);
			}
			
			float ratio = 1;
			if(counter < 3){
				ratio *= (0.33f * counter / (!RenderingEngine.frameRate60 ? 1 : 2));
			}
			ratio *= 2.5f + (counter / (4.0f * (!RenderingEngine.frameRate60 ? 1 : 2)));

			GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle); 
			Matrix4x4 transformation = Matrix4x4.TRS (new Vector3(xtl , ytl , 0), GameController.rotation, new Vector3(ratio, ratio, 1));
			GL.MultMatrix (transformation);
			GL.Begin (GL.TRIANGLE_STRIP);
			
			GL.Color(Color.white);
			GameController.globalGLDraw ();
			GL.End ();
			
			x = 1;
			
			GameController.setVerticess(-15,-15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);			
			inttl = 64;
			intw= 64;
			c1 = 256;
			
			GameController.setTexCoords(x * inttl / c1,0, (x + 1) * inttl / c1, 0, x * inttl / c1, 1, (x + 1)  * inttl / c1, 1);
			
		    xtl = (initialX - m_dimensions.x/4) + bulletPos.x + 30;
			ytl = m_centre.y + bulletPos.y;
			
			if(state == 8){
				xtl+=(m_centreDuringFalling - m_centre.x);
			}
			
			ratio = 1;
			if(counter < 3){
				ratio *= (0.33f * counter / (!RenderingEngine.frameRate60 ? 1 : 2));
			}
			
			// Alpha for cells 1 and 0 is 1 - (counter - 1) / 10 up to counter 3, then 1 - (counter
			// - 3) / 2.5. At 30 fps, counter 5 gives 0.2, so the flash fades within a few frames.
			// Cell 2 is tinted with Color.white instead.
			if(counter <= 3){
				GameController.setColor(1f, 1f, 1f, 1.0f - (counter - 1) / (10.0f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			}
			else{
				GameController.setColor(1f, 1f, 1f, 1.0f - (counter - 3) / (2.5f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			}
			
			ratio *= 2.5f + (counter / (4.0f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			
			GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle); 
			transformation = Matrix4x4.TRS (new Vector3(xtl , ytl , 0), GameController.rotation, new Vector3(ratio, ratio, 1));
			GL.MultMatrix (transformation);
			GL.Begin (GL.TRIANGLE_STRIP);
			GL.Color(GameController.renderColorObject);
			GameController.globalGLDraw ();
			GL.End ();
			
			x = 0;
			
			GameController.setVerticess(-15,-15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);			
			inttl = 64;
			intw= 64;
			c1 = 256;
			
			GameController.setTexCoords(x * inttl / c1,0, (x + 1) * inttl / c1, 0, x * inttl / c1, 1, (x + 1)  * inttl / c1, 1);
			
			xtl = (initialX - m_dimensions.x/4) + bulletPos.x + 30;
			ytl = m_centre.y + bulletPos.y;
			
			if(state == 8){
				xtl+=(m_centreDuringFalling - m_centre.x);
			}
			
			ratio = 1;
			if(counter < 3){
				ratio *= (0.33f * counter / (!RenderingEngine.frameRate60 ? 1 : 2));
			}
			if(counter <= 3){
				GameController.setColor(1f, 1f, 1f, 1.0f - (counter - 1) / (10.0f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			}
			else{
				GameController.setColor(1f, 1f, 1f, 1.0f - (counter - 3) / (2.5f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			}
			ratio *= 2f - (counter / (4.0f * (!RenderingEngine.frameRate60 ? 1 : 2)));
			
			GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle); 
			transformation = Matrix4x4.TRS (new Vector3(xtl , ytl , 0), GameController.rotation, new Vector3(ratio, ratio, 1));
			GL.MultMatrix (transformation);
			GL.Begin (GL.TRIANGLE_STRIP);
			GL.Color(GameController.renderColorObject);
			GameController.globalGLDraw ();
			GL.End ();
		}
		
		// change image index of the hero
		public override void AdjustPositions(){

			// Runs once per physics step. It first applies a pending landing the same way Render
			// does, whichever of the two runs first. On a rope it only pins the body. Otherwise it
			// handles leaving the ground, speed, dying knock-back, the ghost, power speeds, height
			// limits, the progress check, body tilt, slide tilt and per-step points.
			if(changeToRunFromJump){
				changeToRunFromJump = false; 
				if(state == 2 || state == 6){
					state = 1;
					imgIdx = 1;
					counter = 3;
				}
			}
			
			if(holdingRope && gmRope != null){
				
				// Rope pin. With no segment in contact, the hero sits hypotAtTimeOfContact from
				// the rope centre at angle 1.57 - angle3Body, so angle3Body 0 puts him straight
				// below. Otherwise he hangs from the contacted segment, 12.8 pixels left of it and
				// a full height of 62 pixels below it.
				if(gmRope.newRope.segmentInContactWith == -1 || gmRope.newRope.segmentInContactWithPos[0] == -1){
					float xtl = (float)(gmRope.m_centre.x + gmRope.hypotAtTimeOfContact * Math.Cos(1.57f - gmRope.angle3Body));
					float ytl = (float)(gmRope.m_centre.y - gmRope.hypotAtTimeOfContact * Math.Sin(1.57f - gmRope.angle3Body));
					
					GameController.setStaticb2Vec2(xtl / Common.PTM_RATIO, ytl / Common.PTM_RATIO);
					m_body.SetTransform(GameController.staticb2Vec2, Common.DEGTORAD * 0);
				}
				else{
					GameController.setStaticb2Vec2((gmRope.newRope.segmentInContactWithPos[0] - m_dimensions.x/6)/ Common.PTM_RATIO, (gmRope.newRope.segmentInContactWithPos[1] - m_dimensions.y)/ Common.PTM_RATIO);
					m_body.SetTransform(GameController.staticb2Vec2, Common.DEGTORAD * 0);
				}
				
				// The body carries no velocity into the next step; m_centre is read back from the
				// pinned position.
				m_body.m_linearVelocity = b2Vec2.Zero; 
				m_centre.x = m_body.Position.x * Common.PTM_RATIO;
				m_centre.y = m_body.Position.y * Common.PTM_RATIO;
			}
			else{			
				// Walking off a ledge: after 5 running steps with no contact the hero enters state
				// 2 with counter 2 if he is rising faster than 4, else 5. This skips the first
				// frames of a jump.
				if(state == 1 && numberInContact == 0 && !m_contacting){
					offTheGround++;
					if(offTheGround >= 5){	
						chooseJumpType();
						state = 2;			
						if(m_body.m_linearVelocity.y > 0){
							if(m_body.m_linearVelocity.y > 4 ){
								counter = 2;
							}
							else{
								counter = 5;
							}
						}
						else{
							counter = 5;
						}
						offTheGround= 0;
					}
					
				}
				else{
					offTheGround= 0;
				}
				
				// Recovery toward originalSpeed is 0.04 per step, about 133 times the creep of
				// 0.0003. Creeping from 5.472 to 8.208 therefore takes about 9120 steps.
				if(currentSpeed < originalSpeed){
					currentSpeed+=0.04f;
				}
				else if(currentSpeed < maxSpeed){
					currentSpeed+=0.0003f;
					originalSpeed = currentSpeed;
				}
				if(maxSpeed < currentSpeed){
					maxSpeed = currentSpeed;
				}
				
				// m_centre.y follows the body in every state, but m_centre.x is updated only
				// outside state 8, further down.
				m_centreDuringFalling = m_body.Position.x * Common.PTM_RATIO;
				m_centre.y = m_body.Position.y * Common.PTM_RATIO;
				
				// Dying knock-back. For 30 counts the x velocity is (300 - counter) × |cos
				// angleAtTimeOfDeath| / PTM_RATIO, so angle 0 at counter 10 gives 290 / PTM_RATIO.
				// It is negative unless positionRightOfHeroAtTimeOfDeath is set. The game ends
				// once y drops below -60.
				if(state == 8){
					float abscos = (float)Math.Cos(Common.DEGTORAD * angleAtTimeOfDeath);
					if(abscos < 0){
						abscos *= -1;
					}
					if(counter<30){
						m_body.m_linearVelocity.x = (!positionRightOfHeroAtTimeOfDeath ? -((300-(counter))*abscos)/(Common.PTM_RATIO) : (300-(counter))* abscos/Common.PTM_RATIO);
					}
					else{
						m_body.m_linearVelocity.x = 0;
					}
					
					if(m_centre.y < -60){
						GameController.gameOver = true;
					}
				}
				else{
					// Ghost arc. The counter is held at 10 while the hero is airborne, and x moves
					// 2 per step. Each step y drops by (120 - c)² - (119 - c)² = 2(120 - c) - 1,
					// so after n steps the total drop is n²: 1, 4, 9 and so on.
					if(throwDarkHeroCounter > 0){
						if(throwDarkHeroCounter != 10 || numberInContact != 0)
							throwDarkHeroCounter--;
						m_centre_darkHero.x = m_centre_darkHero.x + (!positionRightOfHeroAtTimeOfDeath ? -2 : 2);
						m_centre_darkHero.y -= 1 * ((120 - throwDarkHeroCounter) * (120 - throwDarkHeroCounter) 
						                            - (119 - throwDarkHeroCounter) * (119 - throwDarkHeroCounter));
					}
					else{
						throwDarkHeroCounter = 0;
						throwDarkHero = false;
					}
					
					// Worked blend: with powerRunFastCounter 25 and currentSpeed 6, the x velocity
					// is 6 + (15.84 - 6) × 25 / 50 = 10.92. When the counter reaches 1, the ghost
					// is thrown from y -500 and the head start ends.
					if(GameController.gameInstance.powerNumber % 5 != 0 && !GameController.gameInstance.headStartOn){
						m_body.m_linearVelocity.x = currentSpeed;
					}
					else{
						if(GameController.gameInstance.powerRunFastCounter > 0){
							if(GameController.gameInstance.powerRunFastCounter > 50){
								m_body.m_linearVelocity.x = powerSpeed;
							}
							else{
								m_body.m_linearVelocity.x = currentSpeed + (powerSpeed - currentSpeed) * GameController.gameInstance.powerRunFastCounter / 50.0f;
							}
							
							GameController.gameInstance.powerRunFastCounter--;
							if(GameController.gameInstance.powerRunFastCounter == 1){
								throwDarkHero = true;			
								throwDarkHeroCounter = 120;
								m_centre_darkHero.x = m_centre.x;
								m_centre_darkHero.y = -500;
								GameController.gameInstance.headStartOn = false;
							}
						}
					}
					
					// Read after the velocity is set, so it reflects the position from the last
					// physics step.
					m_centre.x = m_body.Position.x * Common.PTM_RATIO;
					
					// With a power active, dropping below y 20 launches the hero back up with
					// force 850 into a jump instead of costing a life. Below -50, heroFall runs
					// and the rest of the step is skipped.
					if(m_centre.y < 20){
						if(GameController.gameInstance.powerNumber % 5 == 0 || throwDarkHero || GameController.gameInstance.headStartOn){
							m_body.m_linearVelocity.x = powerSpeed;
							m_body.m_linearVelocity.y = 0;
							
							GameController.setStaticb2Vec2(0, 850);				
							m_body.ApplyForce(GameController.staticb2Vec2, m_body.WorldCenter);
							m_contacting = false;			
							numberInContact = 0;			
							sliding = false;				
							slidingCounter = 0;			
							chooseJumpType();
							state = 2;						//show jumping
							counter = 0;
						}
					}
					
					if(m_centre.y < -50){				
						heroFall(true);
						return;
					}
					
					// Under power the hero stops rising above y 300, and his vertical speed is
					// capped at 16.
					if(m_centre.y > 300){
						if(GameController.gameInstance.powerNumber % 5 == 0 || throwDarkHero || GameController.gameInstance.headStartOn){
							m_body.m_linearVelocity.x = powerSpeed;
							m_body.m_linearVelocity.y = 0;
						}
					}
					

					if(m_body.m_linearVelocity.y> 16){
						if(GameController.gameInstance.powerNumber % 5 == 0 || throwDarkHero || GameController.gameInstance.headStartOn){
							m_body.m_linearVelocity.x = powerSpeed;
							m_body.m_linearVelocity.y = 16;
						}
					}
					
					prevValueCounter++;
					// Every 5 steps (10 at 60 fps) the hero must have gained 20 px. If he has not,
					// and he is not on a rope, falling or sliding, he is moved forward to that
					// mark, so a blocking contact cannot stall the run.
					if(prevValueCounter >= (RenderingEngine.frameRate60 ? 10 : 5)){
						prevValueCounter = 0;
						if(m_centre.x < prevValue.x + 20 && state != 6 && state != 8 && state != 3){
							m_centre.x = prevValue.x + 20;
							GameController.setStaticb2Vec2(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);					
							m_body.SetTransform(GameController.staticb2Vec2, Common.DEGTORAD * m_angle);
						}
						prevValue.x = m_centre.x;
					}
					
					// Airborne tilt. m_angle grows by 16 per rising step while below 90, giving 0,
					// 16 and so on up to 96, and shrinks by 16 per falling step. The body turns by
					// 0.66 × m_angle; for jump types other than 1 and 2 the head turns by -m_angle
					// / 2. Standing on the ground without sliding resets both bodies.
					if(numberInContact == 0 && m_angle < 90 && m_body.m_linearVelocity.y > 0){
						m_angle += 16;
						
						if(jumpType != 1 && jumpType != 2){
							m_bodyHead.SetTransform(m_bodyHead.Position, - Common.DEGTORAD * m_angle/2);
						}
						
						m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle * (0.66f));
					}
					else if(numberInContact == 0 && m_angle > 0 && m_body.m_linearVelocity.y < 0){				
						m_angle-=16;
						
						if(jumpType != 1 && jumpType != 2){
							m_bodyHead.SetTransform(m_bodyHead.Position, - Common.DEGTORAD * m_angle/2);
						}
						
						m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle * (0.66f));
					}				
					else if(numberInContact > 0 && !sliding){				
						m_angle = 0;
						if(m_bodyHead.Angle != 0){
							m_bodyHead.SetTransform(m_bodyHead.Position, 0);
						}
						m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
					}
					
					// Slide tilt at 60 fps: while slidingCounter is at least 23 and m_angle is
					// under 90, the body tips forward 5 degrees per step. Once the counter is
					// below 45 and the angle is above 0, it tips back 5 per step. At 1 or less the
					// slide ends. At 30 fps the thresholds widen by 23 × 11 and each step is 10
					// degrees.
					if(sliding){
						slidingCounter--;
						
						float slideAngleFrameSpeedInc = 1;
						float slideAngleFrameSpeedPerf = 2;
						if(!RenderingEngine.frameRate60){
							slideAngleFrameSpeedInc = 23;
							slideAngleFrameSpeedPerf = 1;
						}
						if(slidingCounter >= 34 - slideAngleFrameSpeedInc * 11 && m_angle < 90){
							int numberForChangeAU = 1;
							if(changeState == 4 && slidingCounter > 38){ //we have to change the cycle animation of slide to jump
								numberForChangeAU = 9; 					//so we need not decrement the slidingCounter, 9 time it takes
							}
							m_angle += 10 / slideAngleFrameSpeedPerf * numberForChangeAU; //to reach m_angle 90 , so if we have to start jump a bit early 
							m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle); //then instead of subtracting the counter by 1 we subtract it
							slidingCounter -= (numberForChangeAU - 1) * 1; //by 9 so that the animation of slide is quickly reduced and go 
						}													//for the animation of jump
						else if(slidingCounter < 34 + slideAngleFrameSpeedInc * 11 && m_angle > 0){
							
							int numberForChangeAU = 1;
							// A jump queued while tipping back uses 30-degree steps and takes 25
							// more off slidingCounter, so the slide finishes quickly.
							if(changeState == 4 && imgIdx >= 12){ //we have to change the cycle animation of slide to jump
								numberForChangeAU = 6;
							}
							
							m_angle -= 10 / slideAngleFrameSpeedPerf * numberForChangeAU;
							m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
							slidingCounter -= (numberForChangeAU - 1) * 5;
						}
						else if(slidingCounter <= slideAngleFrameSpeedInc){
							slidingCounter = 0; 
							sliding = false;
							m_angle = 0;
							state = 1;
							imgIdx = 1;
							counter = 3;
						}
					}
					
					// Points per step depend on originalSpeed: below 9 gives 2, below 10 gives 3,
					// below 11 gives 4, otherwise 5. The amount is doubled when powerNumber % 17
					// == 0, times multiplierGame / 10, and truncated. With multiplierGame 10 and
					// speed 8.5 that is 2 points, plus 1 more in states 2, 3 or 6 or under power.
					if(originalSpeed < 9){
						GameController.gameInstance.pointsScored += (int)(2 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
					}
					else if(originalSpeed < 10){
						GameController.gameInstance.pointsScored += (int)(3 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
					}
					else if(originalSpeed < 11){
						GameController.gameInstance.pointsScored += (int)(4 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
					}
					else{
						GameController.gameInstance.pointsScored += (int)(5 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
					}
					
					if(state == 3 || state == 2 || state == 6 || GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn){
						GameController.gameInstance.pointsScored += (int)((GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
					}
				}
			}
		}
		
		/// <summary>
		/// Called when a ground contact begins. The first open contact sets shakeItShakeIt to 2,
		/// and later ones only add to the count.
		/// </summary>
		public void startContact (int collideWithFeature)
		{
			if (holdingRope){
				return;
			}
			
			m_contacting = true;
			
			if(numberInContact <= 0){
				numberInContact = 1;
				GameController.gameInstance.shakeItShakeIt = 2;
			}
			else{
				numberInContact++;
			}
			
			// A landing in the jump or rope state is applied on the next Render or
			// AdjustPositions.
			if(state == 2 || state == 6){
				changeToRunFromJump = true;
			}
		}
		
		/// <summary>
		/// Balances startContact. Extra calls leave the count at 0 and clear m_contacting.
		/// </summary>
		public override void endContact(){
			numberInContact--;
			
			if(numberInContact <= 0){
				m_contacting = false;
				numberInContact = 0;
			}
		}
		
		/// <summary>
		/// The joint is destroyed before the bodies it connects, and each body through its own
		/// world. The fields are nulled, so a repeated call does nothing.
		/// </summary>
		public override void destroyBody ()
		{
			if (m_joint != null) {
				GameController.gameInstance.m_world.DestroyJoint (m_joint);
			}
			m_joint = null;
			
			if (m_body != null)
				m_body.World.DestroyBody (m_body);
			m_body = null;	
			
			if (m_bodyHead != null) {
				m_bodyHead.World.DestroyBody (m_bodyHead);
			}
			m_bodyHead = null;
		}
		
		/// <summary>
		/// A given rope catches the hero only once, and never during a nonzero multiple-of-5 power
		/// or a head start. hypotAtTimeOfContact is the vertical gap × sin(1.57 - angle3Body),
		/// roughly the gap × cos(angle3Body), and AdjustPositions uses it as the hanging radius.
		/// The rope's second body is pushed with 880 at 30 fps or 1150 at 60 fps, applied at the
		/// hero's centre.
		/// </summary>
		public void startContactRope(ref gameRope rope){
			if(rope.alreadyTakenOnce){ //hero dies only once from a particular rope
				return;
			}
			
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || GameController.gameInstance.headStartOn){
				return;
			}
			
			gmRope = rope;
			rope.alreadyTakenOnce = true;
			holdingRope = true;
			rope.holdingHero = true;
			
			startContact((int)EHash.EH_rope_static);
			gmRope.hypotAtTimeOfContact = (float)( (gmRope.m_centre.y - m_centre.y) * Math.Sin(1.57f - gmRope.angle3Body));
			
			if(!RenderingEngine.frameRate60){
				GameController.setStaticb2Vec2((880), 0);
			}
			else{
				GameController.setStaticb2Vec2((1150), 0);
			}
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0)){
				gmRope.m_body2.ApplyForce(
				                   GameController.staticb2Vec2, m_body.WorldCenter);
			}
			else{
				gmRope.m_body2.ApplyForce(
				                   GameController.staticb2Vec2, m_body.WorldCenter);
			}
			
			sliding = false;				
			slidingCounter = 0;
			m_angle = 0;
			state = 6; 						//hang on rope
			counter = 0;
			
			numberInContact = 0;			
			m_contacting = false;			
			GameController.gameInstance.setEnemyParameters();				//to reset the positions of the enemy as we have changed the hero's positiom
			GameController.gameInstance.ropesTouched++;
			// From the second rope on, the score gains 1000 × ropesTouched. The third rope with
			// multiplierGame 10 gives 3000, or 6000 when powerNumber % 17 == 0. The swing sound
			// plays at volume 0.1 with a pitch from 0.7 to 1.1.
			if(GameController.gameInstance.ropesTouched > 1){
				GameController.gameInstance.pointsScored += (int)(1000 * GameController.gameInstance.ropesTouched * 
				                                                  (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
				AudioManager.instance.rope_swing.volume = 0.1f;
				AudioManager.instance.rope_swing.pitch = (0.7f + (Common.rand.Next(5)/10f));
				AudioManager.instance.rope_swing.Play();
			}
		}
		
		/// <summary>
		/// The rope may be null. endContact then decrements the count, which clamps at 0.
		/// </summary>
		public void endContactRope(ref gameRope rope){
			if(rope != null)
				rope.holdingHero = false;	
			gmRope = null;
			
			holdingRope = false;
			endContact();
		}
		
		/// <summary>
		/// featureHero is the hero fixture's tag: 0 for the main box, 1 for the head, 14 for the
		/// front sensor. Contacts are dropped while dying, or on the head while sliding. When
		/// powerNumber is nonzero and no power is on, the front sensor is ignored. Under power, the
		/// front sensor auto-jumps over barriers that are not up (except in the first 15 counts of
		/// a jump), and body contacts destroy the barrier with a blast.
		/// </summary>
		public void startContactBarrier(ref Barrier barrier, int featureHero, b2Vec2 normal, b2Vec2 contactPoint){
			if((state == 3 && featureHero == 1) || state == 8){		//support bar is the same height so no need to check
				return;
			}
			
			bool theBarrierIsUp = Common.IS_BARRIER_TEXTURE_UP(barrier.texture_type);
			if(GameController.gameInstance.powerNumber != 0 && (GameController.gameInstance.powerNumber % 5 != 0 && !throwDarkHero && !GameController.gameInstance.headStartOn) && featureHero == 14){
				return;
			}
			
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				if(featureHero == 14){
					if(!theBarrierIsUp){
						if(state == 2 && counter < 15){
							return;
						}
						
						m_body.m_linearVelocity.x = currentSpeed;
						m_body.m_linearVelocity.y = 0;
						GameController.setStaticb2Vec2(0, (float)(!RenderingEngine.frameRate60 ? 850 : 1000));
						m_body.ApplyForce(GameController.staticb2Vec2, m_body.WorldCenter);
						m_contacting = false;			
						numberInContact = 0;			
						sliding = false;				
						slidingCounter = 0;			
						chooseJumpType();
						state = 2;					//jump
						counter = 0;
					}
					return;
				}
			}
			
			// The blast effect is type 1, 60 × 80 in size, centred on the barrier.
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				barrier.destroyed = true;
				AudioManager.instance.barrier_blast.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
				AudioManager.instance.barrier_blast.Play();
				startContactB2vec2.x = 60;
				startContactB2vec2.y = 80;
				
				effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, barrier.m_centre, startContactB2vec2, 1, true,0);
				GameController.gameInstance.effectsList.Add(e);
			}
			else{
				if(theBarrierIsUp){
					switch(state){
					// Running into an up barrier: only the main box (tag 0) kills, and it also
					// sets the barrier rope's hit flag and rings the bell.
					case 1:				//Hero running
						if(featureHero == 1){ //vertical attack will not affect him , shown separately
						}
						else if(featureHero == 0){
							
							barrier.gmRope.applyForceBecauseHeroHit = true;
							AudioManager.instance.bell.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
							AudioManager.instance.bell.Play();
							positionRightOfHeroAtTimeOfDeath = false;
							heroDead(positionRightOfHeroAtTimeOfDeath);
							
							// The normal's squared length must lie between 0.8 and 1.2, a length
							// of about 0.89 to 1.1, before its atan2 angle in degrees is recorded
							// and a size-30 hit effect is spawned at the contact point in pixels.
							if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){
								float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));	
								angleAtTimeOfDeath = angle;
								startContactB2vec2.x = 30;
								startContactB2vec2.y =  30;
								
								effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, new b2Vec2(contactPoint.x * Common.PTM_RATIO, contactPoint.y * Common.PTM_RATIO), startContactB2vec2, 2, true, angle);
								GameController.gameInstance.effectsList.Add(e);
							}
						}
						break;
					// Jumping into an up barrier: a hero already past the barrier's centre is
					// ignored. Otherwise the rope reacts and the bell rings for any fixture, but
					// only the head or the body kills.
					case 2:
						if(m_centre.x > barrier.m_centre.x && m_centre.x > barrier.m_centre.x){
							return;
						}
						
						barrier.gmRope.applyForceBecauseHeroHit = true;
						AudioManager.instance.bell.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
						AudioManager.instance.bell.Play();
						if(featureHero == 1 || featureHero == 0){
							positionRightOfHeroAtTimeOfDeath = false;
							heroDead(positionRightOfHeroAtTimeOfDeath);
							
							if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
								float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
								angleAtTimeOfDeath = angle;
								startContactB2vec2.x = 30;
								startContactB2vec2.y = 30;
								
								effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, new b2Vec2(contactPoint.x * Common.PTM_RATIO, contactPoint.y * Common.PTM_RATIO), startContactB2vec2, 2, true, angle);
								GameController.gameInstance.effectsList.Add(e);
							}
						}
						break;
					case 3:				//no sliding necessary because sliding will start only when hero is down
						if(featureHero == 1){
							return;
						}
						break;
					case 6:
						break;		//not needed because hero is well above the top of barrier
					default:
						if(featureHero == 0){
							positionRightOfHeroAtTimeOfDeath = false;
							heroDead(positionRightOfHeroAtTimeOfDeath);
							
							if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
								float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
								angleAtTimeOfDeath = angle;
								startContactB2vec2.x = 30;
								startContactB2vec2.y = 30;
								
								startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
								startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
								
								effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
								GameController.gameInstance.effectsList.Add(e);
							}
						}
						break;
					}
				}
				else{
					// Barriers that are not up: running, sliding and other states kill on any
					// fixture, jumping kills on the body or head only, and the rope state is
					// unaffected.
					switch(state){
					case 1: 		//Hero running
						positionRightOfHeroAtTimeOfDeath = false;
						heroDead(positionRightOfHeroAtTimeOfDeath);
						if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
							float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
							angleAtTimeOfDeath = angle;
							startContactB2vec2.x = 30;
							startContactB2vec2.y = 30;
							
							startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
							startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
							
							effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
							GameController.gameInstance.effectsList.Add(e);
						}
						break;
					case 2:		//when jumping
						if(featureHero == 1 || featureHero == 0){
							positionRightOfHeroAtTimeOfDeath = false;
							heroDead(positionRightOfHeroAtTimeOfDeath);
							// In this jumping case only the lower bound of the normal check
							// applies.
							if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 || Math.Pow(normal.x,2)+Math.Pow(normal.y,2) < -0.8){
								float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
								angleAtTimeOfDeath = angle;
								startContactB2vec2.x = 30;
								startContactB2vec2.y = 30;
								
								startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
								startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
								
								effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
								GameController.gameInstance.effectsList.Add(e);
							}
						}
						break;
					case 6:		//not needed because hero is well above the top of barrier
						break;
					case 3:		//when sliding
						positionRightOfHeroAtTimeOfDeath = false;
						heroDead(positionRightOfHeroAtTimeOfDeath);
						if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
							float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
							angleAtTimeOfDeath = angle;
							startContactB2vec2.x = 30;
							startContactB2vec2.y = 30;
							
							startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
							startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
							
							effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
							GameController.gameInstance.effectsList.Add(e);
						}
						break;
					default:
						positionRightOfHeroAtTimeOfDeath = false;
						heroDead(positionRightOfHeroAtTimeOfDeath);
						if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
							float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
							angleAtTimeOfDeath = angle;
							startContactB2vec2.x = 30;
							startContactB2vec2.y = 30;
							
							startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
							startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
							
							effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
							GameController.gameInstance.effectsList.Add(e);
						}
						break;
					}
				}
			}
		}
		
		
		
		/// <summary>
		/// Uses the same power handling as startContactBarrier, where theBarrierIsUp only gates the
		/// front-sensor auto-jump. Without power it always applies the outcomes for barriers that
		/// are not up.
		/// </summary>
		public void startContactBarrierLower(ref BarrierLower barrier, int featureHero, b2Vec2 normal, b2Vec2 contactPoint){
			if((state == 3 && featureHero == 1) || state == 8){		//support bar is the same height so no need to check
				return;
			}
			
			bool theBarrierIsUp = Common.IS_BARRIER_TEXTURE_UP(barrier.texture_type);
			if(GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 != 0 && !throwDarkHero && !GameController.gameInstance.headStartOn && featureHero == 14){
				return;
			}
			
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				if(featureHero == 14){
					if(!theBarrierIsUp){
						if(state == 2 && counter < 15){
							return;
						}
						
						m_body.m_linearVelocity.x = currentSpeed;
						m_body.m_linearVelocity.y = 0;
						startContactB2vec2.x = 0;
						startContactB2vec2.y = (float)(!RenderingEngine.frameRate60 ? 850 : 1000);
						m_body.ApplyForce(startContactB2vec2, m_body.WorldCenter);
						m_contacting = false;			
						numberInContact = 0;			
						sliding = false;				
						slidingCounter = 0;			
						chooseJumpType();
						state = 2;					//jump
						counter = 0;
					}
					return;
				}
			}
			
			//if hero had power, barrier dissappears
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				barrier.destroyed = true;
				AudioManager.instance.barrier_blast.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
				AudioManager.instance.barrier_blast.Play();
				startContactB2vec2.x = 60;
				startContactB2vec2.y = 80;
				
				effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, barrier.m_centre, startContactB2vec2, 1, true,0);
				GameController.gameInstance.effectsList.Add(e);
			}
			else{
				switch(state){
				case 1: 		//Hero running
					positionRightOfHeroAtTimeOfDeath = false;
					heroDead(positionRightOfHeroAtTimeOfDeath);
					if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = angle;
						startContactB2vec2.x = 30;
						startContactB2vec2.y = 30;
						
						startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
						startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
						
						effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
						GameController.gameInstance.effectsList.Add(e);
					}
					break;
				case 2:		//when jumping
					if(featureHero == 1 || featureHero == 0){
						positionRightOfHeroAtTimeOfDeath = false;
						heroDead(positionRightOfHeroAtTimeOfDeath);
						if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 || Math.Pow(normal.x,2)+Math.Pow(normal.y,2) < -0.8){
							float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
							angleAtTimeOfDeath = angle;
							startContactB2vec2.x = 30;
							startContactB2vec2.y = 30;
							
							startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
							startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
							
							effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
							GameController.gameInstance.effectsList.Add(e);
						}
					}
					break;
				case 6:		//not needed because hero is well above the top of barrier
					break;
				case 3:		//when sliding
					positionRightOfHeroAtTimeOfDeath = false;
					heroDead(positionRightOfHeroAtTimeOfDeath);
					if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = angle;
						startContactB2vec2.x = 30;
						startContactB2vec2.y = 30;
						
						startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
						startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
						
						effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
						GameController.gameInstance.effectsList.Add(e);
					}
					break;
				default:
					positionRightOfHeroAtTimeOfDeath = false;
					heroDead(positionRightOfHeroAtTimeOfDeath);
					if(Math.Pow(normal.x,2)+Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2)+Math.Pow(normal.y,2) <= 1.2){  //positon has to be received after heroDead called
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = angle;
						startContactB2vec2.x = 30;
						startContactB2vec2.y = 30;
						
						startContact1B2vec2.x = contactPoint.x * Common.PTM_RATIO;
						startContact1B2vec2.y = contactPoint.y * Common.PTM_RATIO;
						
						effectsVelrinor e = new effectsVelrinor(ref GameController.gameInstance.m_world, startContact1B2vec2, startContactB2vec2, 2, true, angle);
						GameController.gameInstance.effectsList.Add(e);
					}
					break;
				}
			}
		}
		
		public void endContactBarrier(ref Barrier barrier, int featureHero){
		}
		
		/// <summary>
		/// Ignored when the enemy is already falling dead or the hero is dying. A sliding enemy's
		/// main fixture only counts against a sliding hero.
		/// </summary>
		public void startContactEnemy(ref Enemy enemy, int enemyFixture, int heroFixture, b2Vec2 normal, b2Vec2 contactPoint){
			if(enemy.state == Common.ENEMY_DEAD_FALLING || state == 8){
				return;
			}
			
			if(enemy.state == Common.ENEMY_SLIDING && state != 3 && enemyFixture == Common.ENEMYFIXTURE){
				return;
			}
			
			if(Math.Pow(normal.x, 2) + Math.Pow(normal.y, 2) > 0.8 && Math.Pow(normal.x, 2) + Math.Pow(normal.y, 2) <= 1.2){
				
			}
			else{
				// A normal far from unit length replaces contactPoint with the midpoint of the two
				// centres in physics units. For example, centres at 100 and 140 pixels give 120 /
				// PTM_RATIO.
				contactPoint.x = (m_centre.x + enemy.m_centre.x) / (2 * Common.PTM_RATIO);
				contactPoint.y = (m_centre.y + enemy.m_centre.y) / (2 * Common.PTM_RATIO);
			}
			// Under power every enemy dies and falls toward the side it is on. The hero earns 300
			// points, plus 100 for a small enemy; with multiplierGame 10 that is 400.
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				if(state == 3){	//sliding
					AudioManager.instance.slide_kick.pitch = (0.7f + (Common.rand.Next(5)/10f));
					AudioManager.instance.slide_kick.Play();
				}
				else{
					AudioManager.instance.kick.pitch = (0.9f + (Common.rand.Next(5)/40f));
					AudioManager.instance.kick.Play();
				}
				GameController.gameInstance.pointsScored += (int)(300 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
				if(enemy.bigNotSmall){
					GameController.gameInstance.restOfEnemiesBig += 1;									//remaining enemies big
				}
				else{
					GameController.gameInstance.restOfEnemiesSmall += 1;									//remaining enemies small
					GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
				}
				GameController.gameInstance.coinCounter = 3;
				enemy.kickEffect =  true;
				enemy.bulletPos.x = contactPoint.x * Common.PTM_RATIO - enemy.m_centre.x - 0; 
				enemy.bulletPos.y = contactPoint.y * Common.PTM_RATIO - enemy.m_centre.y + 0; 
				
				if(enemy.m_centre.x >= m_centre.x){
					enemy.state = Common.ENEMY_DEAD_FALLING;
					enemy.counter = 0;
					enemy.positionRightOfHeroAtTimeOfDeath = true;
					enemy.enemyDropBag();
				}
				else{
					enemy.state = Common.ENEMY_DEAD_FALLING;
					enemy.counter = 0;
					enemy.positionRightOfHeroAtTimeOfDeath = false;
					enemy.enemyDropBag();
				}
			}
			else{
				if(state == 3){
					// A slide kills every enemy except a motorbike enemy behind the hero with
					// straightNotBack set. A kill scores 700, plus 100 for a small enemy, so 800
					// at multiplierGame 10.
					if(enemy.m_centre.x >= m_centre.x || enemy.m_type != Common.MOTORBIKE_ENEMY || !enemy.straightNotBack){ //ninja
						enemy.state = Common.ENEMY_DEAD_FALLING;
						enemy.counter = 0;
						enemy.positionRightOfHeroAtTimeOfDeath = true;
						enemy.enemyDropBag();
						GameController.gameInstance.coinCounter = 3;
						enemy.kickEffect =  true;
						enemy.bulletPos.x = contactPoint.x * Common.PTM_RATIO - enemy.m_centre.x; 
						enemy.bulletPos.y = contactPoint.y * Common.PTM_RATIO - enemy.m_centre.y; 
						AudioManager.instance.slide_kick.pitch = (0.7f + (Common.rand.Next(5)/10f));
						AudioManager.instance.slide_kick.Play();
						if(enemy.bigNotSmall){
							GameController.gameInstance.enemiesKilledSlidingBig++;
						}
						else{
							GameController.gameInstance.enemiesKilledSlidingSmall++;									//remaining enemies small
							GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
						}
						GameController.gameInstance.pointsScored += (int)(700  * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2)  * GameController.multiplierGame / 10.0f);
						return;
					}
					if(heroFixture == 0){				//hero standing
						return;
					}
					// The kick-flash position is stored relative to the hero. The hit angle is
					// kept only for a near-unit normal; otherwise it is 0.
					if(Math.Pow(normal.x, 2) + Math.Pow(normal.y, 2) > 0.8 && Math.Pow(normal.x, 2) + Math.Pow(normal.y, 2) <= 1.2){ 
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));	
						angleAtTimeOfDeath = angle;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
					else{		//when enemy is jumping									
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = 0;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
						
					positionRightOfHeroAtTimeOfDeath = false;
					enemy.heroDeadByThisEnemy = true;
					heroDead(positionRightOfHeroAtTimeOfDeath);
				}
				else if(state == 2 || state == 6){
					// Airborne, an enemy survives only if it is behind the hero, more than 20
					// pixels above him, a motorbike enemy, has straightNotBack set and is jumping.
					// A kill scores 600, plus 100 for a small enemy. When the hero dies instead,
					// he is knocked away from the enemy's side.
					if(enemy.m_centre.x >= m_centre.x || enemy.m_centre.y <= m_centre.y + 20 || enemy.m_type != Common.MOTORBIKE_ENEMY || 
					   !enemy.straightNotBack || enemy.state != Common.ENEMY_JUMPING){ //ninja
						enemy.state = Common.ENEMY_DEAD_FALLING;
						enemy.counter = 0;
						enemy.positionRightOfHeroAtTimeOfDeath = true;
						enemy.enemyDropBag();
						GameController.gameInstance.coinCounter = 3;
						enemy.kickEffect =  true;
						enemy.bulletPos.x = contactPoint.x * Common.PTM_RATIO - enemy.m_centre.x; 
						enemy.bulletPos.y = contactPoint.y * Common.PTM_RATIO - enemy.m_centre.y; 
						AudioManager.instance.kick.pitch = (0.9f + (Common.rand.Next(5)/40f));
						AudioManager.instance.kick.Play();
						if(enemy.bigNotSmall){
							GameController.gameInstance.enemiesKilledJumpingBig++;
						}
						else{
							GameController.gameInstance.enemiesKilledJumpingSmall ++;									//remaining enemies small
							GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
						}
						GameController.gameInstance.pointsScored += (int)(600 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
						return;
					}
					if(Math.Pow(normal.x,2) + Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2) + Math.Pow(normal.y,2) <= 1.2){
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = angle;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
					else{		//when enemy is moving
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));	
						angleAtTimeOfDeath = 0;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
					
					if(enemy.m_centre.x >= m_centre.x){
						positionRightOfHeroAtTimeOfDeath = false;
					}
					else{
						positionRightOfHeroAtTimeOfDeath = true;
					}
					enemy.heroDeadByThisEnemy = true;
					heroDead(positionRightOfHeroAtTimeOfDeath);
				}
				else{							//hero running
					// Running: an enemy whose centre is more than 15 pixels below the hero's is
					// killed for 500 points, plus 100 for a small enemy. Any other running contact
					// kills the hero.
					if(enemy.m_centre.y + 15 < m_centre.y){
						enemy.state = Common.ENEMY_DEAD_FALLING;
						enemy.counter = 0;
						if(enemy.m_centre.x >= m_centre.x){
							enemy.positionRightOfHeroAtTimeOfDeath = true;
						}
						else{
							enemy.positionRightOfHeroAtTimeOfDeath = false;
						}
						enemy.enemyDropBag();
						GameController.gameInstance.coinCounter = 3;
						enemy.kickEffect =  true;
						enemy.bulletPos.x = contactPoint.x * Common.PTM_RATIO - enemy.m_centre.x; 
						enemy.bulletPos.y = contactPoint.y * Common.PTM_RATIO - enemy.m_centre.y; 
						AudioManager.instance.kick.pitch = (0.9f + (Common.rand.Next(5)/40f));
						AudioManager.instance.kick.Play();
						GameController.gameInstance.pointsScored += (int)(500 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
						if(enemy.bigNotSmall){
							GameController.gameInstance.restOfEnemiesBig += 1;									//remaining enemies big
						}
						else{
							GameController.gameInstance.restOfEnemiesSmall += 1;									//remaining enemies small
							GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
						}
						return;
					}
					if(Math.Pow(normal.x,2) + Math.Pow(normal.y,2) > 0.8 && Math.Pow(normal.x,2) + Math.Pow(normal.y,2) <= 1.2){
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = angle;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
					else{		//when enemy is moving
						float angle = (float)(Common.RADTODEG * Math.Atan2(normal.y, normal.x));
						angleAtTimeOfDeath = 0;
						kickEffect =  true;
						bulletPos.x = contactPoint.x * Common.PTM_RATIO - m_centre.x; 
						bulletPos.y = contactPoint.y * Common.PTM_RATIO - m_centre.y; 
					}
					
					if(enemy.m_centre.x >= m_centre.x){
						positionRightOfHeroAtTimeOfDeath = false;
					}
					else{
						positionRightOfHeroAtTimeOfDeath = true;
					}
					enemy.heroDeadByThisEnemy = true;
					heroDead(positionRightOfHeroAtTimeOfDeath);
				}
			}
		}
		
		/// <summary>
		/// Knives do nothing under power or during a slide. In a jump or on the rope, contacts on
		/// the main box (tag 0) are ignored. Any other hit costs a life, destroys the knife and
		/// lets go of the rope.
		/// </summary>
		public void startContactBullet(ref Knife knife, int fixtureHero){
			if((GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0) || (throwDarkHero || GameController.gameInstance.headStartOn)){
				return;
			}
			
			if(state == 3){			//No change if hero sliding
				return;
			}
			else if(state == 2 || state == 6){		//No change if hero is jumping or hanging rope
				if(fixtureHero == 0){
					return;
				}
			}
			
			positionRightOfHeroAtTimeOfDeath = false;
			heroDead(positionRightOfHeroAtTimeOfDeath);
			knife.destroyed = true;
			if(gmRope != null){
				gmRope.holdingHero = false;
			}
			gmRope = null;	
			holdingRope = false;
		}
		
		public void startContactJewel(ref Jewel jewel){
			if(jewel.destroyed){
				return;
			}
			GameController.gameInstance.jewelsTaken++;
			GameController.gameInstance.pointsScored += (int)(50 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);			
			// The jewel stores the same truncated amount for its own display: 50, or 100 when
			// powerNumber % 17 == 0, times multiplierGame / 10.
			jewel.pointsScored = (int)(50 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10.0f);
			jewel.isdestroying = true;			//to destroy the objet after 15 counts
			jewel.destroyCounter = 0;
			GameController.gameInstance.coinCounter = 3; 															//coinCounter changes texture of cointlText in gameController render function
			
			// Jewels taken while sliding get a destroySize of 2.0.
			if(state == 3){
				jewel.destroySize = 2.0f;
			}
			// GameController.counterLastCoin is the deadline for the next coin in a combo. A coin
			// within 400 ms raises multiplierCoin; otherwise it resets to 0. For example, the
			// third quick coin plays at pitch 0.9. No sound plays when freeCoinSoundIndex returns
			// -1.
			DateTime time2 = DateTime.Now;
			if(time2 > GameController.counterLastCoin){
				multiplierCoin = 0;
			}
			else{
				multiplierCoin++;
			}
			
			int theIndex = AudioManager.instance.freeCoinSoundIndex();
			if(theIndex != -1){
				AudioManager.instance.coin[theIndex].pitch = (0.7f + (multiplierCoin/10f));   //playPitch for coin
				AudioManager.instance.coin[theIndex].Play();    //sound is not playing for some coins continuously, because there is no feature in Unity to see that whether we can play or not
			}
			
			GameController.counterLastCoin = time2.AddMilliseconds(400);
		}
		
		
		/// <summary>
		/// Only queues the jump. Render performs it on its next frame in state 1, or in state 3
		/// once imgIdx reaches 12; in other states the request stays pending.
		/// </summary>
		public void startJump(){
			changeState = 4;
		}
		
		/// <summary>
		/// Setting y velocity to 0 first means every jump starts from the same vertical speed. An
		/// upward force of 850 (30 fps) or 1000 (60 fps) then acts on the next physics step.
		/// Clearing the contacts makes the hero count as airborne at once.
		/// </summary>
		public void startActualJump(){
			m_body.m_linearVelocity.x = currentSpeed;
			m_body.m_linearVelocity.y = 0;
			startContact1B2vec2.x = 0;
			startContact1B2vec2.y = (float)(!RenderingEngine.frameRate60 ? 850 : 1000);
			m_body.ApplyForce(startContact1B2vec2, m_body.WorldCenter);
			
			m_contacting = false;			
			numberInContact = 0;		
		}
		
		public void startSlide(){
			
		}

		public void startActualSlide(){
			
		}
		
		/// <summary>
		/// Sensor jumps happen only under power: a nonzero multiple of 5, the ghost active, or a
		/// head start. They never happen with powerNumber 0 or in the first 15 counts of a jump.
		/// Only the front sensor (14) reacts: type 20 pushes with 850 or 1000, and type 21 with a
		/// stronger 915 or 1100.
		/// </summary>
		public void startContact(int sensorFixtureType, int fixtureSide){  // sensor fixture type will help us know to jump from which height
			if(GameController.gameInstance.powerNumber != 0 && (GameController.gameInstance.powerNumber % 5 != 0 && !throwDarkHero && !GameController.gameInstance.headStartOn)){
				return;
			}
			
			if(GameController.gameInstance.powerNumber == 0){	//haven't taken any power back.
				GameController.gameInstance.powerNumber = 0;
				return;
			}
			
			if(state == 2 && counter < 15){		//during jumping 0 , 1 , 2... are not original images , between all is not original images too, so if hero starts jump we need
				return;							//original images, so we will change hero's images only when covers original images from 16 onwards till 60
			}
			if(fixtureSide == 14){
				if(sensorFixtureType == 20){ 	//jump from top
					m_body.m_linearVelocity.x = currentSpeed;
					m_body.m_linearVelocity.y = 0;
					startContact1B2vec2.x = 0;
					startContact1B2vec2.y = (float)(!RenderingEngine.frameRate60 ? 850 : 1000);
					m_body.ApplyForce(startContact1B2vec2, m_body.WorldCenter);
					m_contacting = false;			
					numberInContact = 0;			
					sliding = false;				
					slidingCounter = 0;			
					chooseJumpType();
					state = 2;					//jump
					counter = 0;
				}
				else if(sensorFixtureType == 21){ 	//jump from bottom
					m_body.m_linearVelocity.x = currentSpeed;
					m_body.m_linearVelocity.y = 0;
					startContact1B2vec2.x = 0;
					startContact1B2vec2.y = (float)(!RenderingEngine.frameRate60 ? 915 : 1100);
					m_body.ApplyForce(startContact1B2vec2, m_body.WorldCenter);
					m_contacting = false;			
					numberInContact = 0;			
					sliding = false;				
					slidingCounter = 0;			
					chooseJumpType();
					state = 2;					//jump
					counter = 0;
				}
			}
		}
		
		/// <summary>
		/// Uses the same gate as the two-integer overload, except that powerNumber 0 passes it. The
		/// jump is the standard force of 850 or 1000.
		/// </summary>
		public void startContact(ref EnemyJumpSensorClue enemyJumpSensorClue){ // will give clue to the hero of when to jump (just change the height of the jump from up to down)
			if(GameController.gameInstance.powerNumber != 0 && (GameController.gameInstance.powerNumber % 5 != 0 && !throwDarkHero && !GameController.gameInstance.headStartOn)){
				return;
			}
			m_body.m_linearVelocity.x = currentSpeed;
			m_body.m_linearVelocity.y = 0;
			startContact1B2vec2.x = 0;
			startContact1B2vec2.y = (float)(!RenderingEngine.frameRate60 ? 850 : 1000);
			m_body.ApplyForce(startContact1B2vec2, m_body.WorldCenter);
			m_contacting = false;			
			numberInContact = 0;			
			sliding = false;				
			slidingCounter = 0;			
			chooseJumpType();
			state = 2;					//jump
			counter = 0;
		}
		
		/// <summary>
		/// On the last life the hero enters state 8 with counter 0. Otherwise a life is lost, the
		/// ghost is thrown from the hero's position with counter 120, and the state is left as it
		/// was. angleAtTimeOfDeath is truncated to whole degrees mod 360, so 370.6 becomes 10;
		/// callers that record a new angle do so after this call.
		/// </summary>
		public void heroDead(bool ptnRghtOfHeroAtTimeOfDeath){
			AudioManager.instance.hero_hit.pitch = (0.7f + (Common.rand.Next(5)/10f));
			AudioManager.instance.hero_hit.Play();
			try{
			if(Game.musicMuted == 1){
			}
			}
			catch(Exception){
				
			}
			if(GameController.gameInstance.livesLeft == 0){
				state = 8; //falling	
				counter = 0;
			}
			else{		 // if it is zero it ll give dynamic error
				GameController.gameInstance.livesLeft--;
				AudioManager.instance.life_taken.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
				AudioManager.instance.life_taken.Play();
				
				throwDarkHero = true;			
				throwDarkHeroCounter = 120;
				m_centre_darkHero.x = m_centre.x;
				m_centre_darkHero.y = m_centre.y;
			}
			positionRightOfHeroAtTimeOfDeath = ptnRghtOfHeroAtTimeOfDeath;
			angleAtTimeOfDeath = (int)angleAtTimeOfDeath % 360;
			
		}
		
		/// <summary>
		/// Same lives logic as heroDead but without the hit sound. With lives left, the body is
		/// moved to y 300 pixels at the same x and angle 0, and the hero runs again with the slide
		/// cleared.
		/// </summary>
		public void heroFall(bool ptnRghtOfHeroAtTimeOfDeat){
			
			if(GameController.gameInstance.livesLeft == 0){
				state = 8; //falling	
				counter = 0;
			}
			else{	 	// if it is zero it ll give dynamic error
				GameController.gameInstance.livesLeft--;
				AudioManager.instance.life_taken.pitch = (0.9f + (Common.rand.Next(10)/100f)); 
				AudioManager.instance.life_taken.Play();
				
				throwDarkHero = true;			
				throwDarkHeroCounter = 120;
				m_centre_darkHero.x = m_centre.x;
				m_centre_darkHero.y = m_centre.y;
				
				startContact1B2vec2.x = m_centre.x/Common.PTM_RATIO;
				startContact1B2vec2.y = 300/Common.PTM_RATIO;
				m_body.SetTransform(startContact1B2vec2, 0);
				
				state = 1;
				counter = 0;
				
				sliding = false;				
				slidingCounter = 0;
			}
			
			positionRightOfHeroAtTimeOfDeath = ptnRghtOfHeroAtTimeOfDeat;
			angleAtTimeOfDeath = (int)angleAtTimeOfDeath % 360;
		}

		/// <summary>
		/// The window scales with currentSpeed / originalSpeed. At equal speeds, a big enemy 60 to
		/// 150 pixels ahead gives jumpType 2; at half speed the window is 30 to 75 pixels. The
		/// first match in list order wins, and jumpType is 0 when nothing matches.
		/// </summary>
		public void chooseJumpType(){		// chooses whether hero should jump for dark bottom using the big enemies just ahead
			for(int i = 0 ; i < GameController.gameInstance.enemyListFront.Count; i++){
				if(GameController.gameInstance.enemyListFront[i].m_centre.x - m_centre.x < (150 * currentSpeed / originalSpeed) && GameController.gameInstance.enemyListFront[i].m_centre.x - m_centre.x > (60 * currentSpeed / originalSpeed)
				   && GameController.gameInstance.enemyListFront[i].bigNotSmall){
					jumpType = 2;
					return;
				}
			}
			
			jumpType = 0;
		}
	}
}
