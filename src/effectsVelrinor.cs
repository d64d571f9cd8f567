/*
 * Draws short-lived screen effects as textured quads with immediate-mode GL, where effectType
 * chooses jump (0), hit (1), strong hit (2), dash (3), save (4) or flash (5). Render both draws
 * the effect and moves it forward. Each call fills GameController's shared vertex, texture, color
 * and rotation state, builds a TRS matrix placed relative to the hero's scroll offset, and draws a
 * triangle strip. It then advances textInd unless the game is paused or over, and sets destroyed
 * when textInd reaches the type's step count. startContact also sets destroyed. When
 * RenderingEngine.frameRate60 is set, step counts double and most per-step rates halve.
 */
using UnityEngine;
using Box2D.Collision.Shapes;
using Box2D.Dynamics;
using Box2D.Common;

namespace NinjaMission
{
    /// <summary>
    /// Class responsible for visual effects in the game, such as the jump,
    /// hit, dash and save effects shown on the screen.
    /// </summary>
    public class effectsVelrinor : GameObjectVelrinor
    {
        // Velocity x and y
        private b2Vec2 speed;

        // Texture index number
        private int textInd;

        // Animation framerate for the effect
        private int frameSpeed;

        // Type of effect
        private int effectType;

        private bool directionRight;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="world">Physical world instance</param>
        /// <param name="position">Effect's position</param>
        /// <param name="size_t">Effect's dimensions</param>
        /// <param name="type">Effect's type</param>
        public effectsVelrinor(ref b2World world, b2Vec2 position, b2Vec2 size_t, int type, bool directionRght, float angle)
        {
            this.directionRight = directionRght;
            // The effect has no physics body and exists only as a drawn quad.
            this.m_body = null;
            m_centre.x = position.x;
            m_centre.y = position.y;

            m_dimensions.x = size_t.x;
            m_dimensions.y = size_t.y;

            // effectType picks the case in Render. Values outside 0 to 5 match no case, so such an
            // effect draws nothing, its textInd never advances, and only startContact can end it.
            this.effectType = type;
            this.m_angle = angle;
            this.destroyed = false;
            // textInd is the step counter every case reads for frame, fade, drift and growth, and
            // compares with its lifetime.
            this.textInd = 0;
            this.frameSpeed = 3;
        }

