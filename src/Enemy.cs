/*
 * Simulates and draws one enemy: a plain runner, a knife-throwing runner, a motorbike rider, or a
 * motorbike rider that shoots. The constructor sets size, kind and direction, then builds two
 * Box2D bodies joined by a revolute joint: a main body under gravity, and a head body with no
 * gravity that carries the trigger fixtures. AdjustPositions copies the physics position into
 * pixel coordinates and drives velocity, tilt, shooting and the death throw from state. Render
 * picks a sprite-sheet frame from state and counter, advances counter and draws. The contact
 * callbacks move state between not-landed, waiting, running, jumping and sliding, and destroyBody
 * releases the joint and both bodies.
 */
using System;
using UnityEngine;
using Box2D;
using Box2D.Dynamics;
using Box2D.Common;
using Box2D.Collision;
using Box2D.Collision.Shapes;
using Box2D.Dynamics.Joints;

namespace NinjaMission
{
    /// <summary>
    /// Keeps its own animation state machine in state and counter, and stores its position in
    /// pixels in m_centre while Box2D works in units of pixels divided by Common.PTM_RATIO.
    /// </summary>
    public class Enemy : GameObjectVelrinor
    {
        /// <summary>
        /// State held from construction until the first ground contact. The obstacle handlers
        /// ignore every contact while it holds, and startContact(int) replaces it on touching
        /// ground.
        /// </summary>
        public const int ENEMY_NOT_LANDED = 9;

        /// <summary>
        /// bigNotSmall picks the larger body and sprite set. straightNotBack is the direction of
        /// travel: when true, motorbikes are driven toward +x and motorbike and runner sprites are
        /// turned 180 degrees about Y.
        /// </summary>
        public bool bigNotSmall, straightNotBack;
        /// <summary>
        /// Second body above the main one. Its gravityScale is 0 and it carries the head sensor
        /// plus the front and rear fixtures that trigger jumps and slides.
        /// </summary>
        public b2Body m_bodyHead;
        /// <summary>
        /// lastShoot drops by one on each AdjustPositions call of a shooting type, and an attack is
        /// allowed once it is below zero. shootInterval is 800 at 60 fps and 400 otherwise, so the
        /// wait is twice as many calls at the higher rate.
        /// </summary>
        public int lastShoot, shootInterval;

        /// <summary>
        /// A slide starts with slidingCounter at 90. AdjustPositions counts it down and uses it to
        /// tilt a motorbike up and back down before returning it to running.
        /// </summary>
        public bool sliding;
        public int slidingCounter;
        /// <summary>
        /// Set when a jump force is applied and cleared on landing. While set, AdjustPositions
        /// tilts a motorbike with the sign of its vertical velocity instead of holding it level.
        /// </summary>
        public bool enemyJump;
        /// <summary>
        /// Horizontal speed, in physics units per second, written into a motorbike's velocity on
        /// every AdjustPositions call. It stays 0 for runners.
        /// </summary>
        public float currentSpeed;

        public int weaponChoice;
        /// <summary>
        /// Shared by all enemies as scratch space. linearVelocityB2Vec2 serves in turn as a fixture
        /// offset, a spawn position, a teleport target and a velocity, so its contents mean
        /// something only right after they are written.
        /// </summary>
        public static b2Vec2 linearVelocityB2Vec2 = new b2Vec2(0, 0);
        public static b2Vec2 forceB2vec2 = new b2Vec2(0, 0);
        /// <summary>
        /// counter counts Render calls while the game runs and is reset on every state change.
        /// state holds a Common.ENEMY_* value or ENEMY_NOT_LANDED. frameSpeed is 8 at 60 fps and 4
        /// otherwise, which makes the jump and slide animations last 80 or 40 counter ticks.
        /// </summary>
        public int counter, state,changestate,frameSpeed;

        /// <summary>
        /// Set by AdjustPositions when a weapon runner attacks. The next Render that shows frame 1
        /// spawns the knife and clears it.
        /// </summary>
        public bool throwKnife;
        /// <summary>
        /// Connects m_body and m_bodyHead. destroyBody removes it before either body.
        /// </summary>
        public b2RevoluteJoint m_joint;
        public bool positionRightOfHeroAtTimeOfDeath; //0 left 1 right
        public bool carringPower;
        public int powerOrJewelType;
        /// <summary>
        /// bulletPos is an offset in pixels from m_centre. bulletRenderEffect and kickRenderEffect
        /// draw around it.
        /// </summary>
        public bool hitByBullet;
        public b2Vec2 bulletPos;
        public bool kickEffect;
        /// <summary>
        /// When set, Render shifts a big runner's sprite sideways, left or right according to
        /// positionRightOfHeroAtTimeOfDeath.
        /// </summary>
        public bool heroDeadByThisEnemy;

        /// <summary>
        /// Incremented on each AdjustPositions call and capped at 200. A motorbike resets it to 0
        /// on its first landing.
        /// </summary>
        public int counterFromFirstStartedRunning;
        /// <summary>
        /// Random pose choice for runners. Render's switch covers the values 0 to 9 in five groups.
        /// </summary>
        public int staticEnemyType;
        /// <summary>
        /// Frame index drawn on the previous Render, used to decide whether to draw the trail
        /// effect. It is -1 until the first runner frame is chosen.
        /// </summary>
        public int prevImage;

        /// <summary>
        /// Set by other code to a barrier the runner overlaps. The next AdjustPositions moves a
        /// plain runner to the side of the barrier it is already on and then clears this field.
        /// </summary>
        public GameObjectVelrinor barrierObstruct;
        public float lasttranslateX;

