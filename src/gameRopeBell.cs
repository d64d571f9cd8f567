/*
 * Builds and drives a swinging rope with a bell in a Box2D world. The constructor stores the
 * placement and length, then SetPhysicalBody creates three bodies: a static sensor anchor, a
 * dynamic end body hung ropeLenght pixels lower and tied to the anchor by a rope joint, and a
 * dynamic sensor bar locked to the end body by a revolute joint. Each AdjustPositions call applies
 * any pending push, steps the drawn rope, and turns the bar and the bell object to the rope's
 * angle. It also flags the object destroyed once it is more than 480 units left of the hero.
 * destroyBody releases the rope visual, the revolute joint and the three bodies.
 */
using System;
using System.Linq;
using UnityEngine;

namespace NinjaMission
{
    public class gameRopeBell : GameObjectVelrinor
    {
        bool straightNotBack;
        public Box2D.Dynamics.b2Body m_body2;
        public VRope newRope;
        public Box2D.Dynamics.b2Body m_body3;
        public Box2D.Dynamics.Joints.b2RopeJoint ropeJoint;
        public Box2D.Dynamics.Joints.b2RevoluteJoint m_joint;
        public bool holdingHero;
        public GameObjectVelrinor bellObject;
        public int ropeLenght;
        /// <summary>
        /// Separate copy of the starting position, kept apart from m_centre.
        /// </summary>
        public Box2D.Common.b2Vec2 original_Centre;
        public bool alreadyTakenOnce;
        public float angle3Body;
        public float speedOfSwing;
        public float hypotAtTimeOfContact;
        public bool swingVelocityDirectionRight;
        /// <summary>
        /// One-shot flag: AdjustPositions applies a single push on its next call and then clears
        /// it.
        /// </summary>
        public bool applyForceBecauseHeroHit;

        public gameRopeBell(Box2D.Dynamics.b2World world, Box2D.Common.b2Vec2 position, bool strDirection, float angle, int rpLenght, GameObjectVelrinor blObject)
        {
            bellObject = blObject;
            applyForceBecauseHeroHit = false;
            holdingHero = true;
            m_body = null;
            m_centre = new Box2D.Common.b2Vec2(position.x, position.y);
            original_Centre = new Box2D.Common.b2Vec2(position.x, position.y);
            m_dimensions.x = 10.0f;
            m_dimensions.y = 4.0f;
            ropeLenght = rpLenght;
            m_angle = angle;
            straightNotBack = strDirection;
            m_type = (int)EGameObject.EG_ROPE;
            // SetPhysicalBody reads m_centre and ropeLenght, so both must be assigned before this
            // call.
            SetPhysicalBody(world);
            destroyed = false;

            holdingHero = false;
            alreadyTakenOnce = false;
            angle3Body = 0;
            speedOfSwing = 0;

            hypotAtTimeOfContact = 0;
            swingVelocityDirectionRight = true;
            // Overwrites the zero set above, so the stored value starts equal to the rope length.
            hypotAtTimeOfContact = ropeLenght;

        }