        public void SetPhysicalBody(ref b2World world)
        {
         
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~effectsVelrinor()
        {

        }

        /// <summary>
        /// The end check runs after drawing, so the step that reaches the limit is still drawn, and
        /// destroyed becomes true inside this call.
        /// </summary>
        public override void Render()
        {
            switch (effectType)
            {
                // Jump: a quad of m_dimensions showing the whole texture, fading, rising and
                // growing for 9 steps at 30 fps or 18 at 60 fps.
                case 0: //Jump
                    {
                        RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_GENERIC);

                        // The quad is centred on the origin at z -0.5, so the TRS matrix below
                        // moves, turns and scales it about its centre.
                        GameController.setVerticess(-m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, -m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f);

                        //texture coordinates
                        GameController.setTexCoords(
                        0.0f,
                        0.0f,
                        1.0f,
                        0.0f,
                        0.0f,
                        1.0f,
                        1.0f,
                        1.0f
                        );

                        // Alpha fades linearly from 0.5 at textInd 0 to about 0.28 at textInd 8 at
                        // 30 fps. At 60 fps it fades half as much a step over twice the steps.
                        GameController.setColor(1, 1, 1, (54 - (textInd * 3.0f / (!RenderingEngine.frameRate60 ? 1 : 2))) / 108.0f);
                        // m_angle is read as degrees here, since it feeds Unity's eulerAngles;
                        // rotation is shared GameController state and is reset in each case before
                        // the matrix is built.
                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        // Subtracting the hero's travel from initialX places the effect relative
                        // to that scroll offset. The quad also drifts by currentSpeed/2 and rises
                        // 3 units per step at 30 fps, each halved at 60 fps. Its scale grows from
                        // 0.2 x 0.5 by textInd/9 per axis, for example 1.09 x 1.39 at textInd 8 at
                        // 30 fps.
                        Matrix4x4 m = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + GameController.gameInstance.hero.currentSpeed * textInd / (2.0f*(!RenderingEngine.frameRate60 ? 1 : 2)), m_centre.y + textInd * 3.0f / (!RenderingEngine.frameRate60 ? 1 : 2), 0), GameController.rotation, new Vector3(0.2f + (textInd / (9.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 0.5f + (textInd / (9.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1));

                        GL.MultMatrix(m);
                        // The four vertices, given as bottom-left, bottom-right, top-left and
                        // top-right, form two strip triangles covering the quad, and the texture
                        // coordinates follow the same order.
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();

                        // Steps advance only while the game is running, so a paused or finished
                        // game freezes the effect on its current frame and keeps it alive.
                        if (!GameController.gamePaused && !GameController.gameOver)
                        {
                            textInd++;
                        }

                        // Because the step is counted after drawing, the last drawn textInd is 8
                        // at 30 fps (17 at 60 fps).
                        if (textInd >= 9*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            destroyed = true;
                        }
                    }
                    break;
                // Hit: 113-pixel frames, four per row, in a 512 by 256 sheet, rising and growing
                // for 10 steps at 30 fps or 20 at 60 fps.
                case 1:  //Hit
                    {
                        RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_LAGGING);

                        GameController.setVerticess(-m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, -m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f);

                        //texture coordinates
                        int textind = textInd / (2*(!RenderingEngine.frameRate60 ? 1 : 2)) + 1;
                        // textind is 1-based and, by integer division, changes every 2 steps at 30
                        // fps (4 at 60 fps), so the lifetime shows frames 1 to 5; i is the column
                        // and j the row of that frame.
                        int i = (textind - 1) % 4;
                        int j = (textind - 1) / 4;

                        float x = 113; //frames pixel width
                        float y = 113; //frames pixel height
                        float imageWidthInPixels = 512;
                        float imageHeightInPixels = 256;
                        // V is measured from the bottom, so row j spans imageHeight - (j+1)*113 to
                        // imageHeight - j*113. At textInd 5 (30 fps) textind is 3, i 2, j 0,
                        // giving U 226/512 to 339/512 and V 143/256 to 1; textInd 8 gives i 0, j 1
                        // and V 30/256 to 143/256.
                        GameController.setTexCoords(
                        (i * x) / imageWidthInPixels,
                        ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                        ((i + 1) * x) / imageWidthInPixels,
                        ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                        (i * x) / imageWidthInPixels,
                        ((imageHeightInPixels - j * y) / imageHeightInPixels),
                        ((i + 1) * x) / imageWidthInPixels,
                        ((imageHeightInPixels - j * y) / imageHeightInPixels)
                        );

                        // Full opacity with no fade; this effect ends by growing instead.
                        GameController.setColor(1, 1, 1, 1);
                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        // Unlike the jump, the horizontal lead of currentSpeed * 3 is fixed and
                        // does not grow with textInd. The quad still rises 3 units a step (1.5 at
                        // 60 fps) and scales from 1 by textInd/6, reaching 2.5 at textInd 9 at 30
                        // fps.
                        Matrix4x4 m = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + GameController.gameInstance.hero.currentSpeed * 3.0f, m_centre.y + textInd * 3.0f / (!RenderingEngine.frameRate60 ? 1 : 2), 0), GameController.rotation, new Vector3(1.0f + (textInd / (6.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1.0f + (textInd / (6.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1));

                        GL.MultMatrix(m);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();

                        if (!GameController.gamePaused && !GameController.gameOver)
                        {
                            textInd++;
                        }

                        // Ends after 10 steps at 30 fps or 20 at 60 fps, with the last drawn step
                        // showing frame 5.
                        if (textInd >= 10*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            destroyed = true;
                        }
                    }
                    break;
                // Strong hit: three 30 by 30 quads at one point, each taking a quarter-width
                // column of the texture, drawn as an opaque layer followed by two fading ones. It
                // lasts 5 steps at 30 fps or 10 at 60 fps.
                case 2: //Hit at higher velocities
                    {
                        RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_HIT_EFFECT);

                        // The quad size is fixed here; m_dimensions only shifts the shared centre,
                        // by a sixteenth of its width plus 20 and a sixty-fourth of its height
                        // plus 10.
                        GameController.setVerticess(-15, -15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);

                        //texture coordinates
                        GameController.setTexCoords(
                        (0.5f),
                        0.0f,
                        (0.75f),
                        0.0f,
                        (0.5f),
                        1.0f,
                        (0.75f),
                        1.0f
                        );

                        float scale1 = 1.0f;
                        // The first two steps grow in from a third of full size: 0.33, then 0.66,
                        // then 1.0 from textInd 2 at 30 fps. At 60 fps the first five steps grow by
                        // half as much (0.165 to 0.825).
                        if (textInd + 1 < 3*(!RenderingEngine.frameRate60 ? 1 : 2)) scale1 *= 0.33f * (textInd + 1) / (!RenderingEngine.frameRate60 ? 1 : 2);

                        // After the grow-in this layer swells from 2.5 by a quarter per step: at
                        // textInd 0 and 30 fps scale1 is 0.33 * 2.75 = 0.9075, and at textInd 4 it
                        // is 2.5 + 1.25 = 3.75.
                        scale1 *= 2.5f + ((textInd + 1) / (4.0f*(!RenderingEngine.frameRate60 ? 1 : 2)));

                        // The first layer stays opaque while the other two fade.
                        GameController.setColor(1, 1, 1, 1);
                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        Matrix4x4 m = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + 0.0625f * m_dimensions.x + 20, m_centre.y + 0.015625f * m_dimensions.y  + 10, 0), GameController.rotation, new Vector3(scale1, scale1, 1));

                        GL.MultMatrix(m);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();

                        // Second layer: the texture column from 0.25 to 0.5 at the same centre,
                        // growing from 1 by a quarter per step.
                        GameController.setVerticess(-15, -15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);

                        //texture coordinates
                        GameController.setTexCoords(
                        (0.25f),
                        0.0f,
                        (0.5f),
                        0.0f,
                        (0.25f),
                        1.0f,
                        (0.5f),
                        1.0f
                        );

                        float scale2 = 1.0f;
                        if (textInd + 1 < 3*(!RenderingEngine.frameRate60 ? 1 : 2)) scale2 *= 0.33f * (textInd + 1) / (!RenderingEngine.frameRate60 ? 1 : 2);

                        // Alpha drops slowly over the first three steps (1.0, 0.9, 0.8 at 30 fps)
                        // and then fast. It is 0.6 at textInd 3 and 0.2 at textInd 4, the last
                        // step before the effect ends; at 60 fps each stage takes twice the steps.
                        if (textInd + 1 <= 3*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            GameController.setColor(1, 1, 1, 1 - (((textInd + 1) - 1) / (10.0f*(!RenderingEngine.frameRate60 ? 1 : 2))));
                        }
                        else
                        {
                            GameController.setColor(1, 1, 1, 1 - ((textInd + 1 - 3*(!RenderingEngine.frameRate60 ? 1 : 2)) / (2.5f*(!RenderingEngine.frameRate60 ? 1 : 2))));
                        }

                        // At textInd 4 and 30 fps scale2 is 1 + 5/4 = 2.25.
                        scale2 *= 1.0f + ((textInd + 1) / (4.0f*(!RenderingEngine.frameRate60 ? 1 : 2)));

                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + 0.0625f * m_dimensions.x + 20, m_centre.y + 0.015625f * m_dimensions.y + 10, 0), GameController.rotation, new Vector3(scale2, scale2, 1));

                        GL.MultMatrix(m2);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();

                        // Third layer: the texture column from 0 to 0.25, which grows in and then
                        // shrinks.
                        GameController.setVerticess(-15, -15, -0.5f, 15, -15, -0.5f, -15, 15, -0.5f, 15, 15, -0.5f);

                        //texture coordinates
                        GameController.setTexCoords(
                        (0.0f),
                        0.0f,
                        (0.25f),
                        0.0f,
                        (0.0f),
                        1.0f,
                        (0.25f),
                        1.0f
                        );

                        float scale3 = 1.0f;
                        if (textInd + 1 < 3*(!RenderingEngine.frameRate60 ? 1 : 2)) scale3 *= 0.33f * (textInd + 1) / (!RenderingEngine.frameRate60 ? 1 : 2);

                        // Same fade as the second layer, so both reach 0.2 alpha on the last step.
                        if (textInd + 1 <= 3*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            GameController.setColor(1, 1, 1, 1 - (((textInd + 1) - 1) / (10.0f*(!RenderingEngine.frameRate60 ? 1 : 2))));
                        }
                        else
                        {
                            GameController.setColor(1, 1, 1, 1 - ((textInd + 1 - 3*(!RenderingEngine.frameRate60 ? 1 : 2)) / (2.5f*(!RenderingEngine.frameRate60 ? 1 : 2))));
                        }
                        // Shrinks from 2 by a quarter per step: at 30 fps scale3 is 0.33 * 1.75 =
                        // 0.5775 at textInd 0, 2 - 0.75 = 1.25 at textInd 2, and 0.75 at textInd
                        // 4.
                        scale3 *= 2.0f - ((textInd + 1) / (4.0f*(!RenderingEngine.frameRate60 ? 1 : 2)));

                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        Matrix4x4 m3 = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + 0.0625f * m_dimensions.x + 20, m_centre.y + 0.015625f * m_dimensions.y + 10, 0), GameController.rotation, new Vector3(scale3, scale3, 1));