        /// <summary>
        /// Maps type 0 to 3 onto runner, weapon runner, motorbike and motorbike shooter, and sets
        /// dimensions in pixels: big is 77 by 62, small is 90 by 38, or 90 by 42 in the tutorial.
        /// Big runners get 4% more height, 62 to 64.48. Only motorbikes keep the speed argument.
        /// Every valid type starts in ENEMY_NOT_LANDED.
        /// </summary>
        public Enemy(ref b2World world, b2Vec2 position, bool strDirection, float angle, int type, float speed, bool bgNtSmall)
        {
            // There is no small weapon runner, so a small type 1 becomes a plain runner.
            if (!bgNtSmall && type == 1)
            {
                type = 0;
            }

            // Runners, types 0 and 1, always start with straightNotBack false, whatever direction
            // was passed.
            if (type <= 1)
            {
                strDirection = false;
            }
            barrierObstruct = null;

            m_body = null;
            m_centre = new b2Vec2(position.x, position.y);
            bigNotSmall = bgNtSmall;
            if (bigNotSmall)
            {
                m_dimensions.x = 77;
                m_dimensions.y = 62;
            }
            else
            {
                m_dimensions.x = 90;
                if (Game.tutorialOn)
                {
                    m_dimensions.y = 42;
                }
                else
                {
                    m_dimensions.y = 38;
                }
            }

            m_angle = angle;
            straightNotBack = strDirection;
            currentSpeed = 0;

            // A type outside 0 to 3 leaves m_type as the base class set it and state at its
            // default of 0.
            switch (type)
            {
                case 0:
                    {
                        m_type = Common.RUNNING_ENEMY;
                        state = ENEMY_NOT_LANDED;
                        if (bigNotSmall)
                        {
                            // The width factor of 1.0 keeps 77. The height factor gives 62 * 1.04
                            // = 64.48.
                            m_dimensions.x *= 1.0f;
                            m_dimensions.y *= 1.04f;
                        }
                    }
                    break;
                case 1:
                    {
                        m_type = Common.RUNNING_ENEMY_WITH_WEAPON;
                        state = ENEMY_NOT_LANDED;
                        if (bigNotSmall)
                        {
                            m_dimensions.x *= 1.0f;
                            m_dimensions.y *= 1.04f;
                        }
                    }
                    break;
                case 2:
                    {
                        m_type = Common.MOTORBIKE_ENEMY;
                        // Only motorbikes move under their own velocity, so only they keep the
                        // speed passed in.
                        currentSpeed = speed;
                        state = ENEMY_NOT_LANDED;
                    }
                    break;
                case 3:
                    {
                        m_type = Common.MOTORBIKE_SHOOTER_ENEMY;
                        currentSpeed = speed;
                        state = ENEMY_NOT_LANDED;
                    }
                    break;
            }

            // Must come after the sizing above, because the body positions, box sizes and joint
            // anchors are all computed from m_centre and m_dimensions.
            SetPhysicalBody(ref world);

            throwKnife = false;
            destroyed = false;
            lastShoot = 0;
            shootInterval = (RenderingEngine.frameRate60) ? 800 : 400;
            sliding = false;
            slidingCounter = 0;
            enemyJump = false;
            weaponChoice = 0;
            counter = 0;
            hitByBullet = false;
            kickEffect = false;
            changestate = -1;
            frameSpeed = (RenderingEngine.frameRate60) ? 8 : 4;

            positionRightOfHeroAtTimeOfDeath = true;

            counterFromFirstStartedRunning = 0;
            // If Common.rand is a System.Random, Next(10) gives 0 to 9, which matches the cases in
            // Render.
            staticEnemyType = Common.rand.Next(10);

            carringPower = false;
            if (carringPower)
                powerOrJewelType = Common.rand.Next(11);
            else
                powerOrJewelType = 0;

            // -1 tells Render to seed prevImage from the first frame it picks.
            prevImage = -1;
        }

        /// <summary>
        /// Builds the head body, the main body, three fixtures on the head body and one on the main
        /// body, then the revolute joint between the bodies. A single bodyDef, shape and fixture
        /// definition are reused, so each property must be set again before each creation. Box2D
        /// copies the shape into each fixture when it is created, so the later SetAsBox calls do
        /// not change earlier fixtures.
        /// </summary>
        public void SetPhysicalBody(ref b2World world)
        {
            b2BodyDef bodyDef = new b2BodyDef();
            bodyDef.type = b2BodyType.b2_dynamicBody;
            // The head centre sits h/2 + h/6 = 2h/3 above m_centre. For a big runner with h =
            // 64.48 that is about 43 px.
            bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, (m_centre.y + m_dimensions.y / 2 + m_dimensions.y / 6) / Common.PTM_RATIO);
            bodyDef.fixedRotation = true;
            bodyDef.userData = this;
            // The head gets no gravity and is carried by the joint to the main body.
            bodyDef.gravityScale = 0;
            bodyDef.allowSleep = true;
            m_bodyHead = world.CreateBody(bodyDef);

