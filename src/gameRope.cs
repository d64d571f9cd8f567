/*
 * Builds a swinging rope from three Box2D sensor bodies. A static anchor holds a dynamic weight
 * hung ropeLenght units below it on a rope joint, and a long thin rod is pinned to the weight and
 * turned each step to point back at the anchor. VRope draws the rope from the joint and is stepped
 * in AdjustPositions. AdjustPositions also lets go of the hero once the weight swings far enough
 * right, and marks the rope destroyed when it is 480 units behind the hero. destroyBody releases
 * the visual rope, the revolute joint and the bodies, clearing each reference.
 */
using UnityEngine;
using Box2D.Collision.Shapes;
using Box2D.Dynamics;
using Box2D.Common;
using Box2D.Dynamics.Joints;

namespace NinjaMission
{
    /// <summary>
    /// Class that represents the rope game object
    /// </summary>
    public class gameRope : GameObjectVelrinor
    {
        public bool straightNotBack;
        /// <summary>
        /// Dynamic weight at the free end; its offset from m_body drives both the rod angle and the
        /// release check.
        /// </summary>
        public b2Body m_body2;

        //A rope has a Box2D rope and a visualization of a rope
        public VRope newRope;

        /// <summary>
        /// Rod body spanning the rope's length, rotated in AdjustPositions.
        /// </summary>
        public b2Body m_body3;

        public b2RopeJoint ropeJoint;

        public b2RevoluteJoint m_joint;

        /// <summary>
        /// Cleared in AdjustPositions when the hero is let go.
        /// </summary>
        public bool holdingHero;
        /// <summary>
        /// Rope length in world units, divided by Common.PTM_RATIO wherever it reaches Box2D.
        /// </summary>
        public int ropeLenght;
        public b2Vec2 original_Centre;

        public bool alreadyTakenOnce;


        public float angle3Body;

        public float speedOfSwing;

        public float hypotAtTimeOfContact;

        public bool swingVelocityDirectionRight;

        public gameRope(ref b2World world, b2Vec2 position, bool strDirection, float angle)
        {
            m_body = null;
            m_centre = new b2Vec2(position.x, position.y);
            original_Centre = new b2Vec2(position.x, position.y);
            m_dimensions.x = 10.0f;
            m_dimensions.y = 4.0f;
            ropeLenght = 150;

            this.m_angle = angle;
            this.straightNotBack = strDirection;

            this.m_type = (int)EGameObject.EG_ROPE;
            // Needs m_centre and ropeLenght, set above, to place the weight and the rod.
            SetPhysicalBody(world);
            this.destroyed = false;
            this.holdingHero = false;

            this.alreadyTakenOnce = false;
            angle3Body = 0;
            speedOfSwing = 0;
            hypotAtTimeOfContact = 0;

            swingVelocityDirectionRight = true;
        }

        public void SetPhysicalBody(b2World world)
        {
            b2BodyDef bodyDef = new b2BodyDef();

            bodyDef.type = b2BodyType.b2_staticBody;
            bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
            bodyDef.fixedRotation = false;
            bodyDef.userData = this;
            m_body = world.CreateBody(bodyDef);

            b2PolygonShape shape = new b2PolygonShape();
            // SetAsBox takes half extents, so this is a 20 by 20 box in world units.
            shape.SetAsBox(20 / (Common.PTM_RATIO * 2.0f), 20 / (Common.PTM_RATIO * 2.0f));
            b2FixtureDef fixtureDef = new b2FixtureDef();
            fixtureDef.shape = shape;
            fixtureDef.density = 0.0f;
            fixtureDef.friction = 0.0f;
            fixtureDef.restitution = 0.0f;
            fixtureDef.userData = (int)EHash.EH_rope_static;
            // Sensor fixtures report contacts without colliding.
            fixtureDef.isSensor = true;
            m_body.CreateFixture(fixtureDef);




            b2BodyDef bodyDef2 = new b2BodyDef();
            bodyDef2.type = b2BodyType.b2_dynamicBody;
            // The weight starts ropeLenght straight below the anchor.
            bodyDef2.position = new b2Vec2(m_centre.x / Common.PTM_RATIO, (m_centre.y - ropeLenght) / Common.PTM_RATIO);
            bodyDef2.userData = this;
            m_body2 = world.CreateBody(bodyDef2);

            shape.SetAsBox(20 / (Common.PTM_RATIO * 2.0f), 20 / (Common.PTM_RATIO * 2.0f));
            fixtureDef.shape = shape;
            fixtureDef.density = 3;
            fixtureDef.isSensor = true;
            fixtureDef.userData = (int)EHash.EH_rope_dynamic;
            m_body2.CreateFixture(fixtureDef);

            b2RopeJointDef ropeJointDef = new b2RopeJointDef();

            ropeJointDef.BodyA = m_body;
            ropeJointDef.BodyB = m_body2;
            // Offset to the regular center.
            ropeJointDef.localAnchorA = m_body.LocalCenter;
            // Both anchors are shifted by the same 0.3 in x, so at creation the anchor distance is
            // just the vertical 150 units.
            ropeJointDef.localAnchorA.x += 0.3f;
            ropeJointDef.localAnchorB = m_body2.LocalCenter;
            ropeJointDef.localAnchorB.x += 0.3f;

            float lenghts2;

            lenghts2 = (m_body.GetWorldPoint(ropeJointDef.localAnchorA) - m_body2.GetWorldPoint(ropeJointDef.localAnchorB)).Length;
            // 10 percent slack makes maxLength 165 units, letting the weight drop 15 units below
            // its start.
            lenghts2 *= 1.1f;


            ropeJointDef.maxLength = lenghts2;

            ropeJoint = (b2RopeJoint)world.CreateJoint(ropeJointDef);

            newRope = new VRope(ref ropeJoint, false);
            newRope.gmRope = this;



            // bodyDef from the anchor is reused with its type changed to dynamic; fixedRotation
            // keeps physics from turning the rod, leaving SetTransform in AdjustPositions to set
            // its angle.
            bodyDef.type = b2BodyType.b2_dynamicBody;
            bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, (m_centre.y - ropeLenght / 2.0f) / Common.PTM_RATIO);
            bodyDef.fixedRotation = true;
            bodyDef.userData = this;
            m_body3 = world.CreateBody(bodyDef);



