/*
 * Defines two world objects drawn as immediate-mode GL quads, each placed relative to a camera
 * offset taken from the hero: a laser shot and a static path platform. Each frame the laser's
 * AdjustPositions moves it along x and stretches its height. It then tests overlap against the
 * back and front enemy lists, ramp-set objects and knives, kills or destroys what it hits and adds
 * score. Render then draws a two-frame beam plus a growing flare, animated by a counter that both
 * rendering and hits advance. A path builds a static Box2D body of four edge fixtures when
 * constructed, and afterwards only renders, skipping itself when off screen. Both subtract the
 * same offset, hero.x - hero.width/6 - hero.initialX, from their world x.
 */
using System;
using System.Linq;
using UnityEngine;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision;
using Box2D.Collision.Shapes;
using Box2D.Dynamics.Joints;
using Box2D.Dynamics.Contacts;

namespace NinjaMission
{
    /// <summary>
    /// Laser shot that pierces its targets: nothing in its hit handling sets its own destroyed
    /// flag, so it keeps flying until it leaves the range around the hero checked at the end of
    /// AdjustPositions. It creates no physics body and finds hits with its own box tests.
    /// </summary>
    public class LaserLight : GameObjectVelrinor
    {
            /// <summary>
            /// Shared scratch vector holding the explosion size passed to each effectsVelrinor the
            /// laser spawns; it is set to (60, 80) right before every such construction, both in
            /// AdjustPositions and in startContact.
            /// </summary>
            public static b2Vec2 effectB2Vec2 = new b2Vec2(0,0);
            /// <summary>
            /// True sends the laser toward +x, false toward -x; read only in AdjustPositions to
            /// pick the step size.
            /// </summary>
            private bool straightNotBack;
            /// <summary>
            /// Animation counter. Render advances it by one per unpaused frame, and every hit in
            /// AdjustPositions or startContact advances it again, so hits also speed up the beam
            /// flicker and enlarge the flare, which is scaled by counter + 1.
            /// </summary>
            private int counter;
            
            /// <summary>
            /// Position is read into a new centre vector, so later moves of the laser leave the
            /// caller's vector alone. Starting size is 16 wide by 25 high; the height grows in
            /// AdjustPositions while the width stays 16 and feeds both box tests as a 32 unit x
            /// margin.
            /// </summary>
            public LaserLight(ref b2World world,b2Vec2 position, bool strDirection
                ,float angle,int type)
            {
                // m_body stays null because SetPhysicalBody below creates nothing, so destroyBody
                // has nothing to release for a laser.
                m_body = null;
                m_centre = new b2Vec2(position.x, position.y);
                m_dimensions.x = 16;
                m_dimensions.y = 25;
                m_angle = angle;
                straightNotBack = strDirection;
                SetPhysicalBody(ref world);
                destroyed = false;
                counter = 0;
                // Pitch varies per shot: Next(10) yields 0 to 9, so the pitch is 0.90 to 0.99, and
                // the single shared laser source is re-pitched and restarted for each new laser.
                AudioManager.instance.laser.pitch = 0.9f + (Common.rand.Next(10) / 100f);
                AudioManager.instance.laser.Play();
            }

            /// <summary>
            /// Creates nothing, so hits are found only through testAABBAABB and testAABBAABBEnemy
            /// rather than through physics contacts.
            /// </summary>
            public void SetPhysicalBody(ref b2World world)
            {
            }

            ~LaserLight()
            {
            }

            /// <summary>
            /// Draws two quads, each with a translate-rotate matrix multiplied onto the current GL
            /// matrix: first the 30 by 30 beam, then the flare at 15 by 15 times counter + 1, and
            /// finally steps the counter. Vertices go bottom-left, bottom-right, top-left,
            /// top-right, the order a triangle strip needs to make two triangles.
            /// </summary>
            public override void Render()
            {
                RenderingEngine.rdrEngine.setMaterialPass(25);

                // Beam quad is 30 by 30 centred on the origin; the z value is passed in but
                // GL.Vertex3 below always writes 0.
                GameController.setVerticess(-(30 * 1) / 2, -(30 * 1) / 2, -(0.5f)
                    , (30 * 1) / 2, -(30 * 1) / 2, -(0.5f)
                    , -(30 * 1) / 2, (30 * 1) / 2, -(0.5f)
                    , (30 * 1) / 2, (30 * 1) / 2, -(0.5f));

                float textureWidth = 128f;

                // Beam atlas holds two 64 pixel frames side by side in a 128 pixel wide texture;
                // counter % 2 alternates them, giving u 0 to 0.5 on even counts and 0.5 to 1 on
                // odd ones, with v spanning the full height.
                int beamFrame = counter % 2;

                GameController.setTexCoords((beamFrame * 64) / textureWidth, 0, ((beamFrame + 1) * 64) / textureWidth, 0, (beamFrame * 64) / textureWidth, 1, ((beamFrame + 1) * 64) / textureWidth, 1);
                // eulerAngles takes degrees, so m_angle is treated as degrees about z.
                GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);