        public void SetPhysicalBody(Box2D.Dynamics.b2World world)
        {
            Box2D.Dynamics.b2BodyDef bodyDef = new Box2D.Dynamics.b2BodyDef();
            bodyDef.type = Box2D.Dynamics.b2BodyType.b2_staticBody;
            // Game positions are in pixels; dividing by PTM_RATIO converts them to Box2D metres.
            bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
            bodyDef.fixedRotation = false;
            bodyDef.userData = this;
            m_body = world.CreateBody(bodyDef);

            Box2D.Collision.Shapes.b2PolygonShape polygonShape = new Box2D.Collision.Shapes.b2PolygonShape();
            // SetAsBox takes half extents, so 20 / (PTM_RATIO * 2) gives a box 20 pixels on each
            // side.
            polygonShape.SetAsBox(20 / (Common.PTM_RATIO * 2.0f), 20 / (Common.PTM_RATIO * 2.0f));

            Box2D.Dynamics.b2FixtureDef fixtureDef = new Box2D.Dynamics.b2FixtureDef();
            fixtureDef.shape = polygonShape;
            fixtureDef.density = 0;
            fixtureDef.friction = 0.0f;
            fixtureDef.restitution = 0;
            fixtureDef.userData = 23;
            fixtureDef.isSensor = true;
            m_body.CreateFixture(fixtureDef);

            // next is the rope from the platform (0extreme point) to the box (0centre location) -with ropeJoint
            Box2D.Dynamics.b2BodyDef bodyDef1 = new Box2D.Dynamics.b2BodyDef();
            bodyDef1.type = Box2D.Dynamics.b2BodyType.b2_dynamicBody;
            // The end body starts directly below the anchor, ropeLenght pixels lower in y.
            bodyDef1.position = new Box2D.Common.b2Vec2(m_centre.x / Common.PTM_RATIO, (m_centre.y - ropeLenght) / Common.PTM_RATIO);
            bodyDef1.userData = this;
            m_body2 = world.CreateBody(bodyDef1);

            // The shape and fixture definition are reused, so friction 0 and restitution 0 carry
            // over from the anchor fixture.
            polygonShape.SetAsBox(20 / (Common.PTM_RATIO * 2.0f), 20 / (Common.PTM_RATIO * 2.0f));
            fixtureDef.shape = polygonShape;
            fixtureDef.density = 3;
            fixtureDef.isSensor = true;
            fixtureDef.userData = 23;
            m_body2.CreateFixture(fixtureDef);


            Box2D.Dynamics.Joints.b2RopeJointDef jd = new Box2D.Dynamics.Joints.b2RopeJointDef();
            jd.BodyA = m_body;
            jd.BodyB = m_body2;
            jd.localAnchorA = m_body.LocalCenter;
            // Both anchors are shifted 0.3 m along x, which keeps their separation equal to the
            // distance between the body centres.
            jd.localAnchorA.x += 0.3f;
            jd.localAnchorB = m_body2.LocalCenter;
            jd.localAnchorB.x += 0.3f;
            float maxLength;
            {
                // The maximum length gets 10% slack, so anchors 2 m apart allow the rope to
                // stretch to 2.2 m.
                maxLength = (m_body.GetWorldPoint(jd.localAnchorA) - m_body2.GetWorldPoint(jd.localAnchorB)).Length * 1.1f;
            }
            jd.maxLength = maxLength;
            ropeJoint = (Box2D.Dynamics.Joints.b2RopeJoint)world.CreateJoint(jd);
            newRope = new VRope(ref ropeJoint, true);
            newRope.gmRope = this;

            // next ist boss (platform bell) (3) --> this is needed because i want 2 values for the angle -> constant values need third body
            bodyDef.type = Box2D.Dynamics.b2BodyType.b2_dynamicBody;
            // The bar is centred halfway between the anchor and the end body.
            bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, (m_centre.y - ropeLenght / 2.0f) / Common.PTM_RATIO);
            bodyDef.fixedRotation = true;
            bodyDef.userData = this;
            m_body3 = world.CreateBody(bodyDef);

            // Half extents again, so the bar is 6 pixels wide and ropeLenght pixels tall.
            polygonShape.SetAsBox(6 / (Common.PTM_RATIO * 2.0f), ropeLenght / (Common.PTM_RATIO * 2.0f));
            fixtureDef.shape = polygonShape;
            fixtureDef.density = 3;
            fixtureDef.userData = 23;
            fixtureDef.isSensor = true;
            m_body3.CreateFixture(fixtureDef);

            // next is the revolute joint, which joines the rope with the back boss
            Box2D.Dynamics.Joints.b2RevoluteJointDef revoluteJoint = new Box2D.Dynamics.Joints.b2RevoluteJointDef();
            revoluteJoint.BodyB = m_body3;
            revoluteJoint.BodyA = m_body2;
            revoluteJoint.CollideConnected = false;
            // The anchor sits at the bar's lower end, half its length below its centre, so that
            // end rests on the end body.
            revoluteJoint.localAnchorB.Set(0, -ropeLenght / (Common.PTM_RATIO * 2));
            revoluteJoint.localAnchorA.Set(0, 0);
            revoluteJoint.referenceAngle = 0;
            // Lower and upper limits are both 0, which stops the bar from turning relative to the
            // end body.
            revoluteJoint.enableLimit = true;
            revoluteJoint.lowerAngle = 0 * Common.DEGTORAD;
            revoluteJoint.upperAngle = 0 * Common.DEGTORAD;
            m_joint = (Box2D.Dynamics.Joints.b2RevoluteJoint)world.CreateJoint(revoluteJoint);