            // 6 wide by ropeLenght tall, centred halfway between anchor and weight.
            shape.SetAsBox(6 / (Common.PTM_RATIO * 2.0f), ropeLenght / (Common.PTM_RATIO * 2.0f));
            fixtureDef.shape = shape;
            fixtureDef.density = 3;
            fixtureDef.userData = (int)EHash.EH_rope_static;
            fixtureDef.isSensor = true;
            m_body3.CreateFixture(fixtureDef);

            b2RevoluteJointDef jointDef = new b2RevoluteJointDef();
            jointDef.BodyB = m_body3;
            jointDef.BodyA = m_body2;
            jointDef.CollideConnected = false;
            // The rod's lower end is pinned to the weight's centre, and the 0 to 0 limit allows no
            // relative turning at the joint.
            jointDef.localAnchorB.Set(0, -ropeLenght / (Common.PTM_RATIO * 2.0f));
            jointDef.localAnchorA.Set(0.0f, 0.0f);
            jointDef.referenceAngle = 0;

            jointDef.enableLimit = true;

            jointDef.lowerAngle = (0) * Common.DEGTORAD;
            jointDef.upperAngle = (0) * Common.DEGTORAD;

            m_joint = (b2RevoluteJoint)world.CreateJoint(jointDef);


        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~gameRope()
        {

        }

        #region Abstract methods
        public override void Render()
        {
            newRope.Render();
        }

        public override void AdjustPositions()
        {
            // The visual rope is stepped by a fixed 1/60 second, whatever the frame rate.
            newRope.update((1.0f/60.0f));

            if (holdingHero)
            {
                speedOfSwing = 50;

                // Release happens once the weight is more than ropeLenght (150 units) right of the
                // anchor, measured horizontally only. The hero keeps its run speed in x and gets
                // five times the weight's vertical velocity.
                if ((m_body2.Position.x - m_body.Position.x) * Common.PTM_RATIO > ropeLenght)
                {
                    holdingHero = false;
                    GameController.gameInstance.hero.gmRope = null;
                    GameController.gameInstance.hero.holdingRope = false;
                    GameController.gameInstance.hero.m_contacting = false;
                    GameController.gameInstance.hero.numberInContact = 0;
                    GameController.gameInstance.hero.m_body.m_linearVelocity.x = GameController.gameInstance.hero.currentSpeed;
                    GameController.gameInstance.hero.m_body.m_linearVelocity.y = 5 * m_body2.m_linearVelocity.y;
                    GameController.gameInstance.hero.counter = 0;
                }


            }
            else
            {
                speedOfSwing = 0;
            }

            // Adding about pi/2 makes a straight-down rope give 0: dx = 0 and dy = -150 give atan2
            // = -1.571 and an angle near 0, while a weight level to the right gives about 1.571.
            float angle = (float)(System.Math.Atan2((m_body2.Position.y * Common.PTM_RATIO) - (m_body.Position.y * Common.PTM_RATIO), (m_body2.Position.x * Common.PTM_RATIO) - (m_body.Position.x * Common.PTM_RATIO)) + 1.571f);
            angle3Body = angle;
            m_body3.SetTransform(m_body3.Position, angle);

            // Marks the rope destroyed once its centre is more than 480 units behind the hero.
            if (m_centre.x - GameController.gameInstance.hero.m_centre.x < -480)
            {
                destroyed = true;
            }
        }

        /// <summary>
        /// Not an override; the object passed in is destroyed along with the rope.
        /// </summary>
        public void startContact(ref GameObjectVelrinor gameObject)
        {
            gameObject.destroyed = true;
            destroyed = true;
        }

        public override void endContact()
        {

        }

        public override void destroyBody()
        {
            // Each reference is cleared after release, so a second call finds nulls and does
            // nothing.
            if (newRope != null)
            {
                newRope.destroy();
                newRope = null;
            }
            // The revolute joint is destroyed before the bodies; destroying a body also removes
            // the joints attached to it, which is how ropeJoint goes away.
            if (m_joint != null)
                GameController.gameInstance.m_world.DestroyJoint(m_joint);
            m_joint = null;

            if (m_body != null)
                m_body.World.DestroyBody(m_body);
            m_body = null;

            if (m_body2 != null)
                m_body2.World.DestroyBody(m_body2);
            m_body2 = null;

            if (m_body3 != null)
                m_body3.World.DestroyBody(m_body3);
            m_body3 = null;
        }
        #endregion
    }
}