                // Screen x is world x minus the camera offset hero.x - hero.width/6 -
                // hero.initialX, the same expression Path uses; y stays in world units. Example:
                // hero x 1000, width 60 and initialX 100 give an offset of 890, so a laser at x
                // 1050 draws at 160.
                Matrix4x4 mat1 = Matrix4x4.TRS(new Vector3(m_centre.x
                    - (GameController.gameInstance.hero.m_centre.x 
                    - (GameController.gameInstance.hero.m_dimensions.x / 6)
                    - GameController.gameInstance.hero.initialX)
                    , m_centre.y, 0), GameController.rotation, Vector3.one);
                // GL.MultMatrix multiplies onto the current matrix instead of replacing it, so the
                // result depends on the matrix state the caller has set up.
                GL.MultMatrix(mat1);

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


                //load the flare
                RenderingEngine.rdrEngine.setMaterialPass(32);

                // Flare quad base size is 120/8 = 15, half extent 7.5; the scale in mat2 makes it
                // 15 * (counter + 1) units across.
                GameController.setVerticess(-(120 * 1 / 8f) / 2, -(120 * 1 / 8f) / 2, -(0.5f)
                    , (120 * 1 / 8f) / 2, -(120 * 1 / 8f) / 2, -(0.5f)
                    , -(120 * 1 / 8f) / 2, (120 * 1 / 8f) / 2, -(0.5f)
                    , (120 * 1 / 8f) / 2, (120 * 1 / 8f) / 2, -(0.5f));
                
                // Flare sheet is 256 by 128 with 64 by 64 cells, four columns by two rows; counter
                // % 5 plays five cells, frames 0 to 3 along the first row and frame 4 at column 0
                // of row 1.
                int flareFrame = counter % 5;
                int flareColumn = flareFrame % 4;
                int flareRow = flareFrame / 4;

                float sprTexWidth = 64f;
                float sprTexheight = 64f;
                float texturesWidth = 256f;
                float texturesheight = 128f;

                // Rows count from the top of the image but v counts from the bottom, so row r
                // spans v from (128 - 64(r+1))/128 to (128 - 64r)/128: row 0 gives v 0.5 to 1, row
                // 1 gives v 0 to 0.5.
                GameController.setTexCoords((flareColumn * sprTexWidth) / texturesWidth, (texturesheight - ((flareRow + 1) * sprTexheight)) / texturesheight, ((flareColumn + 1) * sprTexWidth) / texturesWidth, (texturesheight - ((flareRow + 1) * sprTexheight)) / texturesheight, (flareColumn * sprTexWidth) / texturesWidth, (texturesheight - (flareRow * sprTexheight)) / texturesheight, ((flareColumn + 1) * sprTexWidth) / texturesWidth, (texturesheight - (flareRow * sprTexheight)) / texturesheight);


                GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);

                // Same translation and rotation as the beam, but scaled by counter + 1 in x and y;
                // at counter 3 the flare is 60 units across.
                Matrix4x4 mat2 = Matrix4x4.TRS(new Vector3(m_centre.x
                    - (GameController.gameInstance.hero.m_centre.x
                    - (GameController.gameInstance.hero.m_dimensions.x / 6)
                    - GameController.gameInstance.hero.initialX)
                    , m_centre.y, 0), GameController.rotation,
                    new Vector3( counter + 1 , counter + 1, 1));
                GL.MultMatrix(mat2);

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

