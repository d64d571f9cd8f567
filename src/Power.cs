/*
 * Runs one collectable in two variants, chosen by powerNotCoins. When it is false, the object is a
 * dynamic Box2D box launched forward that pays points and jewels on any contact. When it is true,
 * it is a static sensor drawn as a pulsing coin with an icon; when the hero takes it, it grants a
 * power, most of them timed. The constructor or the first Render call builds the body,
 * AdjustPositions steps powerCounter each frame, and the contact methods move the object from
 * phase 1 (waiting) to phase 2 (taken). Timed powers share GameController.gameInstance.powerNumber
 * as a product of primes: taking one multiplies its prime in, expiry divides it out, and
 * divisibility tests such as powerNumber % 17 == 0 read which powers are active.
 */
using System;
using System.Linq;
using UnityEngine;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision.Shapes;
using Box2D.Collision;
using NinjaMission;

namespace NinjaMission
{
    /// <summary>
    /// Frame counts here are written for 30 fps and multiplied by 2 inline wherever
    /// RenderingEngine.frameRate60 is set, so every duration below doubles at 60 fps.
    /// </summary>
    public class Power : GameObjectVelrinor
    {
        /// <summary>
        /// When powerAndNotCoins is true, type 0 to 10 maps to the primes 2, 3, 5, 7, 11, 13, 17,
        /// 19, 23, 29, 31, and any other value leaves powerType at its default 0. When false, type
        /// is stored as given. The world argument goes unused here; bodies are always made in
        /// GameController.gameInstance.m_world.
        /// </summary>
        public Power(ref b2World world, b2Vec2 position, bool powerAndNotCoins, float angle, int type)
        {
            m_body = null;
            m_centre = new b2Vec2(position.x, position.y);
            m_centre_original = new b2Vec2(position.x, position.y);
            // Starting tilt of -90 degrees, halved to -45 at 60 fps; SetPhysicalBody applies it to
            // the dynamic body and Render rotates the quad by it.
            m_angle = -90f * (RenderingEngine.frameRate60 == false ? 1f : 0.5f);
            powerNotCoins = powerAndNotCoins;
            // Sizes in drawing units: 30 by 30 for the sensor variant, 50 by 60 for the dynamic
            // one; SetPhysicalBody derives the fixture extents from these.
            if (powerNotCoins == true)
            {
                m_dimensions.x = 30f;
                m_dimensions.y = 30f;
            }
            else
            {
                m_dimensions.x = 50f;
                m_dimensions.y = 60f;
            }
            // Every Power carries game-object type 15 whatever its variant.
            m_type = 15;
            m_body = null;
            powerCounter = 0;
            destroyed = false;
            hitTheGroundTwice = 0;
            blastOn = false;
            // Random value of 3 or 4, since Next(2) returns 0 or 1.
            coinOutType = 3 + Common.rand.Next(2);
            // Phase 1 is the waiting state; the contact methods switch it to 2.
            phaseNumber = 1;
            if (powerAndNotCoins == true)
            {
                // Only the sensor variant gets its body here; the dynamic variant has no body
                // until its first Render call builds one.
                SetPhysicalBody(ref GameController.gameInstance.m_world);
                switch (type)
                {
                    // Each case counts one more creation of that power in gameInstance.
                    case 0:
                        {
                            powerType = 2;
                            ++GameController.gameInstance.powerLifeCreated;
                            break;
                        }
                    case 1:
                        {
                            powerType = 3;
                            ++GameController.gameInstance.powerBagOfCoinCreated;
                            break;
                        }
                    case 2:
                        {
                            powerType = 5;
                            ++GameController.gameInstance.powerSuperRopeCreated;
                            break;
                        }
                    case 3:
                        {
                            powerType = 7;
                            ++GameController.gameInstance.powerMagnetCreated;
                            break;
                        }
                    case 4:
                        {
                            powerType = 11;
                            ++GameController.gameInstance.powerLaserCreated;
                            break;
                        }
                    case 5:
                        {
                            powerType = 13;
                            ++GameController.gameInstance.powerBombCreated;
                            break;
                        }
                    case 6:
                        {
                            powerType = 17;
                            ++GameController.gameInstance.powerMultipliersCreated;
                            break;
                        }
                    // Types 7 to 10 get a prime but no creation counter, and no later switch in
                    // this class has a case for 19, 23, 29 or 31.
                    case 7:
                        {
                            powerType = 19;
                            break;
                        }
                    case 8:
                        {
                            powerType = 23;
                            break;
                        }
                    case 9:
                        {
                            powerType = 29;
                            break;
                        }
                    case 10:
                        {
                            powerType = 31;
                            break;
                        }
                }
            }
            else
            {
                // This variant is counted as a bag of coins whatever type is passed.
                ++GameController.gameInstance.powerBagOfCoinCreated;
                powerType = type;
            }
        }
        /// <summary>
        /// Builds the Box2D body for the current variant, converting drawing units to metres by
        /// dividing by Common.PTM_RATIO. It overwrites m_body without destroying an earlier body,
        /// so call it only while m_body is null.
        /// </summary>
        public void SetPhysicalBody(ref b2World world)
        {
            if (powerNotCoins == false)
            {
                b2BodyDef bodyDef = new b2BodyDef();
                bodyDef.type = b2BodyType.b2_dynamicBody;
                bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
                bodyDef.fixedRotation = true;
                bodyDef.userData = this;
                m_body = world.CreateBody(bodyDef);
                b2PolygonShape polygonParameters = new b2PolygonShape();
                // SetAsBox takes half extents, so dividing by PTM_RATIO * 5 gives a box two fifths
                // of the drawn size: 50 by 60 units becomes a 20 by 24 unit box before the ratio.
                polygonParameters.SetAsBox((m_dimensions.x) / (Common.PTM_RATIO * 5f), (m_dimensions.y) / (Common.PTM_RATIO * 5f));
                b2FixtureDef fixtureDef = new b2FixtureDef();
                fixtureDef.shape = polygonParameters;
                fixtureDef.density = 2f;
                fixtureDef.friction = 1f;
                fixtureDef.restitution = 0.3f;
                // Both variants tag their fixture with user data 13.
                fixtureDef.userData = 13;
                m_body.CreateFixture(fixtureDef);
                // Applies m_angle converted to radians; fixedRotation then keeps the body at that
                // angle.
                m_body.SetTransform(m_body.Position, Common.DEGTORAD * m_angle);
                currentSpeed = 20f;
                // powerNumber is divisible by 5 while the prime-5 power is active, and then the
                // launch is faster: 80 across and 20 up instead of 20 and 16.
                if (GameController.gameInstance.powerNumber % 5 == 0)
                {
                    currentSpeed = 80f;
                    m_body.m_linearVelocity.x = currentSpeed;
                    m_body.m_linearVelocity.y = 20f;
                }
                else
                {
                    // currentSpeed holds the horizontal launch speed written into the velocity.
                    m_body.m_linearVelocity.x = currentSpeed;
                    m_body.m_linearVelocity.y = 16f;
                }
            }
            else
            {
                b2BodyDef bodyDef = new b2BodyDef();
                // Static, sensor, gravity scale 0: the body stays where placed and its fixture
                // reports contacts without pushing anything.
                bodyDef.type = b2BodyType.b2_staticBody;//will not be affected by gravity
                bodyDef.position.Set(m_centre.x / Common.PTM_RATIO, m_centre.y / Common.PTM_RATIO);
                bodyDef.fixedRotation = true;
                bodyDef.userData = this;
                bodyDef.allowSleep = true;
                bodyDef.gravityScale = 0;
                m_body = world.CreateBody(bodyDef);
                b2PolygonShape polygonParameters = new b2PolygonShape();
                // Half extents of half the drawn size, so the sensor covers exactly the drawn 30
                // by 30 area.
                polygonParameters.SetAsBox(m_dimensions.x / (Common.PTM_RATIO * 2f), m_dimensions.y / (Common.PTM_RATIO * 2f));
                b2FixtureDef SensorFixture = new b2FixtureDef();
                SensorFixture.shape = polygonParameters;
                SensorFixture.density = 1f;
                SensorFixture.friction = 0f;
                SensorFixture.restitution = 0f;
                SensorFixture.isSensor = true;
                SensorFixture.userData = 13;
                m_body.CreateFixture(SensorFixture);
            }
        }
        ~Power()
        {

        }
        /// <summary>
        /// Draws the object with immediate-mode GL quads. Each world draw subtracts hero.m_centre.x
        /// - hero.m_dimensions.x / 6 - hero.initialX from x, so the view scrolls with the hero:
        /// hero at 1000, width 60, initialX 100 gives 890, and a power at 1200 is drawn at x 310.
        /// </summary>
        public override void Render()
        {
            if (powerNotCoins == false)
            {
                // A dynamic power made without a body gets it here, and nothing is drawn on that
                // frame.
                if (m_body == null)
                {
                    SetPhysicalBody(ref GameController.gameInstance.m_world);
                    return;
                }
                if (phaseNumber == 2)
                {
                    // In phase 2 the star animation shows only while powerCounter is at most 9 (18
                    // at 60 fps); past that the method draws nothing.
                    if (powerCounter > 9 * (RenderingEngine.frameRate60 == false ? 1 : 2))
                    {
                        return;
                    }
                }
                if (phaseNumber == 1)
                {
                    RenderingEngine.rdrEngine.setMaterialPass(17);//power
                }
                else
                {
                    RenderingEngine.rdrEngine.setMaterialPass(21);//power_star
                }
                // Quad corners go bottom-left, bottom-right, top-left, top-right, the order the
                // TRIANGLE_STRIP below joins into two triangles; every quad in this method uses
                // it.
                GameController.setVerticess(-m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f,
                    -m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f);
                if (phaseNumber == 1)
                {
                    GameController.setTexCoords(0f, 0f, 1f, 0f, 0f, 1f, 1f, 1f);
                }
                else
                {
                    // Star frames lie in a 256 by 128 texture of 64-pixel cells, four columns by
                    // two rows. animationNo starts at 4 and advances every 2 frames (4 at 60 fps);
                    // frame n takes column (n-1)%4 and row (n-1)/4 counted from the top. At 30 fps
                    // counter 0 gives frame 4, column 3, row 0, u 0.75 to 1, v 0.5 to 1; counter 9
                    // gives frame 8, column 3, row 1, v 0 to 0.5.
                    int animationNo = 4 + powerCounter / (2 * (RenderingEngine.frameRate60 == false ? 1 : 2));
                    int column = (animationNo - 1) % 4;
                    int row = (animationNo - 1) / 4;
                    float textureOffsetX = 64;//x
                    float textureOffsetY = 64;//y
                    float textureSize128x = 256;
                    float textureSize128y = 128;
                    GameController.setTexCoords(column * textureOffsetX / textureSize128x, (textureSize128y - (row + 1) * textureOffsetY) / textureSize128y, (column + 1) * textureOffsetX / textureSize128x
                        , (textureSize128y - (row + 1) * textureOffsetY) / textureSize128y, column * textureOffsetX / textureSize128x, (textureSize128y - (row) * textureOffsetY) / textureSize128y
                        , (column + 1) * textureOffsetX / textureSize128x, (textureSize128y - (row) * textureOffsetY) / textureSize128y);
                }
                GameController.rotation.eulerAngles = new Vector3(0f, 0f, m_angle);
                // Only this draw adds yDisturbance to y; the coin and icon draws below leave it
                // out.
                Matrix4x4 mtx = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX),
                    m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(1, 1, 1));
                GL.MultMatrix(mtx);
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(Color.white);
                GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
                GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0f);
                GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
                GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0f);
                GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
                GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0f);
                GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
                GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0f);
                GL.End();
            }
            else
            {
                // Phase 1 of the sensor variant draws a pulsing coin disc with the power's icon
                // over it.
                if (phaseNumber == 1)
                {
                    //coin
                    RenderingEngine.rdrEngine.setMaterialPass(31);//coin_circular
                    // A unit quad centred on the origin, so the scale in the matrix below sets the
                    // disc's size directly.
                    GameController.setVerticess(-0.5f, -0.5f, -0.5f, 0.5f, -0.5f, -0.5f, -0.5f,
                        0.5f, -0.5f, 0.5f, 0.5f, -0.5f);
                    GameController.setTexCoords(0f, 0f, 1f, 0f, 0f, 1f, 1f, 1f);
                    // The disc grows over a 10-frame cycle of powerCounter: with width 30 it runs
                    // 72, 75.3 and so on up to 102, then snaps back to 72.
                    float coinScale = 2.4f * m_dimensions.x + (powerCounter % 10) * (m_dimensions.x / 9f);
                    GameController.rotation.eulerAngles = new Vector3(0f, 0f, 0f);
                    Matrix4x4 mtx = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX), m_centre.y, 0), GameController.rotation, new Vector3(coinScale, coinScale, 1));
                    GL.MultMatrix(mtx);
                    GL.Begin(GL.TRIANGLE_STRIP);
                    GL.Color(Color.white);
                    GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
                    GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0f);
                    GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
                    GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0f);
                    GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
                    GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0f);
                    GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
                    GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0f);
                    GL.End();
                    // The icon is drawn over the disc at unit scale, using the same screen
                    // position.
                    RenderingEngine.rdrEngine.setMaterialPass(9);//HUD - powerups
                    GameController.setVerticess(-m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, -m_dimensions.y / 2f, -0.5f,
                        -m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f, m_dimensions.x / 2f, m_dimensions.y / 2f, -0.5f);
                    int column = 0;float row = 0.0f;float yTextureFactorTo = 1f;
                    // The icon atlas is 512 wide with 50-pixel columns: u runs from column*50/512
                    // to (column+1)*50/512 and v from row up to 1. Laser, column 4 with row 0,
                    // gives u 0.390625 to 0.48828125. Types with no case keep column 0 and row 0.
                    switch (powerType)
                    {
                        case 2://health_pack
                            column = 2;
                            row = 0.296875f;
                            break;
                        case 3://pack_of_coins
                            column = 3;
                            row = 0.046875f;
                            break;
                        case 5://colgante
                            column = 9;
                            row = 0.203125f;
                            break;
                        case 7://imanbig
                            column = 0;
                            row = 0.140625f;
                            break;
                        case 11://laser
                            column = 4;
                            break;
                        case 13://bomb
                            column = 1;
                            break;
                        case 17://multiplier 
                            column = 5;
                            row = 0.359375f;
                            break;
                    }
                    float textureOffsetX = 50f;
                    float textureSize128x = 512f;
                    GameController.setTexCoords(column * textureOffsetX / textureSize128x, row, (column + 1) * textureOffsetX / textureSize128x
                        , row, column * textureOffsetX / textureSize128x, yTextureFactorTo, (column + 1) * textureOffsetX / textureSize128x, yTextureFactorTo);
                    GameController.rotation.eulerAngles = new Vector3(0f, 0f, 0f);
                    mtx = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6f - GameController.gameInstance.hero.initialX),
                    m_centre.y, 0), GameController.rotation, new Vector3(1f, 1f, 1f));
                    GL.MultMatrix(mtx);
                    GL.Begin(GL.TRIANGLE_STRIP);
                    GL.Color(Color.white);
                    GL.TexCoord2(GameController.texCoords[0], GameController.texCoords[1]);
                    GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0f);
                    GL.TexCoord2(GameController.texCoords[2], GameController.texCoords[3]);
                    GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0f);
                    GL.TexCoord2(GameController.texCoords[4], GameController.texCoords[5]);
                    GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0f);
                    GL.TexCoord2(GameController.texCoords[6], GameController.texCoords[7]);
                    GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0f);
                    GL.End();
                }
                else
                {
                    // Phase 2 of the sensor variant draws a HUD slot only for powers other than 2
                    // and 3, which pay out at once.
                    if (powerType != 2 && powerType != 3)
                    {
                        //HUD
                        RenderingEngine.rdrEngine.setMaterialPass(-1);//color
                        // A 40 by 40 backing square; arrangePowerNumber picks its slot, centred at
                        // x 26 for slot 0, 66 for slot 1 and so on, at y 16 with no camera offset.
                        GameController.setVerticess(-20f, -20f, -0.5f, 20f, -20f, -0.5f,
                        -20f, 20f, -0.5f, 20f, 20f, -0.5f);
                        GameController.setColor(0f, 0f, 0f, 0.05f);
                        GameController.rotation.eulerAngles = new Vector3(0f, 0f, 0f);
                        Matrix4x4 mtx = Matrix4x4.TRS(new Vector3(26 + arrangePowerNumber * 40, 16f, 0), GameController.rotation, new Vector3(1f, 1f, 1f));
                        GL.MultMatrix(mtx);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GL.Vertex3(GameController.vertices[0].x, GameController.vertices[0].y, 0f);
                        GL.Vertex3(GameController.vertices[1].x, GameController.vertices[1].y, 0f);
                        GL.Vertex3(GameController.vertices[2].x, GameController.vertices[2].y, 0f);
                        GL.Vertex3(GameController.vertices[3].x, GameController.vertices[3].y, 0f);
                        GL.End();
                        // The icon blinks while powerCounter counts down in phase 2. From 99 down
                        // to 61 (doubled at 60 fps) it hides on 2 frames of every 6, and below 60
                        // on 2 of every 8. At 30 fps counters 72 and 73 hide and 74 shows; 40
                        // hides and 42 shows; exactly 60 shows.
                        float colorRender = 1f;
                        if (powerCounter < 100 * (RenderingEngine.frameRate60 == false ? 1 : 2))
                        {
                            if (powerCounter > 60 * (RenderingEngine.frameRate60 == false ? 1 : 2))
                            {
                                if (powerCounter % (6 * (RenderingEngine.frameRate60 == false ? 1 : 2)) == 0 || powerCounter % (6 * (RenderingEngine.frameRate60 == false ? 1 : 2)) == 1)
                                {
                                    colorRender = 0f;
                                }
                            }
                        }
                        if (powerCounter < 60 * (RenderingEngine.frameRate60 == false ? 1 : 2))
                        {
                            if (powerCounter % (8 * (RenderingEngine.frameRate60 == false ? 1 : 2)) == 0 || powerCounter % (8 * (RenderingEngine.frameRate60 == false ? 1 : 2)) == 1)
                            {
                                colorRender = 0f;
                            }
                        }
                        if (colorRender < 0f)
                        {
                            colorRender = 0.1f;
                        }
                        GameController.setColor(1f, 1f, 1f, colorRender);
                        RenderingEngine.rdrEngine.setMaterialPass(9);//HUD - powerups
                        int column = 0; float row = 0.0f; float yTextureFactorTo = 1f;
                        // Shifts the prime-5 icon 5 units left within its slot.
                        float fromXCorrection = 0f;
                        switch (powerType)
                        {
                            case 5://colgante
                                column = 9;
                                row = 0.203125f;
                                fromXCorrection = -5f;
                                break;
                            case 7://imanbig
                                column = 0;
                                row = 0.140625f;
                                break;
                            case 11://laser
                                column = 4;
                                break;
                            case 13://bomb
                                column = 1;
                                break;
                            case 17://multiplier 
                                column = 5;
                                row = 0.359375f;
                                break;
                        }
                        float textureOffsetX = 50f;
                        float textureSize128x = 512f;
                        GameController.setTexCoords(column * textureOffsetX / textureSize128x, row, (column + 1) * textureOffsetX / textureSize128x
                            , row, column * textureOffsetX / textureSize128x, yTextureFactorTo, (column + 1) * textureOffsetX / textureSize128x, yTextureFactorTo);
                        RenderingEngine.rdrEngine.setMaterialPass(9);//HUD - powerups
                        GameController.rotation.eulerAngles = new Vector3(0f, 0f, 0f);
                        // The icon is drawn at 0.8 scale over the backing square.
                        mtx = Matrix4x4.TRS(new Vector3(26 + arrangePowerNumber * 40 + fromXCorrection, 16f, 0), GameController.rotation, new Vector3(0.8f, 0.8f, 1f));
                        GL.MultMatrix(mtx);
                        // Each drawn HUD icon takes the next 40-unit slot, so active powers line
                        // up left to right in draw order; for the first to land at x 26, this
                        // static count must be 0 when the frame's drawing starts.
                        ++arrangePowerNumber;
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();
                    }
                }
            }
        }
        /// <summary>
        /// Per-frame update. Phase 1 counts powerCounter up, driving the coin pulse, and flags the
        /// object once the hero is more than 200 units past it. Phase 2 counts the power's
        /// remaining time down.
        /// </summary>
        public override void AdjustPositions()
        {
            if (phaseNumber == 1)
            {
                ++powerCounter;
                if (GameController.gameInstance.hero.m_centre.x - m_centre.x > 200)
                {
                    destroyed = true;
                }
            }
            else
                if (phaseNumber == 2)
                {
                    // Phase 2 needs no body; after the first call destroyBody finds m_body null
                    // and does nothing.
                    destroyBody();
                    --powerCounter;
                    // On expiry the power's prime is divided back out of powerNumber, but only
                    // when it divides evenly, so a prime that was never multiplied in leaves the
                    // product alone. With magnet and multiplier both active, powerNumber is 7 * 17
                    // = 119, and the magnet ending leaves 17. Types 2 and 3, and primes above 17,
                    // divide nothing out.
                    if (powerCounter <= 0)
                    {
                        destroyed = true;
                        switch (powerType)
                        {
                            case 2:
                                {
                                    break;
                                }
                            case 3:
                                {
                                    break;
                                }
                            case 5:
                                {
                                    if (GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 5 == 0)
                                    {
                                        GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber / 5;
                                    }
                                    break;
                                }
                            case 7:
                                {
                                    if (GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 7 == 0)
                                    {
                                        GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber / 7;
                                    }
                                    break;
                                }
                            case 11:
                                {
                                    if (GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 11 == 0)
                                    {
                                        GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber / 11;
                                    }
                                    break;
                                }
                            case 13:
                                {
                                    if (GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 13 == 0)
                                    {
                                        GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber / 13;
                                    }
                                    break;
                                }
                            case 17:
                                {
                                    if (GameController.gameInstance.powerNumber != 0 && GameController.gameInstance.powerNumber % 17 == 0)
                                    {
                                        GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber / 17;
                                    }
                                    break;
                                }
                        }
                        // Brings powerNumber back to 1, the empty product, so later
                        // multiplications and divisibility tests start from 1.
                        if (GameController.gameInstance.powerNumber <= 0)
                        {
                            GameController.gameInstance.powerNumber = 1;
                        }
                    }
                }
        }
        /// <summary>
        /// Contact with another game object. The dynamic variant destroys both objects and pays
        /// 1500 points and 10 jewels. The sensor variant flags itself destroyed at once and takes
        /// out what it touched: the four listed enemy kinds fall dead and pay out, type 2 objects
        /// also spawn an effect, and any other object is just flagged destroyed.
        /// </summary>
        public void startContact(ref GameObjectVelrinor gameObject)
        {
            if (powerNotCoins == false)
            {
                gameObject.destroyed = true;
                destroyed = true;
                // Points are base, times 2 when powerNumber % 17 == 0, times multiplierGame / 10,
                // truncated to int. With multiplierGame 15 and the multiplier active, 1500 * 2 *
                // 15 / 10 gives 4500.
                GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(1500 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                GameController.gameInstance.jewelsTaken = GameController.gameInstance.jewelsTaken + 10;
            }
            else
            {
                phaseNumber = 2;
                powerCounter = 0;
                // It was never taken, so its prime was never multiplied in: it goes at once,
                // leaving powerNumber alone.
                destroyed = true;
                if (gameObject.m_type == Common.RUNNING_ENEMY ||//castle
                gameObject.m_type == Common.RUNNING_ENEMY_WITH_WEAPON ||//castle
                gameObject.m_type == Common.MOTORBIKE_ENEMY ||//bat
                gameObject.m_type == Common.MOTORBIKE_SHOOTER_ENEMY)//bat
                {
                    GameController.gameInstance.coinCounter = 3;
                    ((Enemy)gameObject).state = Common.ENEMY_DEAD_FALLING;
                    ((Enemy)gameObject).counter = 0;
                    // The enemy records whether it died at or to the right of the hero; an equal x
                    // counts as right.
                    if (((Enemy)gameObject).m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                    {
                        ((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = true;
                    }
                    else
                    {
                        ((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = false;
                    }
                    ((Enemy)gameObject).enemyDropBag();
                    // A big enemy pays 200 and a small one 200 plus 100, both scaled as above, and
                    // each size bumps its own kill counter.
                    GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(200 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                    if (((Enemy)gameObject).bigNotSmall == true)
                    {
                        ++GameController.gameInstance.enemiesKilledGunBig;
                    }
                    else
                    {
                        ++GameController.gameInstance.enemiesKilledGunSmall;
                        GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(100 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                    }
                }
                else
                {
                    if (gameObject.m_type == 2)
                    {
                        gameObject.destroyed = true;
                        // startContactB2vec2 is a reused field set to 60 by 80 just before each
                        // effect that takes it as its second vector.
                        startContactB2vec2.x = 60;
                        startContactB2vec2.y = 80;
                        effectsVelrinor effect_temp = new effectsVelrinor(ref GameController.gameInstance.m_world, gameObject.m_centre, startContactB2vec2, 1, true, 0f);
                        GameController.gameInstance.effectsList.Add(effect_temp);
                    }
                    else
                    {
                        gameObject.destroyed = true;
                    }
                }
            }
        }
        /// <summary>
        /// Counts ground contacts for the dynamic variant in hitTheGroundTwice; the sensor variant
        /// ignores them.
        /// </summary>
        public void startContactPath()
        {
            if (powerNotCoins == false)
            {
                ++hitTheGroundTwice;
            }
        }
        /// <summary>
        /// Contact with the hero. The dynamic variant is collected outright for 1500 points, 10
        /// jewels and one more bag counted. The sensor variant acts only in phase 1, so a hero
        /// still touching it in phase 2 triggers nothing again.
        /// </summary>
        public void startContactHero()
        {
            if (powerNotCoins == false)
            {
                destroyed = true;
                GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(1500 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                GameController.gameInstance.jewelsTaken = GameController.gameInstance.jewelsTaken + 10;
                ++GameController.gameInstance.powerBagOfCoinGot;
            }
            else
            {
                if (phaseNumber == 1)
                {
                    // Pitch varies from 0.90 to 0.99, since Next(10) gives 0 to 9; every sound in
                    // this method uses the same jitter.
                    AudioManager.instance.power_taken.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                    AudioManager.instance.power_taken.Play();
                    phaseNumber = 2;
                    // Every sensor power pays 1000 points on pickup before its own effect, with
                    // the same doubling and scaling.
                    GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(1000 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                    startContactB2vec2.x = 60;
                    startContactB2vec2.y = 80;
                    effectsVelrinor effect_temp = new effectsVelrinor(ref GameController.gameInstance.m_world, m_centre, startContactB2vec2, 5, true, 0f);
                    GameController.gameInstance.effectsList.Add(effect_temp);
                    // Each timed power multiplies its prime into powerNumber and sets powerCounter
                    // to its duration, which AdjustPositions then counts down in phase 2. Types
                    // with no case here get only the points, sound and effect, and keep the count
                    // reached in phase 1.
                    switch (powerType)
                    {
                        case 2://health_pack
                            {
                                // With lives already at powerUpsStatus[0] + 1 or more, the pack
                                // gives nothing, and powerCounter keeps the value counted up in
                                // phase 1, so the phase-2 countdown starts from there.
                                if (GameController.gameInstance.livesLeft >= Common.powerUpsStatus[0] + 1)
                                {
                                    break;
                                }
                                ++GameController.gameInstance.livesLeft;
                                // The health pack's countdown is 30 frames, without the 60 fps
                                // doubling used by the other cases.
                                powerCounter = 30;
                                ++GameController.gameInstance.powerLifeGot;
                                AudioManager.instance.life.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.life.Play();
                                break;
                            }
                        case 3://pack_of_coins
                            {
                                GameController.gameInstance.jewelsTaken = GameController.gameInstance.jewelsTaken + 15;
                                ++GameController.gameInstance.powerBagOfCoinGot;
                                powerCounter = 30 * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                AudioManager.instance.coins_bag.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.coins_bag.Play();
                                break;
                            }
                        case 5://colgante
                            {
                                GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber * 5;
                                // The duration grows with the level in powerUpsStatus[5]: level 2
                                // at 60 fps gives (200 + 60) * 2 = 520 frames, and
                                // powerRunFastCounter gets the same value.
                                powerCounter = (200 + 30 * Common.powerUpsStatus[5]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                GameController.gameInstance.powerRunFastCounter = (200 + 30 * Common.powerUpsStatus[5]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                ++GameController.gameInstance.powerSuperRopeGot;
                                AudioManager.instance.super_run.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.super_run.Play();
                                break;
                            }
                        case 7://imanbig
                            {
                                GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber * 7;
                                // The magnet lasts 250 frames plus 40 per level of
                                // powerUpsStatus[3]; the laser below uses powerUpsStatus[6] the
                                // same way.
                                powerCounter = (250 + 40 * Common.powerUpsStatus[3]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                ++GameController.gameInstance.powerMagnetGot;
                                AudioManager.instance.magnet.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.magnet.Play();
                                break;
                            }
                        case 11://laser
                            {
                                GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber * 11;
                                powerCounter = (250 + 40 * Common.powerUpsStatus[6]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                ++GameController.gameInstance.powerLaserGot;
                                AudioManager.instance.powerup_laser.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.powerup_laser.Play();
                                break;
                            }
                        case 13://bomb
                            {
                                GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber * 13;
                                // The bomb's prime stays in powerNumber for only 24 frames (48 at
                                // 60 fps), while blastShakeIt is set to 20 (40).
                                powerCounter = 24 * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                GameController.gameInstance.blastShakeIt = 20 * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                AudioManager.instance.bomb.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.bomb.Play();
                                // Every enemy in both lists is killed whatever its distance, but
                                // one already dying (state 8) is not paid for again. Only ramp
                                // objects and knives use the range test. Each small enemy scores
                                // 100 and then another 100.
                                for (int d = 0; d < GameController.gameInstance.enemyListBack.Count; d++)
                                {
                                    if (GameController.gameInstance.enemyListBack[d].state == Common.ENEMY_DEAD_FALLING) continue;
                                    GameController.gameInstance.enemyListBack[d].state = Common.ENEMY_DEAD_FALLING;
                                    GameController.gameInstance.enemyListBack[d].counter = 0;
                                    if (GameController.gameInstance.enemyListBack[d].m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                                    {
                                        GameController.gameInstance.enemyListBack[d].positionRightOfHeroAtTimeOfDeath = true;
                                    }
                                    else
                                    {
                                        GameController.gameInstance.enemyListBack[d].positionRightOfHeroAtTimeOfDeath = false;
                                    }
                                    GameController.gameInstance.enemyListBack[d].enemyDropBag();
                                    GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(100 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                                    if (GameController.gameInstance.enemyListBack[d].bigNotSmall == true)
                                    {
                                        GameController.gameInstance.restOfEnemiesBig = GameController.gameInstance.restOfEnemiesBig + 1;
                                    }
                                    else
                                    {
                                        GameController.gameInstance.restOfEnemiesSmall = GameController.gameInstance.restOfEnemiesSmall + 1;
                                        GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(100 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                                    }
                                }
                                // The same pass as above, over the front enemy list.
                                for (int d = 0; d < GameController.gameInstance.enemyListFront.Count; d++)
                                {
                                    if (GameController.gameInstance.enemyListFront[d].state == Common.ENEMY_DEAD_FALLING) continue;
                                    GameController.gameInstance.enemyListFront[d].state = Common.ENEMY_DEAD_FALLING;
                                    GameController.gameInstance.enemyListFront[d].counter = 0;
                                    if (GameController.gameInstance.enemyListFront[d].m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                                    {
                                        GameController.gameInstance.enemyListFront[d].positionRightOfHeroAtTimeOfDeath = true;
                                    }
                                    else
                                    {
                                        GameController.gameInstance.enemyListFront[d].positionRightOfHeroAtTimeOfDeath = false;
                                    }
                                    GameController.gameInstance.enemyListFront[d].enemyDropBag();
                                    GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(100 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                                    if (GameController.gameInstance.enemyListFront[d].bigNotSmall == true)
                                    {
                                        GameController.gameInstance.restOfEnemiesBig = GameController.gameInstance.restOfEnemiesBig + 1;
                                    }
                                    else
                                    {
                                        GameController.gameInstance.restOfEnemiesSmall = GameController.gameInstance.restOfEnemiesSmall + 1;
                                        GameController.gameInstance.pointsScored = GameController.gameInstance.pointsScored + (int)(100 * (GameController.gameInstance.powerNumber % 17 == 0 ? 2 : 1) * GameController.multiplierGame / 10f);
                                    }
                                }
                                for (int d = 0; d < GameController.gameInstance.rampSetList.Count; d++)
                                {
                                    for (int e = 0; e < GameController.gameInstance.rampSetList[d].objList.Count; e++)
                                    {
                                        // Ramp objects of type 2 within testAABBAABB range are
                                        // flagged destroyed and get the same effect a direct hit
                                        // gives.
                                        if (GameController.gameInstance.rampSetList[d].objList.ElementAt(e).m_type == 2 && testAABBAABB(GameController.gameInstance.rampSetList[d].objList.ElementAt(e)))
                                        {
                                            phaseNumber = 2;
                                            if (GameController.gameInstance.rampSetList[d].objList.ElementAt(e).m_type == 2)
                                            {
                                                GameController.gameInstance.rampSetList[d].objList.ElementAt(e).destroyed = true;
                                                startContactB2vec2.x = 60;
                                                startContactB2vec2.y = 80;
                                                effect_temp = new effectsVelrinor(ref GameController.gameInstance.m_world, GameController.gameInstance.rampSetList[d].objList.ElementAt(e).m_centre, startContactB2vec2, 1, true, 0f);
                                                GameController.gameInstance.effectsList.Add(effect_temp);
                                            }
                                            else
                                            {
                                                GameController.gameInstance.rampSetList[d].objList.ElementAt(e).destroyed = true;

                                            }
                                        }
                                        else
                                        {
                                            // Other ramp objects count only when their type is 123
                                            // to 130; the default's continue skips the rest, and
                                            // listed types are flagged destroyed only when in
                                            // range.
                                            switch (GameController.gameInstance.rampSetList[d].objList.ElementAt(e).m_type)
                                            {
                                                case 123://coinX2, row 0, column 9
                                                    {
                                                        break;
                                                    }
                                                case 124://bag, row 0, column 10
                                                    {
                                                        break;
                                                    }
                                                case 125://cannon, row 0, column 11
                                                    {
                                                        break;
                                                    }
                                                case 126://pickaxe, row 0, column 12
                                                    {
                                                        break;
                                                    }
                                                case 127://plant, row 0, column 13
                                                    {
                                                        break;
                                                    }
                                                case 128://helicopterEnemy2, row 0, column 14
                                                    {
                                                        break;
                                                    }
                                                case 129://helicopter, row 0, column 15
                                                    {
                                                        break;
                                                    }
                                                case 130://enemyObject_mini, row 0, column 16
                                                    {
                                                        break;
                                                    }
                                                default:
                                                    {
                                                        continue;
                                                    }
                                            }
                                            if (testAABBAABB(GameController.gameInstance.rampSetList[d].objList.ElementAt(e)))
                                            {
                                                GameController.gameInstance.rampSetList[d].objList.ElementAt(e).destroyed = true;
                                            }
                                        }
                                    }
                                }
                                // Knives are destroyed only within the same range test.
                                for (int d = 0; d < GameController.gameInstance.knifeList.Count; d++)
                                {
                                    if (testAABBAABB(GameController.gameInstance.knifeList[d]))
                                    {
                                        GameController.gameInstance.knifeList[d].destroyed = true;
                                    }
                                }
                                // Both enemy-creation values get the same count, 300 plus 60 per
                                // level of powerUpsStatus[7]: level 1 at 30 fps gives 360.
                                GameController.gameInstance.startingEnemyCreated = (300 + 60 * Common.powerUpsStatus[7]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                GameController.gameInstance.endingEnemyCreated = (300 + 60 * Common.powerUpsStatus[7]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                // A blast effect of kind 3 at this power's centre, sized by its
                                // own dimensions.
                                effectsVelrinor effect_temp_1 = new effectsVelrinor(ref GameController.gameInstance.m_world, m_centre, m_dimensions, 3, true, 0f);
                                GameController.gameInstance.effectsList.Add(effect_temp_1);
                                ++GameController.gameInstance.powerBombGot;
                                break;
                            }
                        case 17://multipliers
                            {
                                GameController.gameInstance.powerNumber = GameController.gameInstance.powerNumber * 17;
                                // The multiplier lasts 500 frames plus 60 per level of
                                // powerUpsStatus[4]; while its 17 divides powerNumber, every score
                                // formula in this file doubles.
                                powerCounter = (500 + 60 * Common.powerUpsStatus[4]) * (RenderingEngine.frameRate60 == false ? 1 : 2);
                                ++GameController.gameInstance.powerMultipliersGot;
                                AudioManager.instance.multiplier.pitch = 0.9f + (float)Common.rand.Next(10) / 100.0f;
                                AudioManager.instance.multiplier.Play();
                                break;
                            }
                    }
                }
            }
        }
        public override void endContact()
        {

        }
        /// <summary>
        /// Range test rather than overlap test: true when e's centre lies within half e's width
        /// plus 300 horizontally and within e's full height plus 320 vertically of this centre;
        /// this object's own size plays no part. A 40-wide object 310 units away across passes, as
        /// 310 is at most 20 + 300.
        /// </summary>
        public bool testAABBAABB(GameObjectVelrinor e)
        {
            float fAbsX = System.Math.Abs(e.m_centre.x - m_centre.x);
            float fAbsY = System.Math.Abs(e.m_centre.y - m_centre.y);
            if (fAbsX > e.m_dimensions.x / 2 + 300)
            {
                return false;
            }
            if (fAbsY > e.m_dimensions.y + 320)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Removes the body from its own world and clears m_body, so repeated calls do nothing and
        /// a later SetPhysicalBody can build a new body.
        /// </summary>
        public override void destroyBody()
        {
            if (m_body != null)
                m_body.World.DestroyBody(m_body);
            m_body = null;
        }

        /// <summary>
        /// True selects the static sensor variant that grants powers; false selects the dynamic box
        /// variant.
        /// </summary>
        bool powerNotCoins;
        float currentSpeed;
        /// <summary>
        /// For the sensor variant with powers, a prime from the constructor's table; for the other
        /// branch, the raw type.
        /// </summary>
        int powerType;
        /// <summary>
        /// Frame count that rises in phase 1 and, once a power is taken, holds the remaining
        /// duration and falls in phase 2.
        /// </summary>
        int powerCounter;
        int hitTheGroundTwice;
        bool blastOn;
        /// <summary>
        /// 1 while waiting to be taken, 2 once taken or spent.
        /// </summary>
        int phaseNumber;
        int coinOutType;
        /// <summary>
        /// Static slot index shared by every Power instance, used to line up HUD icons within one
        /// frame.
        /// </summary>
        public static int arrangePowerNumber;
        b2Vec2 startContactB2vec2 = new b2Vec2(0, 0);
        /// <summary>
        /// Copy of the spawn position made at construction; m_centre can move away from it.
        /// </summary>
        b2Vec2 m_centre_original;

    }
}