            // Gives the end body a random starting sideways push, applied at the anchor's world
            // centre. Next(60) yields 0 to 59 and Next(10) yields 0 to 9, so the push can be zero.
            if (ropeLenght > 30)
            {
                m_body2.ApplyForce(new Box2D.Common.b2Vec2(Common.rand.Next(60), 0), m_body.WorldCenter);
            }
            else
            {
                m_body2.ApplyForce(new Box2D.Common.b2Vec2(Common.rand.Next(10), 0), m_body.WorldCenter);

            }



        }

        ~gameRopeBell()
        {
        }

        public override void Render()
        {
            newRope.Render();

        }

        public override void AdjustPositions()
        {

            if (applyForceBecauseHeroHit)
            {
                // The push strength depends on the frame-rate mode, 250 or 200, and the flag is
                // cleared so each hit pushes only once.
                GameController.staticb2Vec2.x = RenderingEngine.frameRate60 ? 250 : 200;
                GameController.staticb2Vec2.y = 0;
                m_body2.ApplyForce(GameController.staticb2Vec2, m_body.WorldCenter);
                applyForceBecauseHeroHit = false;
            }

            // The rope visual always advances by a fixed 1/60 s step, whatever the actual frame
            // time.
            newRope.update(1.0f / 60);

            //you have to swing

            if (holdingHero)
            {
                speedOfSwing = 50f;
            }
            else
            {
                speedOfSwing = 0;
            }


            float aX, aY, bX, bY;
            aX = m_body.Position.x * Common.PTM_RATIO;
            aY = m_body.Position.y * Common.PTM_RATIO;
            bX = m_body2.Position.x * Common.PTM_RATIO;
            bY = m_body2.Position.y * Common.PTM_RATIO;
            // Angle from the anchor to the end body, plus about a quarter turn. With the end
            // directly below, atan2(-L, 0) is about -1.5708, so the result is near 0 and the bar
            // stays upright.
            float angleOfRope = (float)(System.Math.Atan2((bY - aY), (bX - aX)) + 1.5710f);
            angle3Body = angleOfRope;

            // Only the rotation changes; the bar keeps its current position.
            m_body3.SetTransform(m_body3.Position, angleOfRope);


            // bell align behind hero
            if (bellObject != null)
            {
                if (bellObject.m_body != null)
                {
                    // The bell is placed 15 pixels right of the end body and lowered by half its
                    // own height, then rotated to match the rope.
                    GameController.staticb2Vec2.x = m_body2.Position.x + 15 / Common.PTM_RATIO;
                    GameController.staticb2Vec2.y = m_body2.Position.y - (bellObject.m_dimensions.y / 2) / Common.PTM_RATIO;
                    bellObject.m_body.SetTransform(GameController.staticb2Vec2, angleOfRope);
                }
            }


            // Marks the object destroyed once it is more than 480 units left of the hero's centre.
            if (m_centre.x - GameController.gameInstance.hero.m_centre.x < -480f)
            {
                destroyed = true;
            }


        }
        public void startContact(ref GameObjectVelrinor gameObject)
        {

            // Any contact routed here flags both the other object and this rope as destroyed.
            gameObject.destroyed = true;
            destroyed = true;

        }

        public override void endContact()
        {
        }

        public override void destroyBody()
        {
            // The rope visual is released before the joint and bodies it was built on, and each
            // reference is nulled so repeated calls skip work that is already done.
            if (newRope != null) { newRope.destroy(); newRope = null; }
            if (m_joint != null) { GameController.gameInstance.m_world.DestroyJoint(m_joint); }
            m_joint = null;
            if (m_body != null) { m_body.World.DestroyBody(m_body); }
            m_body = null;
            if (m_body2 != null) { m_body2.World.DestroyBody(m_body2); }
            m_body2 = null;
            if (m_body3 != null) { m_body3.World.DestroyBody(m_body3); }
            m_body3 = null;
        }
    }
}