                // Counter is frozen while paused or after game over, which holds both the frame
                // choice and the flare scale steady.
                if (!GameController.gamePaused && !GameController.gameOver)
                {
                    counter += 1;
                }

            }

            /// <summary>
            /// Per-frame update: moves the laser, grows its height, then runs hit tests in a fixed
            /// order (back enemies, front enemies, ramp-set objects, knives) and last decides
            /// whether the laser has left range. Hits never stop the loops or the laser, so one
            /// shot can strike many targets in the same call.
            /// </summary>
            public override void AdjustPositions()
            {
                // When powerNumber is a multiple of 5 (0 included) or a head start is active, a
                // forward shot moves powerSpeed + 8 per call and a backward one 14; otherwise 34
                // forward and 10 back.
                if (GameController.gameInstance.powerNumber % 5 == 0 || GameController.gameInstance.headStartOn)
                {
                    m_centre.x += (straightNotBack ? GameController.gameInstance.hero.powerSpeed + 8 : -14);
                }
                else
                {
                    m_centre.x += (straightNotBack ? 34 : -10);
                }
                // Height grows 10 percent per call and compounds: 25, 27.5, 30.25, about 40.3
                // after five calls. It widens the y margin of both box tests, while the x margin
                // stays fixed.
                m_dimensions.y *= 1.1f;

                // Back enemy list, checked with the enemy box test; the counter steps on every
                // overlap, even when the hit is then skipped.
                for (int i = 0; i < GameController.gameInstance.enemyListBack.Count; i++)
                {
                    if (testAABBAABBEnemy(GameController.gameInstance.enemyListBack[i]))
                    {
                        counter += 1;
                        // For each of the four enemy kinds the hit is skipped when the enemy is
                        // already dead-falling, or when the tutorial is on and rampSetNum is below
                        // 24 and not 9, 15, 18, 19, 20, 21 or 23. So during the tutorial only
                        // those listed sets and sets 24 and up allow kills: rampSetNum 12 skips,
                        // 15 or 30 kills.
                        if (GameController.gameInstance.enemyListBack[i].m_type == Common.RUNNING_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListBack[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                // Leaves this enemy untouched: no state change, score or bag drop.
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListBack[i].m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListBack[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListBack[i].m_type == Common.MOTORBIKE_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListBack[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListBack[i].m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListBack[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Any other type in the enemy list is simply flagged destroyed, with
                            // no score and no kill count.
                            GameController.gameInstance.enemyListBack[i].destroyed = true;
                        }
                        
                                            
                        // Kill path for the four enemy kinds: marks the enemy dead-falling,
                        // restarts its own counter at 0, records which side of the hero it died
                        // on, drops its bag and adds score.
                        if (GameController.gameInstance.enemyListBack[i].m_type == Common.RUNNING_ENEMY 
                            || GameController.gameInstance.enemyListBack[i].m_type == Common.RUNNING_ENEMY_WITH_WEAPON 
                            || GameController.gameInstance.enemyListBack[i].m_type == Common.MOTORBIKE_ENEMY
                            || GameController.gameInstance.enemyListBack[i].m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                        {
                            GameController.gameInstance.enemyListBack[i].state = Common.ENEMY_DEAD_FALLING;
                            GameController.gameInstance.enemyListBack[i].counter = 0;
                            // An enemy exactly level with the hero counts as right of it, since
                            // the test is >=.
                            if (GameController.gameInstance.enemyListBack[i].m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                            {
                                GameController.gameInstance.enemyListBack[i].positionRightOfHeroAtTimeOfDeath = true;
                            }
                            else
                            {
                                GameController.gameInstance.enemyListBack[i].positionRightOfHeroAtTimeOfDeath = false;
                            }
                            GameController.gameInstance.enemyListBack[i].enemyDropBag();

                            // Base kill score is 200 * k * multiplierGame / 10, cut to int, where
                            // k is 2 when powerNumber is a multiple of 17 (0 included) and 1
                            // otherwise. With multiplierGame 10 that is 200, or 400 at powerNumber
                            // 34; with multiplierGame 15 and k = 1 it is 300.
                            GameController.gameInstance.pointsScored += (int)(200 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                            // Big enemies only raise the big counter; small ones also earn 100 * k
                            // * multiplierGame / 10 more, so a small enemy at k = 1 and
                            // multiplierGame 10 is worth 300 in all.
                            if (GameController.gameInstance.enemyListBack[i].bigNotSmall)
                            {
                                GameController.gameInstance.enemiesKilledGunBig += 1;
                            }
                            else
                            {
                                GameController.gameInstance.enemiesKilledGunSmall += 1;
                                GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                            }
                        }
                    }
                }
                // Front enemy list gets exactly the same skip, destroy, kill and score rules as
                // the back list; to keep the two loops and startContact consistent, a change to
                // one must be mirrored in the others.
                for (int i = 0; i < GameController.gameInstance.enemyListFront.Count; i++)
                {
                    if (testAABBAABBEnemy(GameController.gameInstance.enemyListFront[i]))
                    {
                        counter += 1;
                        if (GameController.gameInstance.enemyListFront[i].m_type == Common.RUNNING_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListFront[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListFront[i].m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListFront[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListFront[i].m_type == Common.MOTORBIKE_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListFront[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else if (GameController.gameInstance.enemyListFront[i].m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                        {
                            //need to kill them
                            if (GameController.gameInstance.enemyListFront[i].state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                                && GameController.gameInstance.rampSetNum != 9 
                                && GameController.gameInstance.rampSetNum != 15 
                                && GameController.gameInstance.rampSetNum != 18
                                && GameController.gameInstance.rampSetNum != 19
                                && GameController.gameInstance.rampSetNum != 20
                                && GameController.gameInstance.rampSetNum != 21
                                && GameController.gameInstance.rampSetNum != 23
                                && GameController.gameInstance.rampSetNum < 24))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Non-enemy types in the front list are flagged destroyed as well.
                            GameController.gameInstance.enemyListFront[i].destroyed = true;
                        }
                        
                        // Same kill handling as for the back list.
                        if (GameController.gameInstance.enemyListFront[i].m_type == Common.RUNNING_ENEMY
                            || GameController.gameInstance.enemyListFront[i].m_type == Common.RUNNING_ENEMY_WITH_WEAPON 
                            || GameController.gameInstance.enemyListFront[i].m_type == Common.MOTORBIKE_ENEMY
                            || GameController.gameInstance.enemyListFront[i].m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                        {
                            GameController.gameInstance.enemyListFront[i].state = Common.ENEMY_DEAD_FALLING;
                            GameController.gameInstance.enemyListFront[i].counter = 0;
                            if (GameController.gameInstance.enemyListFront[i].m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                            {
                                GameController.gameInstance.enemyListFront[i].positionRightOfHeroAtTimeOfDeath = true;
                            }
                            else
                            {
                                GameController.gameInstance.enemyListFront[i].positionRightOfHeroAtTimeOfDeath = false;
                            }
                            GameController.gameInstance.enemyListFront[i].enemyDropBag();

                            // Same score formula as for the back list.
                            GameController.gameInstance.pointsScored += (int)(200 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                            if (GameController.gameInstance.enemyListFront[i].bigNotSmall)
                            {
                                GameController.gameInstance.enemiesKilledGunBig += 1;
                            }
                            else
                            {
                                GameController.gameInstance.enemiesKilledGunSmall += 1;
                                GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                            }
                        }
                    }
                }
                // Ramp-set objects use the general box test; only type 2 and types 123 to 130
                // react, and all other types are ignored without stepping the counter. ElementAt
                // comes from System.Linq.
                for (int j = 0; j < GameController.gameInstance.rampSetList.Count; j++)
                {
                    for (int i = 0; i < GameController.gameInstance.rampSetList[j].objList.Count; i++)
                    {
                        // Type 2 objects are destroyed with an explosion effect centred on them,
                        // and the hit steps the counter; the explosion is appended to effectsList.
                        if (GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 2)
                        {
                            if (testAABBAABB(GameController.gameInstance.rampSetList[j].objList.ElementAt(i)))
                            {
                                counter += 1;
                                GameController.gameInstance.rampSetList[j].objList.ElementAt(i).destroyed = true;
                                // Explosion size goes into the shared static vector just before
                                // construction.
                                effectB2Vec2.x = 60;
                                effectB2Vec2.y = 80;

                                effectsVelrinor explode = new effectsVelrinor(
                                    ref GameController.gameInstance.m_world, 
                                    GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_centre, 
                                    effectB2Vec2, 1, true, 0);
                                GameController.gameInstance.effectsList.Add(explode);
                            }
                        }
                        else if (GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 123 
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 124 
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 125
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 126 
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 127 
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 128
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 129
                            || GameController.gameInstance.rampSetList[j].objList.ElementAt(i).m_type == 130)
                        {
                            if (testAABBAABB(GameController.gameInstance.rampSetList[j].objList.ElementAt(i)))
                            {
                                GameController.gameInstance.rampSetList[j].objList.ElementAt(i).destroyed = true;
                            }
                        }
                    }
                }

                // Knives overlapping the laser are flagged destroyed, again without stepping the
                // counter.
                for (int i = 0; i < GameController.gameInstance.knifeList.Count; i++)
                {
                    if (testAABBAABB(GameController.gameInstance.knifeList[i]))
                    {
                        GameController.gameInstance.knifeList[i].destroyed = true;
                    }
                }

                //this is where we change the destroyed state to true
                if (GameController.gameInstance.hero.m_centre.x - m_centre.x > 200 || GameController.gameInstance.hero.m_centre.x - m_centre.x < -500)
                {
                    // Reached once the laser is more than 200 behind the hero (hero.x - x > 200)
                    // or more than 500 ahead (x - hero.x > 500). Example: with the hero at 1000,
                    // lasers with x from 800 to 1500 survive.
                    destroyed = true;
                }
            }

            /// <summary>
            /// General overlap test on centre distances: x overlaps when |dx| &lt;= half the
            /// object's width plus twice the laser width (32 at width 16), y when |dy| &lt;= the
            /// object's full height plus laser height / 1.6. Example: a 40 by 30 object with the
            /// laser at starting height 25 gives limits 52 in x and 30 + 15.625 = 45.625 in y; the
            /// y limit rises as the laser grows.
            /// </summary>
            public bool testAABBAABB(GameObjectVelrinor e)
            {
                float d1x = e.m_centre.x - this.m_centre.x;
                float d1y = e.m_centre.y - this.m_centre.y;
                float absD1x = Math.Abs(d1x);
                float absD1y = Math.Abs(d1y);

                if (absD1x > e.m_dimensions.x / 2f + (m_dimensions.x * 2))
                {
                    return false;
                }

                // The y limit is computed in double because 1.6 is a double literal; a distance
                // equal to a limit still counts as overlap in both axes.
                if (absD1y > e.m_dimensions.y + m_dimensions.y / 1.6)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Enemy variant: the enemy's point is shifted by width/7 in x and half its height in
            /// +y before measuring, and the limits are width/7 + 32 in x and height/2 +
            /// laserHeight/1.7 in y. Example: a 70 by 100 enemy at (500, 200) is measured from
            /// (510, 250), with limits 42 in x and 50 + 25/1.7, about 64.7, in y at the starting
            /// height.
            /// </summary>
            public bool testAABBAABBEnemy(GameObjectVelrinor e)
            {
                float d1x = e.m_centre.x + e.m_dimensions.x / 7 - this.m_centre.x;
                float d1y = e.m_centre.y + e.m_dimensions.y * 0.5f - this.m_centre.y;
                float absD1x = Math.Abs(d1x);
                float absD1y = Math.Abs(d1y);

                if (absD1x > e.m_dimensions.x / 7.0 + (m_dimensions.x * 2))
                {
                    return false;
                }

                if (absD1y > e.m_dimensions.y * 0.5 + m_dimensions.y / 1.7)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Applies the same skip, destroy, kill and score rules as the list loops in
            /// AdjustPositions to one object passed by ref, returning where those loops continue.
            /// The counter steps first, even for skipped hits. The four enemy types are cast to
            /// Enemy, so an object with one of those m_type values that is not an Enemy makes the
            /// cast throw InvalidCastException.
            /// </summary>
            public void startContact(ref GameObjectVelrinor gameObject)
            {
                counter += 1;
                if (gameObject.m_type == Common.RUNNING_ENEMY)
                {
                    //need to kill them
                    if (((Enemy)gameObject).state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                        && GameController.gameInstance.rampSetNum != 9 
                        && GameController.gameInstance.rampSetNum != 15 
                        && GameController.gameInstance.rampSetNum != 18
                        && GameController.gameInstance.rampSetNum != 19
                        && GameController.gameInstance.rampSetNum != 20
                        && GameController.gameInstance.rampSetNum != 21
                        && GameController.gameInstance.rampSetNum != 23
                        && GameController.gameInstance.rampSetNum < 24))
                    {
                        return;
                    }
                }
                else if (gameObject.m_type == Common.RUNNING_ENEMY_WITH_WEAPON)
                {
                    //need to kill them
                    if (((Enemy)gameObject).state == Common.ENEMY_DEAD_FALLING	|| (Game.tutorialOn 
                        && GameController.gameInstance.rampSetNum != 9 
                        && GameController.gameInstance.rampSetNum != 15 
                        && GameController.gameInstance.rampSetNum != 18
                        && GameController.gameInstance.rampSetNum != 19
                        && GameController.gameInstance.rampSetNum != 20
                        && GameController.gameInstance.rampSetNum != 21
                        && GameController.gameInstance.rampSetNum != 23
                        && GameController.gameInstance.rampSetNum < 24))
                    {
                        return;
                    }
                }
                else if (gameObject.m_type == Common.MOTORBIKE_ENEMY)
                {
                    //need to kill them
                    if (((Enemy)gameObject).state == Common.ENEMY_DEAD_FALLING	|| (Game.tutorialOn 
                        && GameController.gameInstance.rampSetNum != 9 
                        && GameController.gameInstance.rampSetNum != 15 
                        && GameController.gameInstance.rampSetNum != 18
                        && GameController.gameInstance.rampSetNum != 19
                        && GameController.gameInstance.rampSetNum != 20
                        && GameController.gameInstance.rampSetNum != 21
                        && GameController.gameInstance.rampSetNum != 23
                        && GameController.gameInstance.rampSetNum < 24))
                    {
                        return;
                    }
                }
                else if (gameObject.m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                {
                    //need to kill them
                    if (((Enemy)gameObject).state == Common.ENEMY_DEAD_FALLING || (Game.tutorialOn 
                        && GameController.gameInstance.rampSetNum != 9 
                        && GameController.gameInstance.rampSetNum != 15 
                        && GameController.gameInstance.rampSetNum != 18
                        && GameController.gameInstance.rampSetNum != 19
                        && GameController.gameInstance.rampSetNum != 20
                        && GameController.gameInstance.rampSetNum != 21
                        && GameController.gameInstance.rampSetNum != 23
                        && GameController.gameInstance.rampSetNum < 24))
                    {
                        return;
                    }
                }
                else
                {
                    // Every non-enemy type is flagged destroyed here, type 2 included; the type 2
                    // branch below then adds its explosion.
                    gameObject.destroyed = true;
                }

                //only need for enemies and wood wall breakable, ignore for the rest
                if (gameObject.m_type == Common.RUNNING_ENEMY 
                    || gameObject.m_type == Common.RUNNING_ENEMY_WITH_WEAPON 
                    || gameObject.m_type == Common.MOTORBIKE_ENEMY 
                    || gameObject.m_type == Common.MOTORBIKE_SHOOTER_ENEMY)
                {
                    ((Enemy)gameObject).state = Common.ENEMY_DEAD_FALLING;
                    ((Enemy)gameObject).counter = 0;
                    // Same side rule as in AdjustPositions: equal x counts as right of the hero.
                    if (((Enemy)gameObject).m_centre.x >= GameController.gameInstance.hero.m_centre.x)
                    {
                        ((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = true;
                    }
                    else
                    {
                        ((Enemy)gameObject).positionRightOfHeroAtTimeOfDeath = false;
                    }
                    ((Enemy)gameObject).enemyDropBag();

                    // Same score formula, with the small-enemy bonus below.
                    GameController.gameInstance.pointsScored += (int)(200 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                    if (((Enemy)gameObject).bigNotSmall)
                    {
                        GameController.gameInstance.enemiesKilledGunBig += 1;
                    }
                    else
                    {
                        GameController.gameInstance.enemiesKilledGunSmall += 1;
                        GameController.gameInstance.pointsScored += (int)(100 * (GameController.gameInstance.powerNumber % 17 != 0 ? 1 : 2) * GameController.multiplierGame / 10f);
                    }
                }
                else if (gameObject.m_type == 2)
                {
                    // Type 2 gets a (60, 80) explosion at its centre, matching the ramp-set
                    // handling in AdjustPositions.
                    gameObject.destroyed = true;
                    effectB2Vec2.x = 60;
                    effectB2Vec2.y = 80;
                    
                    effectsVelrinor explode = new effectsVelrinor(ref GameController.gameInstance.m_world, gameObject.m_centre, effectB2Vec2, 1, true, 0);
                    GameController.gameInstance.effectsList.Add(explode);
                }

            }

            public override void endContact()
            {
            }

            /// <summary>
            /// Destroys the body through its own world if one exists and nulls the reference, so
            /// calling it again does nothing.
            /// </summary>
            public override void destroyBody()
            {
                if (m_body != null)
                {
                    m_body.World.DestroyBody(m_body);
                }
                m_body = null;
            }

    }

    /// <summary>
    /// Static ground segment: a box of m_dimensions placed at an offset from its parent's start
    /// position, giving the world four Box2D edge fixtures and drawing itself as one rotated
    /// textured quad. It never moves, so AdjustPositions is empty and only Render does per-frame
    /// work.
    /// </summary>
    class Path : GameObjectVelrinor
        {
            /// <summary>
            /// Scratch endpoints reused for each of the four edges built in SetPhysicalBody.
            /// </summary>
            Box2D.Common.b2Vec2 pathB2vec2 = new Box2D.Common.b2Vec2(0, 0);
            Box2D.Common.b2Vec2 pathEndB2vec2 = new Box2D.Common.b2Vec2(0, 0);
            private int texture_type;
            private int texture_num;
            /// <summary>
            /// Set from m_angle in the constructor; Render overwrites them with their absolute
            /// values on first use, so afterwards they hold |cos| and |sin|.
            /// </summary>
            private float c;//cos value
            private float s;//sin value
            /// <summary>
            /// Rotation-only matrix built once; Render writes the translation into its last column
            /// each frame before multiplying it onto the GL matrix.
            /// </summary>
            private Matrix4x4 m;

            /// <summary>
            /// Centre is position plus parent_startPos, so position is relative to the parent.
            /// m_type is fixed at 1, and the body is built before the angle values, which
            /// SetPhysicalBody does not use.
            /// </summary>
            public Path(ref b2World world, b2Vec2 position, b2Vec2 size, float angle, b2Vec2 parent_startPos,int textype, int texturenum)
            {
                texture_type = textype;
                texture_num = texturenum;
                m_body = null;
                m_centre = new b2Vec2(position.x + parent_startPos.x, position.y + parent_startPos.y);
                m_dimensions = size;
                m_angle = angle;
                m_type = 1;
                SetPhysicalBody(ref world);
                destroyed = false;

                // Quaternion.Euler takes degrees while Math.Cos and Math.Sin need radians, hence
                // the DEGTORAD factor; both describe the same rotation about z.
                Quaternion quat = Quaternion.Euler(0, 0, m_angle);
                c = (float)Math.Cos(Common.DEGTORAD * m_angle);
                s = (float)Math.Sin(Common.DEGTORAD * m_angle);
                m = Matrix4x4.TRS(Vector3.zero, quat, Vector3.one);
            }

            /// <summary>
            /// Builds one static body at the world origin and adds four edge fixtures whose
            /// endpoints are the box corners divided by Common.PTM_RATIO; with the body at (0, 0),
            /// body-local and world coordinates coincide. The box is axis-aligned, since m_angle is
            /// applied only in Render. Edges run counterclockwise: bottom left to right, right side
            /// up, top right to left, left side down.
            /// </summary>
            public void SetPhysicalBody(ref b2World world)
            {
                b2BodyDef bodyDef = new b2BodyDef();
                bodyDef.type = b2BodyType.b2_staticBody;
                bodyDef.position.Set(0, 0);
                // userData links the body back to this Path, so the object can be found from the
                // body.
                bodyDef.userData = this;
                bodyDef.allowSleep = true;
                m_body = world.CreateBody(bodyDef);

                // Example: a 256 by 32 path gives halfWidth 128 / PTM_RATIO and halfHeight 16 /
                // PTM_RATIO.
                float centreX = m_centre.x / Common.PTM_RATIO;
                float centreY = m_centre.y / Common.PTM_RATIO;
                float halfWidth = m_dimensions.x / (Common.PTM_RATIO * 2f);
                float halfHeight = m_dimensions.y / (Common.PTM_RATIO * 2f);

                b2EdgeShape edge = new b2EdgeShape();
                b2FixtureDef fixtureDef = new b2FixtureDef();

                //bottom edge
                pathB2vec2.x = centreX - halfWidth;
                pathB2vec2.y = centreY - halfHeight;
                pathEndB2vec2.x = centreX + halfWidth;
                pathEndB2vec2.y = centreY - halfHeight;
                edge.Set(pathB2vec2, pathEndB2vec2);
                fixtureDef.shape = edge;
                fixtureDef.density = 1f;
                fixtureDef.friction = 0f;
                fixtureDef.restitution = 0f;
                // Each edge's userData tags its side: 3 for the bottom, 5 for both vertical sides
                // and Common.GROUNDFIXTURE for the top. Only the top gets friction (0.01), and
                // every edge has zero restitution.
                fixtureDef.userData = 3;
                m_body.CreateFixture(fixtureDef);

                //right edge
                pathB2vec2.x = centreX + halfWidth;
                pathB2vec2.y = centreY - halfHeight;
                pathEndB2vec2.x = centreX + halfWidth;
                pathEndB2vec2.y = centreY + halfHeight;
                edge.Set(pathB2vec2, pathEndB2vec2);
                fixtureDef.shape = edge;
                fixtureDef.density = 1f;
                fixtureDef.friction = 0f;
                fixtureDef.restitution = 0f;
                fixtureDef.userData = 5;
                m_body.CreateFixture(fixtureDef);

                //top edge
                pathB2vec2.x = centreX + halfWidth;
                pathB2vec2.y = centreY + halfHeight;
                pathEndB2vec2.x = centreX - halfWidth;
                pathEndB2vec2.y = centreY + halfHeight;
                edge.Set(pathB2vec2, pathEndB2vec2);
                // Only the top edge has ghost vertices flagged, set to its own two endpoints.
                edge.HasVertex0 = true;
                edge.HasVertex3 = true;
                edge.Vertex0 = pathB2vec2;
                edge.Vertex3 = pathEndB2vec2;
                fixtureDef.shape = edge;
                fixtureDef.density = 1f;
                fixtureDef.friction = 0.01f;
                fixtureDef.restitution = 0f;
                fixtureDef.userData = Common.GROUNDFIXTURE;
                m_body.CreateFixture(fixtureDef);

                //left edge
                pathB2vec2.x = centreX - halfWidth;
                pathB2vec2.y = centreY + halfHeight;
                pathEndB2vec2.x = centreX - halfWidth;
                pathEndB2vec2.y = centreY - halfHeight;
                edge.Set(pathB2vec2, pathEndB2vec2);
                // The same edge object still carries the ghost-vertex flags from the top edge, so
                // they are cleared before the left edge is added.
                edge.HasVertex0 = false;
                edge.HasVertex3 = false;
                fixtureDef.shape = edge;
                fixtureDef.density = 1f;
                fixtureDef.friction = 0f;
                fixtureDef.restitution = 0f;
                fixtureDef.userData = 5;
                m_body.CreateFixture(fixtureDef);
            }

            ~Path()
            {
            }

            /// <summary>
            /// Culls the path when it is off screen, then draws one quad of m_dimensions rotated by
            /// m_angle and shifted by the camera offset and yDisturbance. A path whose centre x
            /// equals the hero's skips both culling tests and is always drawn.
            /// </summary>
            public override void Render()
            {
                float a;
                float b;
                float d;
                // Half the horizontal extent of the rotated box is (w|c| + h|s|) / 2. For a path
                // right of the hero, its left edge minus the camera offset is its screen x, and
                // past 480 it is not drawn. Example: width 200, height 20 and angle 0 give a half
                // extent of 100; centre 1500 with offset 890 puts the left edge at 510, so it is
                // culled.
                if (m_centre.x > GameController.gameInstance.hero.m_centre.x)
                {
                    // Absolute values are written back to the fields, so the change persists
                    // across frames.
                    if (c < 0)
                    {
                        c *= -1;
                    }
                    if (s < 0)
                    {
                        s *= -1;
                    }
                    a = m_centre.x - ((m_dimensions.x * c) + (m_dimensions.y * s)) / 2.0f;
                    b = (GameController.gameInstance.hero.m_centre.x
                    - (GameController.gameInstance.hero.m_dimensions.x / 6)
                    - GameController.gameInstance.hero.initialX);
                    d = a - b;
                    if (d > 480f)
                    {
                        return;
                    }
                }
                else if (m_centre.x < GameController.gameInstance.hero.m_centre.x)
                {
                    if (c < 0)
                    {
                        c *= -1;
                    }
                    if (s < 0)
                    {
                        s *= -1;
                    }
                    // For a path left of the hero, the right edge's screen x is checked instead,
                    // and below 0 the whole quad is off the left side. Example: centre 800, half
                    // extent 100 and offset 890 give 900 - 890 = 10, so it is still drawn.
                    float e = m_centre.x + ((m_dimensions.x * c) + (m_dimensions.y * s)) / 2.0f;
                    float f = (GameController.gameInstance.hero.m_centre.x
                    - (GameController.gameInstance.hero.m_dimensions.x / 6)
                    - GameController.gameInstance.hero.initialX);
                    float g = e - f;
                    if (g < 0)
                    {
                        return;
                    }
                }

                // texture_num picks the material pass, and texture_type picks the pixel rectangle
                // used within it.
                RenderingEngine.rdrEngine.setMaterialPass(texture_num);

                int[] texRect;
                // Types 101, 102 and 103 select their own rectangles; any other value falls back
                // to the 103 rectangle.
                switch (texture_type)
                {
                    case 101:
                        texRect = GameController.layer1Path1Rect;
                        break;
                    case 102:
                        texRect = GameController.layer1Path2Rect;
                        break;
                    case 103:
                        texRect = GameController.layer1Path3Rect;
                        break;
                    default:
                        texRect = GameController.layer1Path3Rect;
                        break;
                }
                // texRect holds x, y, width and height in pixels of a 512 by 512 texture, with y
                // measured from the top; v is flipped, so the top is (512 - y)/512. Example: {0,
                // 0, 512, 64} maps to u 0 to 1 and v 0.875 to 1.
                float textureWidth = (float)512;
                float textureHeight = (float)512;

                GameController.setTexCoords((float)texRect[0] / textureWidth
                    , (textureHeight - (texRect[1] + texRect[3])) / textureHeight
                    , (float)(texRect[0] + texRect[2]) / textureWidth
                    , (textureHeight - (texRect[1]  + texRect[3])) / textureHeight
                    , (float)texRect[0] / textureWidth
                    , (textureHeight - texRect[1]) / textureHeight
                    , (float)(texRect[0] + texRect[2]) / textureWidth
                    , (textureHeight - texRect[1])/ textureHeight);

                // Quad of the path's full width and height centred on the origin, so the rotation
                // in m turns it about the path's centre.
                GameController.setVerticess(-m_dimensions.x / 2
                    , -m_dimensions.y / 2
                    , -(0.5f)
                    , m_dimensions.x / 2
                    , -m_dimensions.y / 2
                    , -(0.5f)
                    , -m_dimensions.x / 2
                    , m_dimensions.y / 2
                    , -(0.5f)
                    , m_dimensions.x / 2
                    , m_dimensions.y / 2
                    , -(0.5f));

                // Translation goes into the last column of the rotation matrix: x uses the same
                // camera offset as LaserLight, and y adds yDisturbance, which the laser does not.
                m[0, 3] = m_centre.x - (GameController.gameInstance.hero.m_centre.x
                    - (GameController.gameInstance.hero.m_dimensions.x / 6)
                    - GameController.gameInstance.hero.initialX);
                m[1, 3] = m_centre.y + GameController.gameInstance.yDisturbance;

                // Multiplied onto the current GL matrix, like the laser's matrices.
                GL.MultMatrix(m);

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

            public override void AdjustPositions()
            {

            }

            public void startContact(int collideWithFeature)
            {
            }

            public override void endContact()
            {
            }

            /// <summary>
            /// Removes the static body from its world and nulls the reference, so repeat calls do
            /// nothing; Render does not use the body and keeps drawing the path.
            /// </summary>
            public override void destroyBody()
            {
                if (m_body != null)
                {
                    m_body.World.DestroyBody(m_body);
                }
                m_body = null;
            }

        }
}