            b2PolygonShape shape1 = new b2PolygonShape();
            // Half-extents of w/7 and h/2 give a box 2w/7 wide and h tall. For a big enemy, 77 *
            // 2/7 = 22 px wide.
            shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 7), m_dimensions.y / (Common.PTM_RATIO * 2));

            b2FixtureDef fixDef1 = new b2FixtureDef();
            fixDef1.shape = shape1;
            fixDef1.density = 0.0001f;
            fixDef1.friction = 0.0f;
            fixDef1.restitution = 0;
            fixDef1.userData = Common.ENEMYHEADFIXTURE;
            // A near-zero-density sensor, so it reports contacts without pushing anything or
            // adding mass.
            fixDef1.isSensor = true;
            m_bodyHead.CreateFixture(fixDef1);

            // gravityScale is set back to 1 because the main body must fall. The rest of bodyDef
            // still holds the head body's values.
            bodyDef.gravityScale = 1;
            bodyDef.type = b2BodyType.b2_dynamicBody;
            // The main body's origin is at (cx - w/7, cy - h/2) in pixels.
            bodyDef.position.Set((m_centre.x - m_dimensions.x / 7) / Common.PTM_RATIO, (m_centre.y - m_dimensions.y / 2) / Common.PTM_RATIO);
            bodyDef.fixedRotation = true;
            bodyDef.userData = this;
            bodyDef.allowSleep = true;
            m_body = world.CreateBody(bodyDef);

            // The offset (w/7, h/2) puts the box centre back on m_centre. In x, cx - w/7 + w/7 =
            // cx. In y, cy - h/2 + h/2 = cy.
            linearVelocityB2Vec2.x = m_dimensions.x / 7 / Common.PTM_RATIO;
            linearVelocityB2Vec2.y = m_dimensions.y / 2 / Common.PTM_RATIO;
            shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 7), m_dimensions.y / (Common.PTM_RATIO * 2), linearVelocityB2Vec2, 0);

            fixDef1.shape = shape1;

            // The solid collision box, with zero friction and zero restitution, tagged
            // ENEMYFIXTURE for the contact handlers.
            fixDef1.density = 1.8f;
            fixDef1.friction = 0.0f;
            fixDef1.restitution = 0;
            fixDef1.userData = Common.ENEMYFIXTURE;
            fixDef1.isSensor = false;
            m_body.CreateFixture(fixDef1);

            // The two trigger fixtures added below have zero density, so they add no mass to the
            // head body.
            fixDef1.density = 0;
            if (bigNotSmall)
            {
                // The front fixture sits 5w/6 - w/7 ahead of the head origin, with half-width w/3.
                // For w = 77 that is 64.17 - 11 = 53.17 px ahead and 25.67 px half-width. Its
                // half-height is 47 for big enemies and 25 for small ones, before dividing by
                // PTM_RATIO.
                linearVelocityB2Vec2.x = 5f * m_dimensions.x / (Common.PTM_RATIO * 6) - (m_dimensions.x / (Common.PTM_RATIO * 7));
                linearVelocityB2Vec2.y = -5f / (Common.PTM_RATIO * 2);
                shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 3), 47 / Common.PTM_RATIO, linearVelocityB2Vec2, 0);
            }
            else
            {
                linearVelocityB2Vec2.x = 5f * m_dimensions.x / (Common.PTM_RATIO * 6) - (m_dimensions.x / (Common.PTM_RATIO * 7));
                linearVelocityB2Vec2.y = -2.5f / (Common.PTM_RATIO * 2);
                shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 3), 25 / Common.PTM_RATIO, linearVelocityB2Vec2, 0);
            }
            // This front fixture is solid, not a sensor. fixDef1.userData still holds
            // ENEMYFIXTURE, so the tag is replaced on the created fixture.
            fixDef1.isSensor = false;
            b2Fixture fixture = m_bodyHead.CreateFixture(fixDef1);
            fixture.UserData = Common.ENEMYSENSORHEADFIXTURE;

            if (bigNotSmall)
            {
                // The rear fixture sits w/2 + w/7 behind the head origin. For w = 77 that is -38.5
                // - 11 = -49.5 px.
                linearVelocityB2Vec2.x = -m_dimensions.x / (Common.PTM_RATIO * 2) - (m_dimensions.x / (Common.PTM_RATIO * 7));
                linearVelocityB2Vec2.y = -5f / (Common.PTM_RATIO * 2);
                shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 3), 47 / Common.PTM_RATIO, linearVelocityB2Vec2, 0);
            }
            else
            {
                linearVelocityB2Vec2.x = -m_dimensions.x / (Common.PTM_RATIO * 2) - (m_dimensions.x / (Common.PTM_RATIO * 7));
                linearVelocityB2Vec2.y = -2.5f / (Common.PTM_RATIO * 2);
                shape1.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 3), 25 / Common.PTM_RATIO, linearVelocityB2Vec2, 0);
            }
            // The rear fixture is a sensor and is tagged ENEMYSENSORSIDEFIXTURE after creation,
            // the same way as the front one.
            fixDef1.isSensor = true;
            fixture = m_bodyHead.CreateFixture(fixDef1);
            fixture.UserData = Common.ENEMYSENSORSIDEFIXTURE;

            b2RevoluteJointDef revoluteJointDef = new b2RevoluteJointDef();
            revoluteJointDef.BodyA = m_body;
            revoluteJointDef.BodyB = m_bodyHead;
            revoluteJointDef.CollideConnected = false;

            // Anchor A is w/7 right of the main body origin, which puts it horizontally over
            // m_centre, and h/6 up. Anchor B is h/2 below the head centre, at the head box's
            // bottom edge.
            revoluteJointDef.localAnchorA.Set(m_dimensions.x / (Common.PTM_RATIO * 7), m_dimensions.y / (Common.PTM_RATIO * 6));
            revoluteJointDef.localAnchorB.Set(0, -m_dimensions.y / (Common.PTM_RATIO * 2));
            revoluteJointDef.referenceAngle = 0;
            // The motor turns at 360 degrees per second with torque capped at 60, and the limit
            // keeps the relative angle within plus or minus 90 degrees.
            revoluteJointDef.enableMotor = true;
            revoluteJointDef.maxMotorTorque = 60;
            revoluteJointDef.motorSpeed = 360 * Common.DEGTORAD;
            revoluteJointDef.enableLimit = true;
            revoluteJointDef.lowerAngle = -90 * Common.DEGTORAD;
            revoluteJointDef.upperAngle = 90 * Common.DEGTORAD;
            m_joint = (b2RevoluteJoint)world.CreateJoint(revoluteJointDef);
        }

        ~Enemy()
        {

        }

        /// <summary>
        /// Picks a 1-based frame index startPosX from state and counter, advances counter, and
        /// draws the body quad from a sheet laid out 9 frames per row. It may also spawn a knife,
        /// draw a trail for big runners and draw the bullet-hit effect. State changes made here,
        /// from shooting to waiting and from jumping or sliding to running, happen in Render rather
        /// than in AdjustPositions.
        /// </summary>
        public override void Render()
        {
            // interval is the cycle length in counter ticks. It is 10 unless a runner pose below
            // changes it.
            int startPosX = 1;
            int interval = 10;
            switch (state)
            {
                case Common.ENEMY_WAITING:
                case Common.ENEMY_RUNNING:
                    {
                        if (m_type == Common.MOTORBIKE_ENEMY || m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                        {
                            // Motorbikes cycle frames 1 to 10. At 60 fps counter runs 0 to 39 and
                            // is divided by 4; otherwise it runs 0 to 19 and is divided by 2.
                            startPosX = (counter / ((RenderingEngine.frameRate60) ? 4 : 2)) + 1;
                            if (counter >= interval * ((RenderingEngine.frameRate60) ? 4 : 2) - 1)
                            {
                                counter = 0;
                            }
                        }
                        else
                        {
                            switch (staticEnemyType)
                            {
                                case 0:
                                case 1:
                                    {
                                        // Poses 0 and 1: at 30 fps counter runs 0 to 35 and is
                                        // divided by 9, giving frames 7 to 10. At 60 fps it is
                                        // divided by 18, giving only frames 7 and 8.
                                        startPosX = counter / ((RenderingEngine.frameRate60) ? 18 : 9) + 7;
                                        interval = 36;
                                    }
                                    break;
                                case 2:
                                case 3:
                                    {
                                        startPosX = 8;
                                    }
                                    break;
                                case 4:
                                case 5:
                                    {
                                        startPosX = 9;
                                    }
                                    break;
                                case 6:
                                case 7:
                                case 8:
                                case 9:
                                    {
                                        // The divisor reduces to staticEnemyType, doubled at 60
                                        // fps. Example for pose 6 at 30 fps: interval 24, counter
                                        // 0 to 23 divided by 6 gives frames 7 to 10.
                                        startPosX = counter / ((4 + (staticEnemyType - 4)) * ((RenderingEngine.frameRate60) ? 2 : 1)) + 7;
                                        interval = 16 + 4 * (staticEnemyType - 4);
                                    }
                                    break;
                            }

                            // Frame 10 is shown as frame 8.
                            if (startPosX == 10)
                            {
                                startPosX = 8;
                            }
                            // Facing overrides the cycle. Behind the hero, the frame is always 8.
                            // Ahead of the hero by less than 50 px, a weapon runner shows frame 6
                            // and a plain runner frame 7.
                            if (m_centre.x - GameController.gameInstance.hero.m_centre.x < 0)
                            {
                                startPosX = 8;
                            }
                            else if (m_centre.x - GameController.gameInstance.hero.m_centre.x > 0 &&
                                m_centre.x - GameController.gameInstance.hero.m_centre.x < 50)
                            {
                                if (m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                                {
                                    startPosX = 6;
                                }
                                else
                                {
                                    startPosX = 7;
                                }
                            }

                            if (prevImage == -1)
                            {
                                prevImage = startPosX;
                            }


                            // The cycle wraps at interval - 1. This does not depend on frame rate,
                            // so the 60 fps cycles above reach fewer frames.
                            if (counter >= interval - 1)
                            {
                                counter = 0;
                            }
                        }
                    }
                    break;
                case Common.ENEMY_RUNNING_SHOOTING:
                    {
                        // Maps the shooting cycle onto frames 1 to 6. At 30 fps counter 0 to 9
                        // gives counter * 6 / 10 + 1; for example counter 5 gives frame 4.
                        startPosX = (int)((counter * 6f) / (interval * 1f * ((RenderingEngine.frameRate60) ? 2 : 1)) + 1);

                        // When the cycle ends the enemy goes back to waiting on frame 1.
                        if (counter >= interval * 1 * ((RenderingEngine.frameRate60) ? 2 : 1) - 1)
                        {
                            counter = 0;
                            startPosX = 1;
                            state = Common.ENEMY_WAITING;
                        }
                    }
                    break;
                case Common.ENEMY_JUMPING:
                    {
                        // The jump animation lasts interval * frameSpeed ticks, 80 at 60 fps and
                        // 40 otherwise.
                        if (counter < interval * frameSpeed * 1)
                        {
                            // Flipping the sign for back-facing enemies turns the tilt into a
                            // positive angle in either direction. Below 30 degrees shows frame 11,
                            // below 50 frame 12, and 50 or more frame 13.
                            if (((straightNotBack) ? m_angle : -m_angle) < 30)
                            {
                                startPosX = 11;
                            }
                            else if (((straightNotBack) ? m_angle : -m_angle) < 50)
                            {
                                startPosX = 12;
                            }
                            else
                            {
                                startPosX = 13;
                            }
                        }
                        else
                        {
                            if (((straightNotBack) ? m_angle : -m_angle) > 40)
                            {
                                startPosX = 13;
                            }
                            else
                            {
                                startPosX = 14;
                            }
                        }
                        // Exact equality is used, so the jump ends on the tick counter reaches 79
                        // (or 39) and returns the enemy to running.
                        if (counter == interval * frameSpeed - 1)
                        {
                            state = Common.ENEMY_RUNNING;
                            startPosX = 1;
                            counter = 0;
                        }
                    }
                    break;
                case Common.ENEMY_SLIDING:
                    {
                        startPosX = 15 + (counter * 8) / (interval * frameSpeed * 1);

                        // The first half of the slide maps tilt 0 to 90 onto frames 15 to 17. The
                        // second half uses 17 + (90 - tilt) * 3 / 45, so tilt 90 gives 17 and tilt
                        // 45 gives 20.
                        if (counter <= interval * frameSpeed / 2)
                        {
                            startPosX = (int)(15 + ((straightNotBack) ? m_angle : -m_angle) * 2 / 90);
                        }
                        else
                        {
                            startPosX = (int)(17 + (90 - ((straightNotBack) ? m_angle : -m_angle)) * 3 / 45);
                        }
                        // Tilts below 45 in the second half would go past 20, so the frame is
                        // capped there.
                        if (startPosX >= 20)
                        {
                            startPosX = 20;
                        }
                        if (counter == interval * frameSpeed - 1)
                        {
                            state = Common.ENEMY_RUNNING;
                            startPosX = 1;
                            counter = 0;
                        }
                    }
                    break;
                case Common.ENEMY_DEAD_FALLING:
                    {
                        // At 30 fps the divisor is 10 * 4 * 1 = 40: counter 0 gives frame 33 and
                        // counter 8 gives 33 + 120 / 40 = 36, where it stays. At 60 fps the
                        // divisor is 160 and frame 36 is reached at counter 32.
                        startPosX = 33 + (counter * 15) / (interval * frameSpeed * ((RenderingEngine.frameRate60) ? 2 : 1));
                        if (startPosX > 36)
                        {
                            startPosX = 36;
                        }
                    }
                    break;
            }
            // counter only advances while the game is neither paused nor over, so every animation
            // and timed effect freezes with the game.
            if (!GameController.gamePaused && !GameController.gameOver)
            {
                counter++;
            }

            // The shooting state starts at counter 0, which gives frame 1, so the knife spawns on
            // the first shooting frame. It appears at (x - 10, y + h) in pixels.
            if ((startPosX == 1) && (throwKnife))
            {
                linearVelocityB2Vec2.x = m_centre.x - 10;
                linearVelocityB2Vec2.y = m_centre.y + m_dimensions.y;
                Knife knife = new Knife(ref GameController.gameInstance.m_world, linearVelocityB2Vec2, false, 0, 1);
                GameController.gameInstance.knifeList.Add(knife);
                throwKnife = false;
            }

            // Motorbikes and dead enemies use material pass 13 (big) or 15 (small). Living runners
            // use pass 11.
            if (m_type == Common.MOTORBIKE_ENEMY || m_type == Common.MOTORBIKE_SHOOTER_ENEMY ||
                state == Common.ENEMY_DEAD_FALLING)
            {
                if (bigNotSmall)
                {
                    RenderingEngine.rdrEngine.setMaterialPass(13);
                }
                else
                {
                    RenderingEngine.rdrEngine.setMaterialPass(15);
                }
            }
            else
            {
                RenderingEngine.rdrEngine.setMaterialPass(11);
                if (!bigNotSmall)
                {
                    // Small living runners use the same sheet one row lower: nine frames on, so
                    // frame 8 becomes 17.
                    startPosX = startPosX + 9;
                }
            }
            // The quad spans w horizontally and runs from h/2 below the origin to h above it.
            GameController.setVerticess(-m_dimensions.x / 2, -m_dimensions.y / 2, -0.5f, m_dimensions.x / 2, -m_dimensions.y / 2, -0.5f, -m_dimensions.x / 2, m_dimensions.y, -0.5f, m_dimensions.x / 2, m_dimensions.y, -0.5f);

            // Column and row of the frame. Frame 17 gives x = 7 and y = 1.
            int x = (startPosX - 1) % 9;
            int y = (startPosX - 1) / 9;

            // Cells are 113 px on a sheet 1024 px wide, and 256 px tall, or 512 px for motorbikes
            // and the dead. Example: x = 7 gives u from 791/1024 to 904/1024, and y = 1 on the 256
            // sheet gives v from 30/256 to 142/256.
            float singleXOffset = 113.0f;
            float singleYOffset = 113.0f;
            float bigDimension = 1024f;
            float smallDimension = 256f;
            if (m_type == Common.MOTORBIKE_ENEMY || m_type == Common.MOTORBIKE_SHOOTER_ENEMY ||
                state == Common.ENEMY_DEAD_FALLING)
            {
                smallDimension = bigDimension /2;
            }
            // Screen x is relative to the hero: the hero's offset from initialX is subtracted,
            // together with w/3 of the enemy and hero.w/6 of the hero.
            float translateX = m_centre.x - m_dimensions.x / 3 - ((GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX));
            float translateY = m_centre.y + (m_dimensions.y / 2) - 5 + GameController.gameInstance.yDisturbance;

            float scaleX = 1;
            float scaleY = 1;
            float yrotationH = 0;
            float zrotationH = 0;

            if (!bigNotSmall)
            {
                // Small enemies are lifted 5 px and stretched 1.21 times vertically.
                translateY += 5;
                scaleY = scaleY * 1.21f;
            }

            if (!straightNotBack)
            {
                // Back-facing enemies are raised by sin(angle) * 2w/7 while tilted. A tilt of 0
                // adds nothing.
                translateY += (float)(Math.Sin(Common.DEGTORAD * m_angle) * m_dimensions.x * (2.0 / 7.0));
            }
            if (m_type == Common.MOTORBIKE_ENEMY || m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
            {
                // The texture coordinates are the same in every branch. A rightward-facing sprite
                // is mirrored only by the 180 degree Y rotation.
                if (straightNotBack)
                {
                    yrotationH = 180;
                    GameController.setTexCoords(x * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, x * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension);
                }
                else
                {
                    GameController.setTexCoords(x * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, x * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension);
                }
            }
            else if (m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
            {
                if (straightNotBack)
                {
                    yrotationH = 180;
                    GameController.setTexCoords(x * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, x * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension);
                }
                else
                {
                    GameController.setTexCoords(x * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, x * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension);
                }
            }
            else
            {
                GameController.setTexCoords(x * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - (y + 1) * singleYOffset) / smallDimension, x * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension, (x + 1) * singleXOffset / bigDimension, (smallDimension - y * singleYOffset - 1) / smallDimension);
            }

            // Dead big runners are drawn 1.3 times wider.
            if (bigNotSmall)
            {
                if (m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                {
                    if (state == Common.ENEMY_DEAD_FALLING)
                    {
                        scaleX = scaleX * 1.3f;
                    }
                }
            }

            // A big runner that killed the hero is shifted w/2 left if it was left of the hero, or
            // w/3 right otherwise.
            if (heroDeadByThisEnemy)
            {
                if (m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                {
                    if (bigNotSmall)
                    {
                        if (!(positionRightOfHeroAtTimeOfDeath))
                        {
                            translateX += -m_dimensions.x / 2f;
                        }
                        else
                        {
                            translateX += m_dimensions.x / 3;
                        }
                    }
                }
            }

            GameController.rotation.eulerAngles = new Vector3(0, yrotationH, zrotationH);
            // The quad is translated a further w/2 to the right before drawing.
            Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(translateX + m_dimensions.x / 2, translateY, 0), GameController.rotation, new Vector3(scaleX, scaleY, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(Color.white);
            GameController.globalGLDraw();
            GL.End();

            // For living big runners, a 70 by 30 overlay from the last quarter of the material 29
            // strip is drawn at 80% alpha above the body, only on the Render where the frame index
            // changes.
            if (m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
            {
                if (!(state == Common.ENEMY_DEAD_FALLING))
                {
                    if (bigNotSmall)
                    {
                        if (prevImage != startPosX)
                        {
                            RenderingEngine.rdrEngine.setMaterialPass(29);

                            GameController.setVerticess(-35, -15.0f, -0.5f, 35, -15, -0.5f, 
                            -35, 15.0f, -0.5f, 35, 15.0f, -0.5f);
                            GameController.setTexCoords(3f/4f, 0, 1, 0, 1, 1, 1, 1);

                            translateX = m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX) + m_dimensions.x/4;
                            translateY = m_centre.y - 10 + m_dimensions.y * 1.5f + GameController.gameInstance.yDisturbance;
                            scaleX = 1;
                            scaleY = 1;
                            // When the frame index went down the overlay is mirrored and moved w/2
                            // left. When it went up it is moved 10 px right.
                            if (prevImage > startPosX)
                            {
                                translateX += -m_dimensions.x / 2;
                                scaleX *= -1;
                            }
                            if (prevImage < startPosX)
                            {
                                translateX += 10;
                            }
                            GameController.setColor(1, 1, 1, 0.8f);
                            GameController.rotation.eulerAngles = new Vector3(0, yrotationH, 0);
                            matrix = Matrix4x4.TRS(new Vector3(translateX, translateY, 0), GameController.rotation, new Vector3(scaleX, scaleY, 1));
                            GL.MultMatrix(matrix);
                            GL.Begin(GL.TRIANGLE_STRIP);
                            GL.Color(GameController.renderColorObject);
                            GameController.globalGLDraw();
                            GL.End();

                            // Recording the drawn frame means the overlay is not drawn again until
                            // the frame changes.
                            prevImage = startPosX;
                        }
                    }
                }

            }

            // The bullet hit effect is shown for the first 10 ticks of falling dead (20 at 60
            // fps).
            if (hitByBullet)
            {
                if (state == Common.ENEMY_DEAD_FALLING)
                {
                    if (counter < 10 * ((RenderingEngine.frameRate60) ? 2 : 1))
                    {
                        bulletRenderEffect();
                    }
                }
                
            }
            
        }

        /// <summary>
        /// Draws a 20 by 20 impact sprite at m_centre + bulletPos, shifted the same way as the
        /// body, and scaled up with counter. Render calls it only while a bullet-hit enemy is
        /// falling dead.
        /// </summary>
        public void bulletRenderEffect()
        {
            RenderingEngine.rdrEngine.setMaterialPass(33);

            GameController.setVerticess(-10, -10.0f, -0.5f, 10, -10, -0.5f,
                        -10, 10.0f, -0.5f, 10, 10, -0.5f);

            float translateX = 0;
            float translateY = 0;

            // For big runners the effect is offset w/4 to the left or w/6 to the right, matching
            // which side of the hero the enemy was on.
            if (m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
            {
                if (bigNotSmall)
                {
                    if (!(positionRightOfHeroAtTimeOfDeath))
                    {
                        translateX += -m_dimensions.x / 4f;
                    }
                    else
                    {
                        translateX += m_dimensions.x / 6;
                    }
                }
            }

            translateX += m_centre.x + bulletPos.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX);
            translateY += m_centre.y + bulletPos.y + GameController.gameInstance.yDisturbance;
            if (!straightNotBack)
            {
                translateY += (float)(Math.Sin(Common.DEGTORAD * m_angle) * m_dimensions.x * (2.0 / 7.0));
            }

            // The frame cycles 0 to 4 on a 4-column sheet of 64 px cells, 256 by 128. Frame 4
            // wraps to column 0 of row 1.
            int startPosX = ((counter / ((RenderingEngine.frameRate60) ? 4 : 2)) % 5);
            int x = startPosX % 4;
            int y = startPosX / 4;

            float singleXOffset = 64;
            float singleYOffset = 64;
            float smallDimensionX = 256f;
            float smallDimensionY = 128f;
            GameController.setTexCoords(x * singleXOffset / smallDimensionX, (smallDimensionY - (y + 1) * singleYOffset) / smallDimensionY, (x + 1) * singleXOffset / smallDimensionX, (smallDimensionY - (y + 1) * singleYOffset) / smallDimensionY, x * singleXOffset / smallDimensionX, (smallDimensionY - y * singleYOffset) / smallDimensionY, (x + 1) * singleXOffset / smallDimensionX, (smallDimensionY - y * singleYOffset) / smallDimensionY);


            GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
            // The sprite grows by a quarter per tick: counter 9 gives a scale of 3.25.
            Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(translateX, translateY, 0), GameController.rotation, new Vector3(1 + counter / 4f, 1 + counter / 4f, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(Color.white);
            GameController.globalGLDraw();
            GL.End();
        }

        /// <summary>
        /// Draws three 30 by 30 layers from quarters 2, 1 and 0 of the material 29 strip, all
        /// rotated by m_angle and placed at m_centre + bulletPos + (10, 20) relative to the hero.
        /// Each layer grows in from zero over the first three ticks; the layers then grow, fade or
        /// shrink with counter.
        /// </summary>
        public void kickRenderEffect()
        {
            RenderingEngine.rdrEngine.setMaterialPass(29);

            GameController.setVerticess(-15, -15.0f, -0.5f, 15, -15, -0.5f,
                        -15, 15.0f, -0.5f, 15, 15.0f, -0.5f);
            GameController.setTexCoords(2f / 4f, 0, 3 / 4f, 0, 2f / 4f, 1, 3 / 4f, 1);
            float scaleXY = 1;
            // While counter is under 3 the layer grows in: counter 0 gives scale 0 and counter 1
            // at 30 fps gives 0.33.
            if (counter < 3)
            {
                scaleXY *= (0.33f * counter / ((RenderingEngine.frameRate60) ? 2 : 1));
            }
            // The first layer keeps growing from 2.5 times by a quarter per tick at 30 fps (an
            // eighth at 60 fps) and keeps full opacity.
            scaleXY *= (2.5f + counter/(4f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            GameController.rotation.eulerAngles = new Vector3(0,0, m_angle);
            Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(m_centre.x + bulletPos.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX) + 10, m_centre.y + bulletPos.y + 20 + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(scaleXY, scaleXY, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(Color.white);
            GameController.globalGLDraw();
            GL.End();

            GameController.setVerticess(-15, -15.0f, -0.5f, 15, -15, -0.5f,
                        -15, 15.0f, -0.5f, 15, 15.0f, -0.5f);
            GameController.setTexCoords(1f / 4f, 0, 2f / 4f, 0, 1f / 4f, 1, 2f / 4f, 1);
            scaleXY = 1;
            if (counter < 3)
            {
                scaleXY *= (0.33f * counter / ((RenderingEngine.frameRate60) ? 2 : 1));
            }
            // Alpha drops slowly until counter 3 and then fast: at 30 fps counter 4 gives 1 - 1 /
            // 2.5 = 0.6.
            if(counter <= 3)
            {
                GameController.setColor(1 ,1,1, 1f - (counter-1)/ (10f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            }
            else
            {
                GameController.setColor(1, 1, 1, 1f - (counter - 3) / (2.5f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            }
            // The second layer grows from 1 times by a quarter per tick at 30 fps.
            scaleXY *= (1f + counter / (4f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
            matrix = Matrix4x4.TRS(new Vector3(m_centre.x + bulletPos.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX) + 10, m_centre.y + bulletPos.y + 20 + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(scaleXY, scaleXY, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(GameController.renderColorObject);
            GameController.globalGLDraw();
            GL.End();

            GameController.setVerticess(-15, -15.0f, -0.5f, 15, -15, -0.5f,
                        -15, 15.0f, -0.5f, 15, 15.0f, -0.5f);
            GameController.setTexCoords(0f / 4f, 0, 1f / 4f, 0, 0f / 4f, 1, 1f / 4f, 1);
            scaleXY = 1;
            if (counter < 3)
            {
                scaleXY *= (0.33f * counter / ((RenderingEngine.frameRate60) ? 2 : 1));
            }
            if (counter <= 3)
            {
                GameController.setColor(1, 1, 1, 1f - (counter - 1) / (10f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            }
            else
            {
                GameController.setColor(1, 1, 1, 1f - (counter - 3) / (2.5f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            }
            // The third layer starts at 2 times and shrinks by a quarter per tick at 30 fps,
            // reaching 0 at counter 8.
            scaleXY *= (2f - counter / (4f * ((RenderingEngine.frameRate60) ? 2 : 1)));
            GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
            matrix = Matrix4x4.TRS(new Vector3(m_centre.x + bulletPos.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6 - GameController.gameInstance.hero.initialX) + 10, m_centre.y + bulletPos.y + 20 + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(scaleXY, scaleXY, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(GameController.renderColorObject);
            GameController.globalGLDraw();
            GL.End();

        }

        /// <summary>
        /// Copies the main body position into m_centre in pixels and marks the enemy destroyed when
        /// it falls below y -100 or is more than 240 px behind the hero. It throws a dead enemy
        /// away from the hero. For the living it snaps a plain runner clear of a barrier, runs the
        /// shooting timer, and for motorbikes sets the horizontal velocity and the jump or slide
        /// tilt.
        /// </summary>
        public override void AdjustPositions()
        {
            // m_centre follows the main body's origin here, which is w/7 left of and h/2 below the
            // box centre it was built around.
            m_centre.x = m_body.Position.x * Common.PTM_RATIO;
            m_centre.y = m_body.Position.y * Common.PTM_RATIO;

            if (counterFromFirstStartedRunning < 200)
            {
                counterFromFirstStartedRunning++;
            }

            if ((m_centre.y < -100) || (GameController.gameInstance.hero.m_centre.x - m_centre.x > 240))
            {
                destroyed = true;
            }

            if (state == Common.ENEMY_DEAD_FALLING)
            {
                if (counter <= 1)
                {
                    // The death throw starts with a fixed velocity. On the right of the hero at 30
                    // fps, counter 0 gives 600 / PTM_RATIO in x and 400 / PTM_RATIO up. On the
                    // left it gives -(40 - counter) / PTM_RATIO.
                    linearVelocityB2Vec2.x = (!positionRightOfHeroAtTimeOfDeath) ? -((40 - counter) / Common.PTM_RATIO) : ((RenderingEngine.frameRate60) ? 300 - counter : 600 - counter) / Common.PTM_RATIO;
                    linearVelocityB2Vec2.y = ((RenderingEngine.frameRate60) ? 200 : 400) / Common.PTM_RATIO;
                }
                else if (counter < ((RenderingEngine.frameRate60) ? 6 : 12))
                {
                    // Until counter 6 at 60 fps, or 12 otherwise, the sideways speed decays while
                    // gravity keeps the vertical speed. Example on the right at 30 fps, counter 4:
                    // (500 - 20) / PTM_RATIO.
                    linearVelocityB2Vec2.x = (!positionRightOfHeroAtTimeOfDeath) ? -((40 - counter*((RenderingEngine.frameRate60) ? 0.5f : 1)) / Common.PTM_RATIO) : ((RenderingEngine.frameRate60) ? 250 - counter*2.5f : 500 - counter*5) / Common.PTM_RATIO;
                    linearVelocityB2Vec2.y = m_body.m_linearVelocity.y;
                }
                else
                {
                    // After the throw, horizontal motion stops and the body only falls.
                    linearVelocityB2Vec2.x = 0;
                    linearVelocityB2Vec2.y = m_body.m_linearVelocity.y;
                }
                m_body.m_linearVelocity = linearVelocityB2Vec2;

            }
            else
            {
                if (m_type == Common.RUNNING_ENEMY)
                {
                    if (barrierObstruct != null)
                    {
                        if (m_centre.x > barrierObstruct.m_centre.x)
                        {
                            // The body is placed so its origin sits w/2 beyond the barrier edge on
                            // the side it was already on. Example: barrier centre 500 and width 40
                            // with w = 90 gives x = 500 + 20 + 45 = 565 px. The vertical position
                            // is kept, already in physics units.
                            linearVelocityB2Vec2.x = (barrierObstruct.m_centre.x + barrierObstruct.m_dimensions.x / 2 + m_dimensions.x / 2) / Common.PTM_RATIO;
                            linearVelocityB2Vec2.y = m_body.Position.y;
                        }
                        else
                        {
                            linearVelocityB2Vec2.x = (barrierObstruct.m_centre.x - barrierObstruct.m_dimensions.x / 2 - m_dimensions.x / 2) / Common.PTM_RATIO;
                            linearVelocityB2Vec2.y = m_body.Position.y;
                        }
                        // SetTransform also sets the angle to 0, and m_centre is refreshed right
                        // away so the rest of this call sees the moved position.
                        m_body.SetTransform(linearVelocityB2Vec2, 0);
                        m_centre.x = m_body.Position.x * Common.PTM_RATIO;
                        m_centre.y = m_body.Position.y * Common.PTM_RATIO;
                        barrierObstruct = null;
                    }
                }

                if (m_type == Common.RUNNING_ENEMY_WITH_WEAPON || m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                {
                    // The countdown keeps running below zero while the hero is out of range, so
                    // the attack fires on the first call the hero comes within range.
                    lastShoot--;

                    if (lastShoot < 0)
                    {
                        // Weapon runners throw when they are ahead of the hero by less than 300
                        // px. This resets the timer, switches to the shooting animation and lets
                        // Render spawn the knife.
                        if ((m_centre.x - GameController.gameInstance.hero.m_centre.x < 300) && ((m_centre.x - GameController.gameInstance.hero.m_centre.x) > 0))
                        {
                            if (m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                            {
                                throwKnife = true;

                                lastShoot = shootInterval;
                                state = Common.ENEMY_RUNNING_SHOOTING;
                                counter = 0;
                            }
                        }
                        else if (((m_centre.x - GameController.gameInstance.hero.m_centre.x) > -320) && ((m_centre.x - GameController.gameInstance.hero.m_centre.x) < 0))
                        {
                            // Motorbike shooters fire when they are behind the hero by less than
                            // 320 px. A weapon runner in this range never fires, and its timer is
                            // not reset.
                            if (m_type != Common.RUNNING_ENEMY_WITH_WEAPON)
                            {
                                // The bullet spawns 10 px to the right of the rider and h/2 above
                                // m_centre.
                                linearVelocityB2Vec2.x = m_centre.x + 10;
                                linearVelocityB2Vec2.y = m_centre.y + m_dimensions.y / 2;
                                bullet currentBullet = new bullet(ref GameController.gameInstance.m_world, linearVelocityB2Vec2, false, 0, 1);
                                GameController.gameInstance.bulletList.Add(currentBullet);
                                lastShoot = shootInterval;

                            }
                        }
                    }
                }

                if (m_type == Common.MOTORBIKE_ENEMY || m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                {
                    // The horizontal velocity is written on every call, so collisions cannot
                    // change a motorbike's speed for long. The vertical velocity is kept so
                    // gravity and jump forces still act.
                    if (straightNotBack)
                    {
                        linearVelocityB2Vec2.x = currentSpeed;
                        linearVelocityB2Vec2.y = m_body.m_linearVelocity.y;
                        m_body.m_linearVelocity = linearVelocityB2Vec2;
                    }
                    else
                    {
                        linearVelocityB2Vec2.x = -currentSpeed;
                        linearVelocityB2Vec2.y = m_body.m_linearVelocity.y;
                        m_body.m_linearVelocity = linearVelocityB2Vec2;
                    }

                    if (enemyJump)
                    {
                        // While rising, the tilt grows by 8 degrees per call up to 90. While
                        // falling, it shrinks by 8 back to 0. The sign of m_angle follows
                        // straightNotBack.
                        if (((straightNotBack) ? m_angle : -m_angle) < 90 && m_body.m_linearVelocity.y > 0)
                        {
                            m_angle += ((straightNotBack) ? 8 : -8);
                            m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                        }
                        else if (((straightNotBack) ? m_angle : -m_angle) > 0 && m_body.m_linearVelocity.y < 0)
                        {
                            m_angle -= ((straightNotBack) ? 8 : -8);
                            m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                        }
                        else
                        {
                            m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                        }
                    }

                    if (sliding)
                    {
                        slidingCounter--;

                        // Trace from slidingCounter 90, which is decremented before the checks.
                        // Counts 89 to 81 raise the tilt 10 degrees per call to 90. Counts 80 to
                        // 69 hold it. Counts 68 to 60 lower it to 0. At 58 the slide ends and the
                        // enemy goes back to running.
                        if (slidingCounter >= 69 && ((straightNotBack) ? m_angle : -m_angle) < 90)
                        {
                            m_angle += ((straightNotBack) ? 10 : -10);
                            m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                        }
                        else if (slidingCounter < 69 && ((straightNotBack) ? m_angle : -m_angle) > 0)
                        {
                            m_angle -= ((straightNotBack) ? 10 : -10);
                            m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                        }
                        else if (slidingCounter <= 58)
                        {
                            slidingCounter = 0;
                            sliding = false;
                            m_angle = 0;
                            state = Common.ENEMY_RUNNING;
                            counter = 0;
                        }
                    }

                    // A motorbike that is neither jumping nor sliding is forced level on every
                    // call.
                    if (!enemyJump && !sliding)
                    {
                        m_angle = 0;
                        m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                    }
                }

            }
        }

        /// <summary>
        /// Reacts to touching ground. The first ground contact puts runners in ENEMY_WAITING and
        /// motorbikes in ENEMY_RUNNING with counter 3. A jumping motorbike only lands once counter
        /// is above 7, so a ground contact in the first ticks after take-off does not end the jump.
        /// Dead enemies ignore every contact.
        /// </summary>
        public override void startContact(int featureToCollideWith)
        {
            if (state == Common.ENEMY_DEAD_FALLING)
            {
                return;
            }

            if ((state == ENEMY_NOT_LANDED) && (featureToCollideWith == Common.GROUNDFIXTURE))
            {
                if ((m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON))
                {
                    state = Common.ENEMY_WAITING;
                }
                else
                {
                    state = Common.ENEMY_RUNNING;
                    counterFromFirstStartedRunning = 0;
                    counter = 3;
                }
            }

            if((state == Common.ENEMY_JUMPING) && (featureToCollideWith == Common.GROUNDFIXTURE) && (counter > 7))
            {
                enemyJump = false;
                state = Common.ENEMY_RUNNING;
                counter = 3;
            }

            if ((m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON))
            {
                return;
            }
        }

        /// <summary>
        /// Jump trigger for motorbikes. It fires when the fixture on the side of travel is touched:
        /// the front fixture when straightNotBack is true, the rear sensor when it is false, or the
        /// main or head fixture while running. A new jump is refused for the first 6 ticks of a
        /// jump in progress. Runners and enemies not yet landed ignore it.
        /// </summary>
        public void startContact(int sensorFixtureType, int fixtureSide)
        {
            if ((state == Common.ENEMY_DEAD_FALLING) || (state == ENEMY_NOT_LANDED))
            {
                return;
            }

            if ((m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON))
            {
                return;
            }

            if (( (straightNotBack) && (fixtureSide == Common.ENEMYSENSORHEADFIXTURE) ) ||
                ((!straightNotBack) && (fixtureSide == Common.ENEMYSENSORSIDEFIXTURE)) ||
                ( (state == Common.ENEMY_RUNNING) && ((fixtureSide == Common.ENEMYFIXTURE) || (fixtureSide == Common.ENEMYHEADFIXTURE))))
            {
                if (state == Common.ENEMY_JUMPING )
                {
                    if(counter < 6)
                        return;
                }

                enemyJump = true;
                state = Common.ENEMY_JUMPING;
                // Box2D ApplyForce acts for one step only. Big riders get 950 up at 60 fps or 900
                // otherwise; small riders get 630 or 600.
                if (bigNotSmall)
                {
                    forceB2vec2.x = 0;
                    forceB2vec2.y = (RenderingEngine.frameRate60) ? 950 : 900;
                    m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                }
                else
                {
                    forceB2vec2.x = 0;
                    forceB2vec2.y = (RenderingEngine.frameRate60) ? 630 : 600;
                    m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                }
                // Any slide is cancelled and counter restarts, so the jump animation and the
                // landing guard in startContact(int) count from this contact.
                slidingCounter = 0; sliding = false; m_angle = 0; counter = 0;
            }
            
        }

        /// <summary>
        /// Same trigger rules as the obstacle overload. A barrier for which
        /// Common.IS_BARRIER_TEXTURE_UP is true makes a rider that is not jumping slide under it,
        /// starting slidingCounter at 90. Any other case is a jump with a smaller force than the
        /// obstacle jump: 790 or 750 for big riders, 530 or 500 for small ones.
        /// </summary>
        public void startContact(ref Barrier barrier, int fixtureSide)
        {
            if ((state == Common.ENEMY_DEAD_FALLING) || (state == ENEMY_NOT_LANDED))
            {
                return;
            }

            if ((m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON))
            {
                return;
            }

            if (((straightNotBack) && (fixtureSide == Common.ENEMYSENSORHEADFIXTURE)) ||
                ((!straightNotBack) && (fixtureSide == Common.ENEMYSENSORSIDEFIXTURE)) ||
                ((state == Common.ENEMY_RUNNING) && ((fixtureSide == Common.ENEMYFIXTURE) || (fixtureSide == Common.ENEMYHEADFIXTURE))))
            {
                bool barrierIsTextureUp = Common.IS_BARRIER_TEXTURE_UP(barrier.texture_type);

                if (state == Common.ENEMY_JUMPING)
                {
                    if (counter < 6)
                        return;
                }

                // A rider already in a jump when it meets such a barrier jumps again rather than
                // starting a slide, once counter has reached 6.
                if (barrierIsTextureUp && (state != Common.ENEMY_JUMPING))
                {
                    slidingCounter = 90;
                    sliding = true;
                    state = Common.ENEMY_SLIDING;
                    counter = 0;
                }
                else
                {
                    enemyJump = true;
                    state = Common.ENEMY_JUMPING;
                    if (bigNotSmall)
                    {
                        forceB2vec2.x = 0;
                        forceB2vec2.y = (RenderingEngine.frameRate60) ? 790 : 750;
                        m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                    }
                    else
                    {
                        forceB2vec2.x = 0;
                        forceB2vec2.y = (RenderingEngine.frameRate60) ? 530 : 500;
                        m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                    }
                    slidingCounter = 0; sliding = false; m_angle = 0; counter = 0;
                }
                
            }
        }

        /// <summary>
        /// Same logic and forces as the Barrier overload, applied to a BarrierLower.
        /// </summary>
        public void startContact(ref BarrierLower barrier, int fixtureSide)
        {
            if ((state == Common.ENEMY_DEAD_FALLING) || (state == ENEMY_NOT_LANDED))
            {
                return;
            }

            if ((m_type == Common.RUNNING_ENEMY || m_type == Common.RUNNING_ENEMY_WITH_WEAPON))
            {
                return;
            }

            if (((straightNotBack) && (fixtureSide == Common.ENEMYSENSORHEADFIXTURE)) ||
                ((!straightNotBack) && (fixtureSide == Common.ENEMYSENSORSIDEFIXTURE)) ||
                ((state == Common.ENEMY_RUNNING) && ((fixtureSide == Common.ENEMYFIXTURE) || (fixtureSide == Common.ENEMYHEADFIXTURE))))
            {
                bool barrierIsTextureUp = Common.IS_BARRIER_TEXTURE_UP(barrier.texture_type);

                if (state == Common.ENEMY_JUMPING)
                {
                    if (counter < 6)
                        return;
                }

                if (barrierIsTextureUp && (state != Common.ENEMY_JUMPING))
                {
                    slidingCounter = 90;
                    sliding = true;
                    state = Common.ENEMY_SLIDING;
                    counter = 0;
                }
                else
                {
                    enemyJump = true;
                    state = Common.ENEMY_JUMPING;
                    if ( bigNotSmall )
                    {
                        forceB2vec2.x = 0;
                        forceB2vec2.y = (RenderingEngine.frameRate60) ? 790 : 750;
                        m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                    }
                    else
                    {
                        forceB2vec2.x = 0;
                        forceB2vec2.y = (RenderingEngine.frameRate60) ? 530 : 500;
                        m_body.ApplyForce(forceB2vec2, m_body.WorldCenter);
                    }
                    slidingCounter = 0; sliding = false; m_angle = 0; counter = 0;
                }

            }
        }

        public void startContactRope(ref gameRope rope)
        {

        }

        public void endContactRope(ref gameRope rope)
        {

        }

        public override void endContact()
        {
        }

        /// <summary>
        /// Releases physics objects in order: the joint first through the game world, then each
        /// body through its own world. Each field is set to null afterwards, so calling this again
        /// does nothing.
        /// </summary>
        public override void destroyBody()
        {
            // Box2D also destroys a body's joints when the body is destroyed. Removing the joint
            // first, before either body, means the joint is only destroyed once.
            if (m_joint != null)
            {
                GameController.gameInstance.m_world.DestroyJoint(m_joint);
            }
            m_joint = null;

            if (m_body != null)
            {
                m_body.World.DestroyBody(m_body);
            }
            m_body = null;

            if (m_bodyHead != null)
            {
                m_bodyHead.World.DestroyBody(m_bodyHead);
            }
            m_bodyHead = null;
        }

        public void enemyDropBag()
        {
        }

    }
}