                        GL.MultMatrix(m3);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(GameController.renderColorObject);
                        GameController.globalGLDraw();
                        GL.End();

                        if (!GameController.gamePaused && !GameController.gameOver)
                        {
                            textInd++;
                        }

                        // Ends after 5 steps at 30 fps or 10 at 60 fps, so the fast fade gets two
                        // steps at 30 fps and four at 60 fps.
                        if (textInd >= 5*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            destroyed = true;
                        }
                    }
                    break;
                // Dash: five 64-pixel frames in a 256 by 128 sheet, four on the top row and one
                // below, each held for 4 steps at 30 fps or 8 at 60 fps.
                case 3: //Hero dash
                    {
                        RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_TAKE_EM);

                        GameController.setVerticess(-m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, -m_dimensions.y / 2.0f, -0.5f, -m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f, m_dimensions.x / 2.0f, m_dimensions.y / 2.0f, -0.5f);

                        //texture coordinates
                        int textind = (int)(textInd / (4.0f*(!RenderingEngine.frameRate60 ? 1 : 2))) % 5;
                        // Over the 20-step lifetime (40 at 60 fps) textind runs 0 to 4 once, so
                        // the modulo by 5 never wraps while the effect lives; frame 4 falls at
                        // column 0 of the second row.
                        int i = (textind) % 4;
                        int j = (textind) / 4;

                        float x = 64; //frames pixel width
                        float y = 64; //frames pixel height
                        float imageWidthInPixels = 256;
                        float imageHeightInPixels = 128;
                        // Rows count from the top of the image while V runs from the bottom, so
                        // row 0 maps to V 0.5 to 1 and row 1 to V 0 to 0.5.
                        GameController.setTexCoords(
                        (i * x) / imageWidthInPixels,
                        ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                        ((i + 1) * x) / imageWidthInPixels,
                        ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                        (i * x) / imageWidthInPixels,
                        ((imageHeightInPixels - j * y) / imageHeightInPixels),
                        ((i + 1) * x) / imageWidthInPixels,
                        ((imageHeightInPixels - j * y) / imageHeightInPixels)
                        );

                        GameController.rotation.eulerAngles = new Vector3(0, 0, m_angle);
                        // A fixed 15-unit lead ahead of the scroll offset and no vertical drift;
                        // the scale grows from 1 by textInd/8, to 3.375 on the last drawn step
                        // (textInd 19) at 30 fps.
                        Matrix4x4 m = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.initialX) + 15, m_centre.y, 0), GameController.rotation, new Vector3(1.0f + (textInd / (8.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1 + (textInd / (8.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1));

                        GL.MultMatrix(m);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        // This case does not call setColor and draws with Color.white rather than
                        // GameController.renderColorObject.
                        GL.Color(Color.white);
                        GameController.globalGLDraw();
                        GL.End();

                        if (!GameController.gamePaused && !GameController.gameOver)
                        {
                            textInd++;
                        }

                        if (textInd >= 20 * (!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            destroyed = true;
                        }
                    }
                    break;
                // Save (4) and flash (5) share one block: both draw the flash quad, and type 4
                // first draws a dash-style sprite.
                case 4: //Save
                case 5:
                    {
                        // Type 4 runs this block and then the flash below. Its textInd advances
                        // and ends here, after 20 renders at 30 fps; the flash's own step and end
                        // check are type 5's.
                        if (effectType == 4)
                        {
                            RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_TAKE_EM);

                            // A 20 by 20 quad using the same five-frame sheet layout as the dash,
                            // drawn with zero rotation whatever m_angle holds.
                            GameController.setVerticess(-10, -10, -0.5f, 10, -10, -0.5f, -10, 10, -0.5f, 10, 10, -0.5f);

                            //texture coordinates
                            int textind = (int)(textInd / (4.0f*(!RenderingEngine.frameRate60 ? 1 : 2))) % 5;
                            int i = (textind) % 4;
                            int j = (textind) / 4;

                            float x = 64; //frames pixel width
                            float y = 64; //frames pixel height
                            float imageWidthInPixels = 256;
                            float imageHeightInPixels = 128;
                            GameController.setTexCoords(
                            (i * x) / imageWidthInPixels,
                            ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                            ((i + 1) * x) / imageWidthInPixels,
                            ((imageHeightInPixels - (j + 1) * y) / imageHeightInPixels),
                            (i * x) / imageWidthInPixels,
                            ((imageHeightInPixels - j * y) / imageHeightInPixels),
                            ((i + 1) * x) / imageWidthInPixels,
                            ((imageHeightInPixels - j * y) / imageHeightInPixels)
                            );

                            GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
                            // The position follows the hero's scroll offset shifted by a sixth of
                            // the hero's width, with the game instance's yDisturbance added to y;
                            // the scale grows as in the dash.
                            Matrix4x4 m = Matrix4x4.TRS(new Vector3(m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6.0f - GameController.gameInstance.hero.initialX), m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(1.0f + (textInd / (8.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1 + (textInd / (8.0f*(!RenderingEngine.frameRate60 ? 1 : 2))), 1));

                            GL.MultMatrix(m);
                            GL.Begin(GL.TRIANGLE_STRIP);
                            GL.Color(Color.white);
                            GameController.globalGLDraw();
                            GL.End();

                            if (!GameController.gamePaused && !GameController.gameOver)
                            {
                                textInd++;
                            }

                            if (textInd >= 20 * (!RenderingEngine.frameRate60 ? 1 : 2))
                            {
                                destroyed = true;
                            }
                        }

                        // The flash quad is 40 by 40 and, at scale 3, covers 120 by 120 units. For
                        // type 4 it reads textInd after the step above, one ahead of the sprite,
                        // and is drawn even on the call that set destroyed.
                        RenderingEngine.rdrEngine.setMaterialPass((int)EPass.EP_FLASH_EFFECT);

                        GameController.setVerticess(-20, -20, -0.5f, 20, -20, -0.5f, -20, 20, -0.5f, 20, 20, -0.5f);

                        //texture coordinates
                        int textind2 = (int)(textInd / (2.0f*(!RenderingEngine.frameRate60 ? 1 : 2))) % 4;
                        // textind2 changes every 2 steps (4 at 60 fps) and wraps through four
                        // 64-pixel columns of a 256-wide strip. Type 5 lives 8 steps and shows
                        // columns 0 to 3 once. Type 4 lives 20 steps at 30 fps, so textInd 8 is
                        // back on column 0 and the cycle plays two and a half times.
                        int i2 = (textind2) % 4;

                        float x2 = 64; //frames pixel width
                        float imageWidthInPixels2 = 256;
                        // V 0.5 to 1 selects the top half of the image.
                        GameController.setTexCoords(
                        (i2 * x2) / imageWidthInPixels2,
                        0.5f,
                        ((i2 + 1) * x2) / imageWidthInPixels2,
                        0.5f,
                        (i2 * x2) / imageWidthInPixels2,
                        1.0f,
                        ((i2 + 1) * x2) / imageWidthInPixels2,
                        1.0f
                        );

                        GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
                        // Type 5 is shifted 50 units right. The scale is 3 at either frame rate.
                        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3((effectType==5?50:0) + (m_centre.x - (GameController.gameInstance.hero.m_centre.x - GameController.gameInstance.hero.m_dimensions.x / 6.0f - GameController.gameInstance.hero.initialX)), m_centre.y + GameController.gameInstance.yDisturbance, 0), GameController.rotation, new Vector3(3.0f, 3.0f, 1));

                        GL.MultMatrix(m2);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(Color.white);
                        GameController.globalGLDraw();
                        GL.End();

                        // Only type 5 steps here, so a type 4 effect is never advanced twice in
                        // one call.
                        if (effectType == 5 && !GameController.gamePaused && !GameController.gameOver)
                        {
                            textInd++;
                        }

                        if (effectType == 5 && textInd >= 8*(!RenderingEngine.frameRate60 ? 1 : 2))
                        {
                            destroyed = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Method that runs concurrently with the physic's engine step method. It adjusts any 
        /// changes if necessary
        /// </summary>
        public override void AdjustPositions()
        {
        }

        /// <summary>
        /// Method that runs once when the Box2D engine detects a contact with this
        /// GameObjectVelrinor instance
        /// </summary>
        /// <param name="featureToCollideWith">Hash number to identify
        /// the GameObjectVelrinor that collided with this one</param>
        /// <see cref="EHash"/>
        public override void startContact(int featureToCollideWith)
        {
            // Any contact ends the effect, whatever feature it touched.
            destroyed = true;
        }

        /// <summary>
        /// Method that runs once when the Box2D engine detects no more
        /// contact with this GameObjectVelrinor instance
        /// </summary>
        public override void endContact()
        {

        }

        /// <summary>
        /// Method that runs once when the Box2D engine detects that this
        /// GameObjectVelrinor instance needs to be destroyed
        /// </summary>
        public override void destroyBody()
        {
        }
    }
}
