/*
 * Runs one play session of a Box2D side-scroller: it builds the world, hero, object pools and
 * opening scenery, then advances, spawns, scores and draws everything each frame. Step advances
 * physics, then AdjustPositions. That method updates or retires every object list, adds
 * replacement ramps and background sets, and then runs enemyCreate, createCoinShapes, createPower
 * and checkObjective in that order. Render draws back to front with immediate-mode GL, using the
 * shared static buffers vertices, texCoords and renderColorObject that setVerticess, setTexCoords
 * and setColor fill before each quad. Touch handlers set swipe flags and queue a shot that Render
 * builds on the next frame. State shared across the program lives in statics: gameInstance,
 * gamePaused, gameOver, timestep and the objective arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Box2D.Common;
using Box2D.Dynamics;
using Box2D.Collision.Shapes;
using Box2D.Collision;
using Box2D.Dynamics.Contacts;
using UnityEngine;
 
namespace NinjaMission
{
    /// <summary>
    /// One instance exists per run. createWorld stores it in the static gameInstance during
    /// construction, and other code here reads the live game through that static as well as through
    /// this.
    /// </summary>
    public class GameController  {
        /// <summary>
        /// Set by saveMeFn and cleared by initializeGame. Objective 9 in checkObjective completes
        /// as soon as this is true.
        /// </summary>
        public bool usedSaveMe = false;
        /// <summary>
        /// The Box2D world that every game object is built into; constructors receive it by ref.
        /// createWorld creates it and destroy drops the reference.
        /// </summary>
        public b2World m_world;
        private b2Vec2 m_gravity;
        /// <summary>
        /// Seconds per physics step. pause sets it to 0 and sets it back to 1/30 on resume. Step
        /// passes half of it when the 60 fps mode is on.
        /// </summary>
        public static float timestep = 1.0f / 30.0f;
        /// <summary>
        /// Static, so it outlives a controller. The constructor clears it again for each new game.
        /// </summary>
        public static bool gamePaused = false;
        
        /// <summary>
        /// Read only in the home-screen branch of Render. While it is true the top objective banner
        /// is not drawn, and a banner still in progress is pushed straight into its cooldown.
        /// </summary>
        public static bool showPopUpBackground = false;
        
        /// <summary>
        /// Starts true and stays true until initInitialVariables clears it in the constructor, so
        /// the static reads as game over whenever no run is active.
        /// </summary>
        public static bool gameOver=true;
        /// <summary>
        /// Sequence number of the newest RampSet. The tutorial script, getRampNo's parity tests and
        /// the every-fourth-ramp refresh of enemy parameters all key on it.
        /// </summary>
        public int rampSetNum=0;
        public int backgroundObjectSetLayer3Num=0;
        public int backgroundObjectSetLayer2Num=0;
        /// <summary>
        /// Countdown of ramps left in the current ramp group. At 3 AdjustPositions picks the next
        /// group's type; at 1 getRampNo returns ramp 19; at 0 a new group begins. The tutorial
        /// starts it at 4 and does not decrement it during the scripted ramps.
        /// </summary>
        public int numSameTypeRamps;
        /// <summary>
        /// Ramp type base: every new ramp is currentTypeLayer1 * 20 + a ramp number from getRampNo,
        /// so type 1 with ramp 3 gives 23.
        /// </summary>
        public int currentTypeLayer1=0;
        /// <summary>
        /// Background layer-2 type base: getBackgroundObjectSet2Num adds currentTypeLayer2 * 10 to
        /// its result.
        /// </summary>
        public int currentTypeLayer2=0;
        /// <summary>
        /// Type chosen three ramps before a group ends; AdjustPositions copies it into
        /// currentTypeLayer1 when the countdown reaches 0.
        /// </summary>
        public int newTypeLayer;
        /// <summary>
        /// A ramp number above 14 that getRampNo held back; it is returned on the next call and
        /// then cleared.
        /// </summary>
        public int prevSelectedRampNo = 0;
        /// <summary>
        /// Ramp number (1 to 4) queued after the group-closing ramp 19; getRampNo returns it first
        /// on the following call.
        /// </summary>
        public int postSelectedRampNo = 0;
        /// <summary>
        /// Last background layer-2 pick (0 to 9), kept so that getBackgroundObjectSet2Num does not
        /// repeat it.
        /// </summary>
        public int prevBackgroundObjectSet2Type;
        /// <summary>
        /// Count of completed ramp groups. It selects which ramp numbers getRampNo draws from and
        /// which types the next group may take.
        /// </summary>
        public int rampGroupSetCount = 0;
        public bool showHelpPage;
        /// <summary>
        /// Each list below holds live objects. AdjustPositions calls destroyBody on entries flagged
        /// destroyed and removes them; the rest get AdjustPositions. Render draws the lists in a
        /// fixed order.
        /// </summary>
        public List<BackgroundObjectSet> backgroundObjectSetLayer3List=new List<BackgroundObjectSet>();
        public List<BackgroundObjectSet> backgroundObjectSetLayer2List = new List<BackgroundObjectSet>();
        public List<RampSet> rampSetList = new List<RampSet>();
        public List<bullet> bulletList = new List<bullet>();
        public List<Knife> knifeList = new List<Knife>();
        public List<gameRope> ropeList = new List<gameRope>();
        
        /// <summary>
        /// Enemies created ahead of the hero by enemyCreate and by the tutorial script. Render
        /// draws enemyListBack first and this list second.
        /// </summary>
        public List<Enemy> enemyListFront = new List<Enemy>();
        /// <summary>
        /// Enemies created behind the hero: the pursuer from enemyCreate and one scripted tutorial
        /// enemy.
        /// </summary>
        public List<Enemy> enemyListBack = new List<Enemy>();
        public List<Jewel> jewelList = new List<Jewel>();
        public List<LaserLight> laserLightList = new List<LaserLight>();
        public List<Power> powerList = new List<Power>();
        public List<effectsVelrinor> effectsList = new List<effectsVelrinor>();

        /// <summary>
        /// Active birds. Destroyed birds move to birdListPool and are re-initialised from there
        /// later; they are not destroyed.
        /// </summary>
        public List<Bird> birdList = new List<Bird>();
        /// <summary>
        /// Spare birds built once by InitializePools; entries are taken from the front with init
        /// and returned when flagged destroyed.
        /// </summary>
        public List<Bird> birdListPool = new List<Bird>();
        /// <summary>
        /// Sky stars built in initializeGame. They are drawn only on non-mobile builds, inside
        /// RenderBackground.
        /// </summary>
        public List<Star> starList = new List<Star>();
        public List<Cracker> crackerList = new List<Cracker>();
        /// <summary>
        /// Spare crackers, pooled like birds: five are built up front and moved back and forth
        /// between this list and crackerList.
        /// </summary>
        public List<Cracker> crackerListPool = new List<Cracker>();
        



        /// <summary>
        /// Frame countdown to the next front enemy. enemyCreate subtracts 3 per step; 100 at game
        /// start means the first one appears on step 34 (100 - 3*34 = -2).
        /// </summary>
        public int startingEnemyCreated;
        /// <summary>
        /// Frame countdown to the next pursuing enemy. It starts at 0, so with kids mode off the
        /// first one is created on the first step.
        /// </summary>
        public int endingEnemyCreated=0;
        /// <summary>
        /// initInitialVariables sets it to 1. The code tests it modulo 11 (a laser instead of a
        /// bullet) and modulo 5 (screen shake).
        /// </summary>
        public int powerNumber;

        /// <summary>
        /// Vertical jitter recomputed by Render on each running frame from the shake counters
        /// below; it is 0 when none is active.
        /// </summary>
        public int yDisturbance = 0;
        /// <summary>
        /// Frame countdowns for the light and heavy shake. Render lowers each by one per running
        /// frame and holds it at 0.
        /// </summary>
        public int shakeItShakeIt = 0;
        public int blastShakeIt = 0;
        /// <summary>
        /// Shown on the score panel. The constructor seeds it from Game.kidsModeEnabled, the same
        /// value enemyCreate tests.
        /// </summary>
        public int livesLeft;
        DateTime GameStartTime = DateTime.Now;
        public static DateTime counterLastCoin = DateTime.Now;
        /// <summary>
        /// Set to 250 when the head start is tapped in OnFingerUp.
        /// </summary>
        public int powerRunFastCounter = 0;
        /// <summary>
        /// Index into objectiveTextPast for the bottom completion banner; -1 until checkObjective
        /// completes an objective.
        /// </summary>
        public int objectiveNumberComplete;
        /// <summary>
        /// Frames left on the bottom completion banner: checkObjective sets 130 (260 at 60 fps) and
        /// RenderObjective counts down.
        /// </summary>
        public int objectiveShowCounter = 0;
        /// <summary>
        /// Pulse counter for the score panel. It scales the panel (0 gives 1, 2 gives 1.3, any
        /// other value 1.15) and drops by one per running frame.
        /// </summary>
        public int coinCounter = 0;
        public int endDistance = 0;
        /// <summary>
        /// Shot request from OnFingerMove: position and direction (true fires right). Render builds
        /// the bullet or laser on its next running frame and clears the flag.
        /// </summary>
        public bool bulletConstruct = false;
        public b2Vec2 bulletPosition;
        public bool bulletdirection = false;
        /// <summary>
        /// Sky gradient material, created on first use in RenderBackground and kept for the rest of
        /// the process.
        /// </summary>
        public static Mesh skyMesh;
        public static Material matsky;
        public static Matrix4x4 matrixStatic = Matrix4x4.identity;
        /// <summary>
        /// Identity transform loaded before the sky gradient so that it is drawn in raw 480x320
        /// coordinates.
        /// </summary>
        UnityEngine.Matrix4x4 matidt = UnityEngine.Matrix4x4.identity;

        public float layer3TextureBeginIndex = 0;
        public float layer2TextureBeginIndex = 0;
        public float layer1TextureBeginIndex = 0;
        /// <summary>
        /// Eight floats per sprite slot, filled by setLayer3TextureIndices from the pixel
        /// rectangles below.
        /// </summary>
        public float[] layer3TextureIndices;
        /// <summary>
        /// Maps a sprite id (1xx, 2xx, 3xx) to its slot in layer3TextureIndices.
        /// </summary>
        public Dictionary<int, int> layer3TexCoords = new Dictionary<int, int>();
        public float renderCount = 0;
        /// <summary>
        /// Frames since the current tutorial ramp was generated; getRampNo resets it and
        /// RenderTutorial times its steps by it.
        /// </summary>
        public int tutorialRenderCount = 0;
        /// <summary>
        /// Animation counter for the tutorial arrows; it is set to 30 (60 at 60 fps) and drops 2
        /// per running frame.
        /// </summary>
        public int tutItemCounter = 0;

        /// <summary>
        /// This game's kills, split by method (sliding, jumping, gun, other) and by enemy size.
        /// KilledBigEnemies and KilledSmallEnemies add up each group.
        /// </summary>
        public int jewelsTaken;
        public int enemiesKilledSlidingBig;
        public int enemiesKilledJumpingBig;
        public int enemiesKilledGunBig;
        public int restOfEnemiesBig;
        public int enemiesKilledSlidingSmall;
        public int enemiesKilledJumpingSmall;
        public int enemiesKilledGunSmall;
        public int restOfEnemiesSmall;

        /// <summary>
        /// Copies of the counters above taken by saveMeFn at the moment of revival. They are
        /// reported at game over alongside the totals.
        /// </summary>
        public int jewelsTakenSaveMe;
        public int enemiesKilledSlidingBigSaveMe;
        public int enemiesKilledJumpingBigSaveMe;
        public int enemiesKilledGunBigSaveMe;
        public int restOfEnemiesBigSaveMe;
        public int enemiesKilledSlidingSmallSaveMe;
        public int enemiesKilledJumpingSmallSaveMe;
        public int enemiesKilledGunSmallSaveMe;
        public int restOfEnemiesSmallSaveMe;
        public int ropesTouchedSaveMe;
        public int distanceCoveredSaveMe;
        /// <summary>
        /// Distance of the last power spawn. -4000 at start means createPower needs the hero at x
        /// 1000 or more before it can spawn the first one.
        /// </summary>
        public float lastPowerDistance;

        /// <summary>
        /// Per-frame tallies reset in RenderBackground on non-mobile builds.
        /// </summary>
        public static int totalObjsRendered = 0;
        public static int totalObjsCount = 0;
        /// <summary>
        /// Sprite rectangles as {x, y, width, height} in pixels on a 512x512 sheet, with y measured
        /// from the top; setupLayer3TexCoords turns them into UVs.
        /// </summary>
        public static int[] layer3Obj1Rect = new int[] { 1, 1, 218, 252 };
        public static int[] layer3Obj2Rect = new int[] { 222, 1, 132, 251 };
        public static int[] layer3Obj3Rect = new int[] { 358, 1, 154, 251 };
        public static int[] layer3Obj4Rect = new int[] { 1, 257, 131, 254 };
        public static int[] layer3Obj5Rect = new int[] { 176, 257, 131, 254 };
        public static int[] layer3Obj6Rect = new int[] { 312, 255, 197, 254 };

        /// <summary>
        /// Layer-2 rectangles, registered under ids 201 to 221.
        /// </summary>
        public static int[] layer2Obj1Rect = new int[] { 3, 4, 163, 58 };
        public static int[] layer2Obj2Rect = new int[] { 3, 68, 163, 88 };
        public static int[] layer2Obj3Rect = new int[] { 171, 4, 76, 49 };
        public static int[] layer2Obj4Rect = new int[] { 171, 56, 76, 49 };
        public static int[] layer2Obj5Rect = new int[] { 171, 109, 76, 49 };
        public static int[] layer2Obj6Rect = new int[] { 2, 161, 246, 80 };

        public static int[] layer2Obj7Rect = new int[] { 2, 246, 246, 67 };
        public static int[] layer2Obj8Rect = new int[] { 2, 317, 36, 184 };
        public static int[] layer2Obj9Rect = new int[] { 46, 317, 31, 184 };
        public static int[] layer2Obj10Rect = new int[] { 83, 317, 66, 184 };
        public static int[] layer2Obj11Rect = new int[] { 155, 317, 66, 184 };
        public static int[] layer2Obj12Rect = new int[] { 228, 317, 20, 183 };

        public static int[] layer2Obj13Rect = new int[] { 251, 2, 147, 153 };
        public static int[] layer2Obj14Rect = new int[] { 402, 4, 106, 152 };
        public static int[] layer2Obj15Rect = new int[] { 252, 160, 255, 82 };
        public static int[] layer2Obj16Rect = new int[] { 252, 246, 256, 38 };
        public static int[] layer2Obj17Rect = new int[] { 252, 287, 256, 35 };
        public static int[] layer2Obj18Rect = new int[] { 252, 326, 80, 79 };
        public static int[] layer2Obj19Rect = new int[] { 252, 415, 80, 82 };
        public static int[] layer2Obj20Rect = new int[] { 340, 415, 80, 82 };
        public static int[] layer2Obj21Rect = new int[] { 426, 415, 80, 82 };

        /// <summary>
        /// Layer-1 rectangles; only some are registered (ids 103, 119 and 121 to 139).
        /// </summary>
        public static int[] layer1Path1Rect = new int[] { 1, 1, 419, 47 };
        public static int[] layer1Path2Rect = new int[] { 1, 51, 418, 28 };
        public static int[] layer1Path3Rect = new int[] { 1, 85, 417, 25 };

        public static int[] layer1BarrierDown1Rect = new int[] { 222, 390, 100, 42 };
        public static int[] layer1BarrierDown2Rect = new int[] { 223, 455, 53, 51 };
        public static int[] layer1BarrierDown3Rect = new int[] { 280, 444, 77, 60 };
        public static int[] layer1BarrierDown4Rect = new int[] { 434, 392, 65, 52 };
        public static int[] layer1BarrierDown5Rect = new int[] { 434, 450, 65, 52 };

        public static int[] layer1BarrierUp1Rect = new int[] { 1, 390, 72, 115 };
        public static int[] layer1BarrierUp2Rect = new int[] { 75, 390, 73, 110 };
        public static int[] layer1BarrierUp3Rect = new int[] { 150, 390, 70, 116 };
        public static int[] layer1BarrierUp4Rect = new int[] { 498, 1, 12, 250 };

        public static int[] layer1Obj1Rect = new int[] { 426, 1, 26, 27};
        public static int[] layer1Obj2Rect = new int[] { 426, 29, 26, 27 };
        public static int[] layer1Obj3Rect = new int[] { 426, 57, 26, 27 };
        public static int[] layer1Obj4Rect = new int[] { 426, 85, 26, 27 };
        public static int[] layer1Obj5Rect = new int[] { 426, 114, 26, 27 };

        public static int[] layer1Obj6Rect = new int[] { 1, 114, 37, 63  };
        public static int[] layer1Obj7Rect = new int[] { 40, 114, 166, 64 };
        public static int[] layer1Obj8Rect = new int[] { 209, 114, 166, 64 };
        public static int[] layer1Obj9Rect = new int[] { 379, 114, 37, 63 };

        public static int[] layer1Obj10Rect = new int[] { 1, 181, 37, 70 };
        public static int[] layer1Obj11Rect = new int[] { 40, 181, 336, 70 };
        public static int[] layer1Obj12Rect = new int[] { 380, 181, 37, 70 };

        public static int[] layer1Obj13Rect = new int[] { 422, 147, 65, 104 };
        public static int[] layer1Obj14Rect = new int[] { 318, 274, 60, 98 };
        public static int[] layer1Obj15Rect = new int[] { 382, 274, 60, 98 };
        public static int[] layer1Obj16Rect = new int[] { 446, 274, 60, 98 };

        public static int[] layer1Obj17Rect = new int[] { 65, 254, 147, 88 };
        public static int[] layer1Obj18Rect = new int[] { 215, 254, 100, 131 };
        public static int[] layer1Obj19Rect = new int[] { 1, 346, 210, 42 };
        
        /// <summary>
        /// Static, so it survives between games; initializeGame recomputes it from
        /// Common.powerUpsStatus[1].
        /// </summary>
        public static bool headStartAvailable = true;
        /// <summary>
        /// Powers collected this game. checkObjective adds five of them (not laser or bag of coins)
        /// for objectives 22 and 29.
        /// </summary>
        public int powerSuperRopeGot = 0;
        public int powerMagnetGot = 0;
        public int powerBagOfCoinGot = 0;
        public int powerLifeGot = 0;
        public int powerLaserGot = 0;
        public int powerBombGot = 0;
        public int powerMultipliersGot = 0;

        /// <summary>
        /// Reset per game in initializeGame.
        /// </summary>
        public int hideJewelNumber = 0;
        /// <summary>
        /// Incremented by Render each time it builds a queued shot. Objective 3 needs 20;
        /// objectives 18 and 32 need it to stay 0.
        /// </summary>
        public int bulletsFired = 0;

        /// <summary>
        /// Powers spawned this game, reset to 0 in initializeGame.
        /// </summary>
        public int powerSuperRopeCreated =0;
        public int powerMagnetCreated = 0;
        public int powerBagOfCoinCreated = 0;
        public int powerLifeCreated = 0;
        public int powerLaserCreated = 0;
        public int powerBombCreated = 0;
        public int powerMultipliersCreated = 0;
        /// <summary>
        /// initializeGame sets it to 1.
        /// </summary>
        public int maxLivesPossible;

        /// <summary>
        /// Action counters for this game, compared against thresholds in checkObjective.
        /// </summary>
        public int jumpsPerformed = 0;
        public int slidesPerformed = 0;
        public int pointsScored = 0;
        public int headStart = 0;
        public int ropesTouched = 0;

        /// <summary>
        /// Shared scratch quad. Callers fill it with setVerticess in strip order (bottom-left,
        /// bottom-right, top-left, top-right); globalGLDraw and the plain quads read x and y only.
        /// </summary>
        public static Vector3[] vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0) };
        /// <summary>
        /// Four (u, v) pairs matching the four corners in vertices, filled by setTexCoords.
        /// </summary>
        public static float[] texCoords = new float[8];
        /// <summary>
        /// Shared colour scratch that setColor writes and the plain backing quads pass to GL.Color.
        /// </summary>
        public static Color renderColorObject = new Color(0, 0, 0, 1);

        /// <summary>
        /// Ramp count that ends the scripted tutorial: scripted ramps, tutorial arrows and the
        /// enemy pause all run while rampSetNum is below it.
        /// </summary>
        public static int TUTORIAL_COUNT_MAX = 26;
        /// <summary>
        /// Static meshes for sprites; meshCount is reset each non-mobile frame in RenderBackground.
        /// </summary>
        public static Mesh[] starMesh = new Mesh[13];
        public static Mesh[] crackerMesh = new Mesh[5];
        public static Mesh[] backgroundObjMesh = new Mesh[500];
        public static Mesh[] birdMesh = new Mesh[5];
        public static int meshCount = 0;

        /// <summary>
        /// Unit quad centred on the origin, with matching UVs, colours and two-triangle index list;
        /// setUVCoords overwrites the UVs in place.
        /// </summary>
        public static Vector3[] verticiesStaticHalf = new Vector3[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f) };
        public static Vector2[] uvsStaticFull = new Vector2[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), new Vector2(1, 1) };
        public static Color[] colorWhiteArray = new Color[] { Color.white, Color.white, Color.white, Color.white };
        public static int[] triangles = new int[] { 3, 1, 2, 2, 1, 0 };
        public static UnityEngine.Quaternion rotation = UnityEngine.Quaternion.identity;
        /// <summary>
        /// Shared vector written by setStaticb2Vec2.
        /// </summary>
        public static b2Vec2 staticb2Vec2 = new b2Vec2(0, 0);

        /// <summary>
        /// Frame counter for the fire sprite; RenderFireAnimation advances it per call and wraps it
        /// at 21.
        /// </summary>
        public float fireAnimCounter = 0;
        /// <summary>
        /// Running id given to every jewel that createCoinShapes creates; it increases per jewel,
        /// not per shape.
        /// </summary>
        public int coinShapeNumber = 0;
        public int currentCoinShapeNumber = 0;
        /// <summary>
        /// Guards setupLayer3TexCoords so that the sprite UV table is built once per controller.
        /// </summary>
        bool layer3TextCoordsSet = false;
        /// <summary>
        /// True once the head start was tapped. While true the icon keeps drawing and objective 15
        /// completes.
        /// </summary>
        public bool headStartOn = false;
        /// <summary>
        /// Calls of renderHeadStart so far. The icon is offered, and OnFingerUp accepts the tap,
        /// only while it is under 200.
        /// </summary>
        public int headStartShowCounter = 0;

        /// <summary>
        /// Swipe state for one touch. OnFingerDown clears it all and OnFingerMove sets it; swipe
        /// marks that a direction has already been acted on.
        /// </summary>
        public bool swipe = false;
        public bool swipeDown = false;
        public bool swipeUp = false;
        public bool swipeLeft = false;
        public bool swipeRight = false;
        /// <summary>
        /// Set after a horizontal swipe. Later moves of the same touch are ignored until the next
        /// OnFingerDown.
        /// </summary>
        public bool swipeDownRightLeftDone = false;
        public float touchStartY = 0;
        public float touchStartX = 0;

        float glPointSizeRatio;
        
        public Hero hero;
        float[,] powerArrayValues = new float[0,0];
        /// <summary>
        /// World x at which the next coin shape is laid out. initializeGame sets it to 0, so the
        /// first shape appears on the first step.
        /// </summary>
        int lastCoinCreated = 500;
        int totalEnEmiesKilledEver = 0;
        int totalJewelsGot = 0;
        int totalDistanceCovered = 0;
        /// <summary>
        /// Logical screen size. Text positions and scales are computed in these units and
        /// multiplied by Screen.width/480 and Screen.height/320.
        /// </summary>
        int m_windowWidth = 480;
        int m_windowHeight = 320;
        float zoom = 1.0f;
        /// <summary>
        /// Difficulty table filled by setEnemyParameters: row 0 for pursuers, row 1 for front
        /// enemies.
        /// </summary>
        int[,] enemyParameters = new int[2, 7];
        
        /// <summary>
        /// Objective captions. Column 0 is the main line, column 1 an optional second line or null.
        /// Row i is the objective that checkObjective tests in case i (45 rows, 0 to 44).
        /// </summary>
        public static string[,] objectiveText = new string[,] {
           {"Kill 5 Enemies",null},
            {"Perform 10 Slides",null},
           {"Perform 20 Jumps",null},
           {"Shoot 20 Times",null},
            {"Play 10 Games",null},
           {"Perform 2 Rope Swings",null},
           {"Collect 50 Coins",null},
           {"Kill 10 Enemies",null},
           {"Kill 100 Lifetime Enemies",null },
            {"Use Save Me",null},
            {"Run 2K mtrs",null},
            {"Slide kick 5 enemies",null},
            {"Jump kick 10 enemies",null },
            {"Upgrade a Power",null },
            {"Shoot 15 enemies",null},
            {"Use Headstart",null},
            {"Play 30 Games",null},
            { "Score 50K points",null},
            {"Perform 2 Rope Swings", "without shooting"},
            {"Perform 5 Rope Swings",null},
            {"Kill 40 enemies",null },
            {"Kill 500 Lifetime Enemies", null },
            {"Collect 3 Powers", null },
            {"Kill 5 small enemies", null },
            {"Slide kick 20 enemies", null },
            { "Jump kick 30 enemies", null },
            { "Shoot 50 enemies", null },
            { "Play 200 Games", null },
            { "Kill 80 enemies", null },
            { "Perform 5 Rope Swings", "without using Powers" },
            { "Fully upgrade a power", null },
            {"Collect 400 Coins", null },
            { "Perform 3 Rope Swings", "without shooting" },
            { "Kill 5000 Lifetime Enemies",null},
            {"Score 100K points", null },
            { "Kill 150 enemies", null },
            { "Collect 600 Coins", null },
            { "Slide kick 40 enemies", null },
            { "Play 400 Games", null },
            { "Jump kick 60 enemies", null },
            { "Run 5K mtrs", null },
            { "Perform 12 Rope Swings", null },
            { "Kill 200 enemies", null },
            { "Score 4000K points", null },
            {"Kill 25000 Lifetime Enemies",null }


        };

        /// <summary>
        /// Past-tense captions in the same row order, used by the bottom banner and the mission
        /// summary screen.
        /// </summary>
        public static string[,] objectiveTextPast = new string[,] {
           {"Killed 5 Enemies",null},
            {"Performed 10 Slides",null},
           {"Performed 20 Jumps",null},
           {"Shot 20 Times",null},
            {"Played 10 Games",null},
           {"Performed 2 Rope Swings",null},
           {"Collected 50 Coins",null},
           {"Killed 10 Enemies",null},
           {"Killed 100 Lifetime Enemies",null },
            {"Used Save Me",null},
            {"Ran 2K mtrs",null},
            {"Slide kicked 5 enemies",null},
            {"Jump kicked 10 enemies",null },
            {"Upgraded a Power",null },
            {"Shot 15 enemies",null},
            {"Used Headstart",null},
            {"Played 30 Games",null},
            { "Scored 50K points",null},
            {"Performed 2 Rope Swings", "without shooting"},
            {"Performed 5 Rope Swings",null},
            {"Killed 40 enemies",null },
            {"Killed 500 Lifetime Enemies", null },
            {"Collected 3 Powers", null },
            {"Killed 5 small enemies", null },
            {"Slide kicked 20 enemies", null },
            { "Jump kicked 30 enemies", null },
            { "Shot 50 enemies", null },
            { "Played 200 Games", null },
            { "Killed 80 enemies", null },
            { "Performed 5 Rope Swings", "without using Powers" },
            { "Fully upgraded a power", null },
            {"Collected 400 Coins", null },
            { "Performed 3 Rope Swings", "without shooting" },
            { "Killed 5000 Lifetime Enemies",null},
            {"Scored 100K points", null },
            { "Killed 150 enemies", null },
            { "Collected 600 Coins", null },
            { "Slide kicked 40 enemies", null },
            { "Played 400 Games", null },
            { "Jump kicked 60 enemies", null },
            { "Ran 5K mtrs", null },
            { "Performed 12 Rope Swings", null },
            { "Killed 200 enemies", null },
            { "Scored 4000K points", null },
            {"Killed 25000 Lifetime Enemies",null }


        };
        /// <summary>
        /// Lifetime kills before this game; the constructor copies it from Game.
        /// </summary>
        public static int totalOverallEnemiesKilled = 0;
        /// <summary>
        /// Completion flags indexed like objectiveText. The loops here touch indices 0 to 44.
        /// </summary>
        public static bool[] objectiveArray = new bool[100];
        /// <summary>
        /// Score multiplier shown in the banners. It starts at 10 and checkObjective adds 1 per
        /// completed objective; the home-screen banner loop stops replaying once it reaches 55.
        /// </summary>
        public static int multiplierGame = 10;

        /// <summary>
        /// Frame counter for the top "next objective" banner. It is drawn while below 130 (260 at
        /// 60 fps). The starting value 129 meets the threshold in initializeGame, so the first game
        /// picks an objective to show.
        /// </summary>
        public static int objectiveCounterUp = (RenderingEngine.frameRate60 ? 2 : 1) * 129;
        /// <summary>
        /// Index of the objective shown in the top banner: the first one not yet completed, chosen
        /// in initializeGame.
        /// </summary>
        public static int showObjectiveNumberUp = 0;

        /// <summary>
        /// Mission summary state: 0 idle, positive while the screen plays (counting down), -1 once
        /// the game-over screen has been requested.
        /// </summary>
        public static int showObjectiveScreenCounter = 0;

        /// <summary>
        /// Objectives completed this game, in the order checkObjective found them;
        /// numberOfObjectivesAccomplished counts the used entries.
        /// </summary>
        public static int[] currentObjectivesAccomplished = new int[40];
        public static int numberOfObjectivesAccomplished = 0;
        /// <summary>
        /// Current controller. createWorld sets it early in construction, so pools and objects
        /// built during the constructor can already read it.
        /// </summary>
        public static GameController gameInstance=null;

        /// <summary>
        /// Construction order matters. createWorld must come first to create m_world and set
        /// gameInstance. The hero must exist before InitializePools, which reads its position.
        /// initializeGame then lays out ramps, backgrounds, birds and stars.
        /// </summary>
        public GameController(int level)
        {
           createWorld();
           initInitialVariables();
            float[] a=new float[2];
            a[0] = 10;
            a[1] = 100;
            // The hero is built from a two-value array; its meaning lies in Hero's constructor.
            this.hero = new Hero(a);
            // Pools are filled before initializeGame, which takes its first two birds from
            // birdListPool.
            InitializePools();
            initializeGame();

            
            
            // A rope is created above the hero's start x at height 350, and the hero is attached
            // to it with startContactRope before the first step.
            gameRope ropeHero = new gameRope(ref this.m_world,
                     new Box2D.Common.b2Vec2(hero.initialX, 350), true, 0);


            ropeList.Add(ropeHero);
            hero.startContactRope(ref ropeHero);
            fireAnimCounter = 0;
            // timestep and gamePaused are statics. A game quit while paused would leave timestep
            // at 0, so both are set again here.
            GameController.timestep = 1.0f / 30.0f;
            gamePaused = false;
            livesLeft = Game.kidsModeEnabled;
            // Lifetime kills before this game, for the lifetime missions. Save me keeps this
            // controller, so a revived game keeps the value its game started with.
            totalOverallEnemiesKilled = Game.totalOverallEnemiesKilled;
            // -1 marks no completion yet. RenderObjective reads this index only while
            // objectiveShowCounter is positive, and checkObjective sets both together.
            objectiveNumberComplete = -1;
                objectiveShowCounter = 0;

            // These statics and counters belong to one game but outlive the instance, so each new
            // controller clears them.
            coinCounter = 0;
            showObjectiveScreenCounter = 0;
            numberOfObjectivesAccomplished = 0;
            gamePaused = false;
        
        }


        /// <summary>
        /// Builds five crackers and five birds once. Later code re-initialises pooled entries with
        /// init rather than constructing new ones.
        /// </summary>
        public void InitializePools()
        {
            for (int i = 0; i < 5; i++)
            {

                // Cracker x is the hero's offset scaled by 1/PTM_RATIO, plus 10 and a random 0 to
                // 459; y is 260 to 309.
                Cracker cracker = new Cracker(ref this.m_world, new b2Vec2((hero.m_centre.x - gameInstance.hero.m_dimensions.x / 6 - gameInstance.hero.initialX) * (1 / Common.PTM_RATIO) + 10 + Common.rand.Next() % 460, 260 + Common.rand.Next() % 50));
                crackerListPool.Add(cracker);
            }
            for (int i = 0; i < 5; i++)
            {
                Bird gmBrd = new Bird(ref this.m_world);
                birdListPool.Add(gmBrd);
            }

        }
        /// <summary>
        /// Sets the per-game layout: sprite UVs (once), enemy timers and parameters, ramp-group
        /// counters, the first three ramps and background sets, two birds, thirteen stars, zeroed
        /// statistics, and the top objective banner.
        /// </summary>
        public void initializeGame()
        {
            
            if(layer3TextCoordsSet==false)
            {
                setupLayer3TexCoords();
            }
          
            // Front enemy countdown 100 (first front enemy on step 34); pursuer countdown 0, so
            // the first pursuer comes on step one outside kids mode.
            this.startingEnemyCreated = 100;
            this.endingEnemyCreated = 0;
            this.setEnemyParameters();
            this.yDisturbance = 0;
            this.shakeItShakeIt = 0;
            this.blastShakeIt = 0;
            // The tutorial uses groups of 4 ramps; a normal game draws 10 to 12.
            if (Game.tutorialOn)
            {

                this.numSameTypeRamps = 4;
                tutorialRenderCount = 0;
            }
            else
            {

                this.numSameTypeRamps = 10+Common.rand.Next()%3;
            }
            usedSaveMe = false;
            this.currentTypeLayer1 = 0;
            this.currentTypeLayer2 = 0;
            this.newTypeLayer = 1;
            this.prevSelectedRampNo = 0;
            this.postSelectedRampNo = 0;
            // Starting the previous pick at 5 means a first random 5 is bumped to 6 by
            // getBackgroundObjectSet2Num.
            this.prevBackgroundObjectSet2Type = 5;
            this.rampGroupSetCount = 0;
            
            
            // Ramp 0 uses type 0. Ramps 1 and 2 use currentTypeLayer1 * 20 + 0..4;
            // currentTypeLayer1 was just set to 0, so types 0 to 4.
            this.rampSetNum=0;
            RampSet rmSet1 = new RampSet(ref this.m_world, this.rampSetNum, 0);
            rampSetList.Add(rmSet1);
            rmSet1 = new RampSet(ref this.m_world, ++this.rampSetNum,Game.tutorialOn ==false?(this.currentTypeLayer1 * 20 + Common.rand.Next()%5): (this.currentTypeLayer1 * 20 + Common.rand.Next() % 5));
            rampSetList.Add(rmSet1);
            rmSet1 = new RampSet(ref this.m_world, ++this.rampSetNum, (this.currentTypeLayer1 * 20 + Common.rand.Next() % 5));
            rampSetList.Add(rmSet1);

            // The first layer-2 set uses type 5; the next two come from
            // getBackgroundObjectSet2Num, which also updates prevBackgroundObjectSet2Type.
            this.backgroundObjectSetLayer2Num = 0;
            BackgroundObjectSet bObSet = new BackgroundObjectSet(ref this.m_world, backgroundObjectSetLayer2Num, 5);
            backgroundObjectSetLayer2List.Add(bObSet);
            bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer2Num, getBackgroundObjectSet2Num());
            backgroundObjectSetLayer2List.Add(bObSet);
            bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer2Num, getBackgroundObjectSet2Num());
            backgroundObjectSetLayer2List.Add(bObSet);

            this.backgroundObjectSetLayer3Num = 0;
            // The far layer 3 exists only on non-mobile builds. AdjustPositions, RenderBackground
            // and destroy apply the same test.
            if (RenderingEngine.mobileTrue == false)
            {
                bObSet = new BackgroundObjectSet(ref this.m_world, backgroundObjectSetLayer3Num, 0);
                backgroundObjectSetLayer3List.Add(bObSet);
                bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer3Num, Common.rand.Next() % 5);
                backgroundObjectSetLayer3List.Add(bObSet);
                bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer3Num, Common.rand.Next() % 5);
                backgroundObjectSetLayer3List.Add(bObSet);
            }
            // Up to two birds are taken from the front of the pool: init first, then moved to
            // birdList.
            if (birdListPool.Count > 0)
            {
                birdListPool.ElementAt(0).init(ref this.m_world);
                birdList.Add(birdListPool.ElementAt(0));
                birdListPool.RemoveAt(0);
            }
           
            if (birdListPool.Count > 0)
            {
                birdListPool.ElementAt(0).init(ref this.m_world);
                birdList.Add(birdListPool.ElementAt(0));
                birdListPool.RemoveAt(0);
            }
            // One star of kind 1 at (370, 270), then twelve kind-0 stars spread across the width.
            // Star i sits near x = 5 + 470*i/12, give or take 19 (i = 6 gives 240 ± 19), with y
            // 220 to 314.
            Star st = new Star(ref this.m_world, new b2Vec2(370, 270), 1);
            starList.Add(st);
            int i = 0;
            for (i = 0; i < 12; i++)
            {

                st = new Star(ref this.m_world, new b2Vec2(5 + 470 * i / 12 + (Common.rand.Next() % 2 == 0 ? (-1 * (Common.rand.Next() % 20)) : (Common.rand.Next() % 20)), 220 + (Common.rand.Next() % 95)), 0);
                starList.Add(st);
            }
            // With 0 here createCoinShapes fires on the first step and places the first shape from
            // x 500.
            lastCoinCreated = 0;
            this.jewelsTaken = 0;
            this.enemiesKilledSlidingBig = 0;
            this.enemiesKilledJumpingBig = 0;
            this.enemiesKilledGunBig = 0;
            this.restOfEnemiesBig = 0;

            this.enemiesKilledSlidingSmall = 0;
            this.enemiesKilledJumpingSmall = 0;
            this.enemiesKilledGunSmall = 0;
            this.restOfEnemiesSmall = 0;

            jewelsTakenSaveMe = 0;
            enemiesKilledSlidingBigSaveMe = 0;
            enemiesKilledJumpingBigSaveMe = 0;
            enemiesKilledGunBigSaveMe = 0;
            restOfEnemiesBigSaveMe = 0;

            enemiesKilledSlidingSmallSaveMe = 0;
            enemiesKilledJumpingSmallSaveMe = 0;
            enemiesKilledGunSmallSaveMe = 0;
            restOfEnemiesSmallSaveMe = 0;
            
            ropesTouchedSaveMe = 0;
            distanceCoveredSaveMe = 0;

            bulletConstruct = false;
            bulletdirection = false;

            // -4000 + 5000 = 1000, so the first power can appear once the hero reaches x 1000.
            lastPowerDistance = -4000;
            #region power_up
            powerSuperRopeGot = 0;
            powerMagnetGot = 0;
            powerBagOfCoinGot = 0;
            powerLifeGot = 0;
            powerLaserGot = 0;
            powerBombGot = 0;
            bulletsFired = 0;
            powerMultipliersGot = 0;
            headStartOn = false;
            headStartShowCounter = 0;

            powerSuperRopeCreated = 0;
            powerMagnetCreated = 0;
            powerBagOfCoinCreated = 0;
            powerLifeCreated = 0;
            powerLaserCreated = 0;
            powerBombCreated = 0;
            powerMultipliersCreated = 0;
            coinShapeNumber = 0;
            currentCoinShapeNumber = 0;
            #endregion
            jumpsPerformed = 0;
            slidesPerformed = 0;
            pointsScored = 0;
            headStart = 0;
            ropesTouched = 0;

            hideJewelNumber = 0;
            powerRunFastCounter = 0;
            maxLivesPossible = 1;
            // Available only if the stored head-start count is positive.
            headStartAvailable = Common.powerUpsStatus[1] <= 0 ? false : true;
            i = 0;
            
            // A new banner objective is picked when outside the tutorial with the banner idle
            // (counter at or past 129, or 258 at 60 fps), and always on the home screen.
            if ((Game.tutorialOn == false && objectiveCounterUp >= (RenderingEngine.frameRate60 ? 2 : 1) * 129) || Game.isHomeScreenVisible == true)
            {

                // Finds the lowest-numbered incomplete objective. In game the banner starts at 0;
                // on the home screen the counter is set to 131 (262), inside the cooldown window
                // that Render advances.
                for (i = 0; i < 45; i++)
                {
                    if (objectiveArray[i] == false)
                    {
                        showObjectiveNumberUp = i;
                        objectiveCounterUp = Game.isHomeScreenVisible ? ((RenderingEngine.frameRate60 ? 2 : 1) * 131) : 0;
                        break;
                    }
                }
                // With all 45 done, 2000 (4000) keeps the counter above the draw threshold.
                if (i == 45)
                    objectiveCounterUp = 2000 * (RenderingEngine.frameRate60 ? 2 : 1);
            }
        }
        /// <summary>
        /// Marks the run live; the constructor calls it before the world is populated.
        /// </summary>
        public void initInitialVariables()
        {
            GameController.gameOver = false;
            this.powerNumber = 1;
        }

        /// <summary>
        /// Reusable vectors. Spawn and swipe code overwrites x and y before each use, so no value
        /// carries over between callers.
        /// </summary>
        b2Vec2 createB2Vec2 = new b2Vec2();
        b2Vec2 swipeB2Vec2 = new b2Vec2();
        b2Vec2 jewelB2Vec2 = new b2Vec2();
        
        /// <summary>
        /// Builds the physics world with gravity -35.55, sleeping off and continuous collision on,
        /// and installs GameContactListener. It also publishes this controller as gameInstance and
        /// zeroes RampSet.rampDistance for the new run.
        /// </summary>
        public void createWorld()
        {
            if (RenderingEngine.frameRate60 == false)
            {
                m_gravity = new Box2D.Common.b2Vec2(0, -71.1f);
            }
            else
            {
                m_gravity = new Box2D.Common.b2Vec2(0, -39.105f);
            }
            m_gravity = new Box2D.Common.b2Vec2(0, -35.55f);
            // Must run before anything else in the constructor, since every body is created in
            // m_world.
            m_world = new b2World(m_gravity);

            // With sleeping off, bodies at rest keep being simulated each step.
            this.m_world.SetAllowSleeping(false);
            this.m_world.SetContinuousPhysics(true);

            b2ContactListener listnr = new GameContactListener();
            this.m_world.SetContactListener(listnr);

            GameController.timestep = (1.0f / 30.0f);
            // Set here rather than after the constructor returns, because InitializePools and the
            // object constructors read gameInstance while the controller is still being built.
            gameInstance = this;
            RampSet.rampDistance = 0;
        }
        ~GameController()
        {
        }
        /// <summary>
        /// Builds the controller and stores it in gameInstance. The constructor has already set it,
        /// so this just reassigns the finished object.
        /// </summary>
        public static GameController CreateGameControllerInstance(int level)
        {
            
            gameInstance = new GameController(level);
            return gameInstance;
        }
        
        /// <summary>
        /// -1 forces the first RenderScorePanel call to write the lives text, because no real count
        /// equals it.
        /// </summary>
        int lastLivesLeft = -1;
        /// <summary>
        /// Writes the four (u, v) pairs in the same corner order that setVerticess uses;
        /// globalGLDraw pairs texCoords[2k], texCoords[2k+1] with vertices[k].
        /// </summary>
        public static void setTexCoords(float a1, float a2, float b1, float b2, float c1, float c2, float d1, float d2)
        {
            texCoords[0] = a1;
            texCoords[1] = a2;
            texCoords[2] = b1;
            texCoords[3] = b2;
            texCoords[4] = c1;
            texCoords[5] = c2;
            texCoords[6] = d1;
            texCoords[7] = d2;
        }

        /// <summary>
        /// Overwrites the shared uvsStaticFull array in place.
        /// </summary>
        public static void setUVCoords(float a1, float a2, float b1, float b2, float c1, float c2, float d1, float d2)
        {
            uvsStaticFull[0].x = a1;
            uvsStaticFull[0].y = a2;
            uvsStaticFull[1].x =b1;
            uvsStaticFull[1].y = b2;
            uvsStaticFull[2].x = c1;
            uvsStaticFull[2].y = c2;
            uvsStaticFull[3].x = d1;
            uvsStaticFull[3].y = d2;
            
        }
   
        /// <summary>
        /// Callers pass bottom-left, bottom-right, top-left, top-right, which is the order a
        /// GL.TRIANGLE_STRIP needs to cover the quad. The z values are stored but the draw calls
        /// here use 0.
        /// </summary>
        public static void setVerticess(float a1, float a2, float a3, float b1, float b2, float b3, float c1, float c2, float c3, float d1, float d2, float d3)
        {
            vertices[0].x = a1;
            vertices[0].y = a2;
            vertices[0].z = a3;

            vertices[1].x = b1;
            vertices[1].y = b2;
            vertices[1].z = b3;

            vertices[2].x = c1;
            vertices[2].y = c2;
            vertices[2].z = c3;

            vertices[3].x = d1;
            vertices[3].y = d2;
            vertices[3].z = d3;
        }

        /// <summary>
        /// Writes the shared colour in place.
        /// </summary>
        public static void setColor(float a1, float a2, float a3, float b1)
        {
            renderColorObject.r = a1;
            renderColorObject.g = a2;
            renderColorObject.b = a3;
            renderColorObject.a = b1;
            
        }
        /// <summary>
        /// Overwrites the shared staticb2Vec2 in place.
        /// </summary>
        public static void setStaticb2Vec2(float x, float y)
        {
            staticb2Vec2.x = x;
            staticb2Vec2.y = y;
        }
        
       
        
        
        /// <summary>
        /// Frame entry point. On the home screen it draws a demo scene and the objective banner and
        /// returns. In game it first applies the queued shot and shake, then draws the scene back
        /// to front, overlays, and finally drives the game-over and mission-summary flow.
        /// </summary>
        public void Render()
        {
            
            // Home-screen branch: birds, crackers and the rope/hero are advanced here as well as
            // drawn. Nothing after the return at the end of this block runs.
            if (Game.isHomeScreenVisible == true)
            {
                this.RenderBackground();
                // After RemoveAt the next bird shifts into slot j, so j-- makes the loop revisit
                // that slot and not skip it.
                for (int j = 0; j < birdList.Count; j++)
                {
                    if (birdList[j].destroyed == true)
                    {
                        birdListPool.Add(birdList[j]);
                        birdList.RemoveAt(j);
                        j--;
                    }
                    else
                    {
                        birdList[j].AdjustPositions();
                    }
                }
                // Refills only when no birds are left, drawing 0 to 4 from the pool; a draw of 0
                // leaves the sky empty until the next frame tries again.
                if (birdList.Count == 0)
                {
                    int counter = Common.rand.Next() % 5;
                    for (int i = 0; i < counter; i++)
                    {
                        if (birdListPool.Count > 0)
                        {
                            birdListPool.ElementAt(0).init(ref this.m_world);
                            birdList.Add(birdListPool.ElementAt(0));
                            birdListPool.RemoveAt(0);
                        }
                    }
                }
                // Destroyed crackers go back to the pool; live ones are not moved in this branch.
                for (int j = 0; j < crackerList.Count; j++)
                {
                    if (crackerList[j].destroyed == true)
                    {
                        crackerListPool.Add(crackerList[j]);
                        crackerList.RemoveAt(j);
                        j--;
                    }
                }
                // A new cracker appears with chance 1 in 100*(active+1): 1/100 with none active,
                // 1/300 with two. It also needs fewer than five active and a spare in the pool.
                if ((Common.rand.Next() % (100 * (crackerList.Count + 1))) == 0 && crackerList.Count < 5 && (crackerListPool.Count > 0))
                {
                    createB2Vec2.x = (gameInstance.hero.m_centre.x - gameInstance.hero.m_dimensions.x / 6 - gameInstance.hero.initialX) * (1 / Common.PTM_RATIO) + 10 + Common.rand.Next() % 460;
                    createB2Vec2.y = 260 + Common.rand.Next() % 50;
                    crackerListPool.ElementAt(0).init(ref this.m_world, createB2Vec2);
                    crackerList.Add(crackerListPool.ElementAt(0));
                    crackerListPool.RemoveAt(0);
                }
                for (int i = 0; i < rampSetList.Count; i++)
                {
                    rampSetList[i].Render();
                }
                RenderFireAnimation();
                // Ropes and hero move only while running. Destroyed ropes are fully destroyed
                // here, not pooled.
                if (GameController.gamePaused == false && GameController.gameOver == false)
                {
                    for (int j = 0; j < ropeList.Count; j++)
                    {
                        if (ropeList.ElementAt(j).destroyed == true)
                        {
                            ropeList.ElementAt(j).destroyBody();
                            ropeList.RemoveAt(j);
                            j--;
                        }
                        else
                        {
                            ropeList.ElementAt(j).AdjustPositions();
                        }
                    }
                    hero.AdjustPositions();
                }
                for (int j = 0; j < ropeList.Count; j++)
                {
                    ropeList[j].Render();
                }
              
              
                 hero.Render();
                // With a popup background the banner is skipped, and a banner still showing (below
                // 130) jumps to 131 to start its cooldown.
                if (showPopUpBackground == false)
                {
                    if(objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 130)
                 RenderObjectiveUp();
                }
                else
                {
                    if (objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 130)
                        objectiveCounterUp = (RenderingEngine.frameRate60 ? 2 : 1) * 131;

                }
                // Cooldown: from 130 the counter climbs by one per frame. At 230 (460 at 60 fps),
                // and only while multiplierGame is under 55, it resets to 0 and the banner plays
                // again.
                if (objectiveCounterUp >= (RenderingEngine.frameRate60 ? 2 : 1) * 130)
                {
                    objectiveCounterUp += 1;
                    if (objectiveCounterUp >= 230 * (RenderingEngine.frameRate60 ? 2 : 1) && multiplierGame < 55)
                    {
                        objectiveCounterUp = 0;
                    }
                }
                return;
            }
            // Per-frame game updates, skipped while paused or over.
            if (gamePaused == false && GameController.gameOver == false)
            {
                // Builds the shot queued by OnFingerMove. With powerNumber divisible by 11 it is a
                // LaserLight; otherwise a bullet aimed at 180 degrees for a left shot and 0 for a
                // right one. bulletsFired counts either.
                if (bulletConstruct)
                {

                    bulletsFired++;
                    if (powerNumber % 11 == 0)
                    {

                        LaserLight laserLight = new LaserLight(ref this.m_world, bulletPosition, bulletdirection, 0, 0);

                        laserLightList.Add(laserLight);

                    }
                    else
                    {
                        bullet bt = new bullet(ref this.m_world, bulletPosition, bulletdirection, bulletdirection == false ? 180 : 0, 0);
                        bulletList.Add(bt);


                    }
                    bulletConstruct = false;
                }
                // Shake priority: a blast gives -9..9; otherwise powerNumber divisible by 5, an
                // active head start, or the light shake each give -1..1; otherwise 0. (-1)*Next()
                // % 10 applies the modulo to the negated value, giving -9..0.
                if (blastShakeIt > 0)
                {
                    yDisturbance = Common.rand.Next() % 2 == 0 ? (-1) * Common.rand.Next() % 10 : Common.rand.Next() % 10;

                }
                else if (powerNumber % 5 == 0 || gameInstance.headStartOn)
                {
                    yDisturbance = Common.rand.Next() % 2 == 0 ? (-1) * Common.rand.Next() % 2 : Common.rand.Next() % 2;
                }
                else if (shakeItShakeIt > 0)
                {
                    yDisturbance = Common.rand.Next() % 2 == 0 ? (-1) * Common.rand.Next() % 2 : Common.rand.Next() % 2;
                }
                else
                {
                    yDisturbance = 0;
                }
                


                // Both shake counters count down one per running frame and are held at 0.
                if (shakeItShakeIt > 0)
                {
                    shakeItShakeIt--;
                }
                else
                {
                    shakeItShakeIt = 0;
                }

                if (blastShakeIt > 0)
                {
                    blastShakeIt--;
                }
                else
                {
                    blastShakeIt = 0;
                }
            }

            // Draw order, back to front: background, jewels, ramps, fire, shots, knives, ropes,
            // rear then front enemies, powers, lasers, hero, effects, kick effects, then overlays.
            RenderBackground();
            for (int j = 0; j < jewelList.Count; j++)
            {
                jewelList[j].Render();
            }
            for (int i = 0; i < rampSetList.Count; i++)
            {
                rampSetList[i].Render();
            }
            RenderFireAnimation();
            for (int j = 0; j < bulletList.Count; j++)
            {
                bulletList[j].Render();

            }

            for (int j = 0; j < knifeList.Count; j++)
            {
                knifeList[j].Render();

            }

            for (int j = 0; j < ropeList.Count; j++)
            {
                ropeList[j].Render();

            }
            for (int j = 0; j < enemyListBack.Count; j++)
            {
                enemyListBack[j].Render();

            }

            for (int j = 0; j < enemyListFront.Count; j++)
            {
                enemyListFront[j].Render();

            }
            // Power.arrangePowerNumber is 0 when no lives remain and 1 otherwise, set just before
            // the powers are drawn.
            Power.arrangePowerNumber = livesLeft < 1 ? 0 : 1;
            for (int j = 0; j < powerList.Count; j++)
            {
                powerList[j].Render();

            }
            for (int j = 0; j < laserLightList.Count; j++)
            {
                laserLightList[j].Render();

            }


            hero.Render();

            for (int j = 0; j < effectsList.Count; j++)
            {
                effectsList[j].Render();
            }

            // Kick effects draw after the hero for enemies in the heroKick state whose counter is
            // 6 or less, which limits them to the first frames of the kick.
            for (int j = 0; j < enemyListBack.Count; j++)
            {
                if (enemyListBack[j].kickEffect && (enemyListBack[j].state == (int)states.heroKick_i) && enemyListBack[j].counter <= 6)
                {
                    enemyListBack[j].kickRenderEffect();
                }
            }

            for (int j = 0; j < enemyListFront.Count; j++)
            {
                if (enemyListFront[j].kickEffect && (enemyListFront[j].state == (int)states.heroKick_i) && enemyListFront[j].counter <= 6)
                {
                    enemyListFront[j].kickRenderEffect();
                }

            }

            // Tutorial prompts run only up to ramp 25; after that, or once RenderTutorial turns
            // the tutorial off, they stop.
            if (Game.tutorialOn && this.rampSetNum < TUTORIAL_COUNT_MAX)
            {
                RenderTutorial();
            }
            RenderScorePanel();

            // The head-start icon shows during its first 200 calls, and keeps showing while the
            // head start is active.
            if (headStartAvailable)
            {
                if (headStartShowCounter < 200 || headStartOn)
                {
                    renderHeadStart();
                }
            }

            // The bottom completion banner runs while its countdown is positive; RenderObjective
            // decrements it.
            if (objectiveShowCounter > 0)
            {
                RenderObjective();
            }
            if (objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 130)
            {
                RenderObjectiveUp();
            }

            // Once the summary has finished (counter -1), the game-over screen is requested again
            // on every in-game frame.
            if (showObjectiveScreenCounter <= -1 && Game.isHomeScreenVisible==false)
            {

                RenderingEngine.rdrEngine.showGameOver();
            }
            // Runs once per death: the counter is 0 only before this block, which then sets it to
            // -1 or to a positive duration.
            if (GameController.gameOver == true && showObjectiveScreenCounter == 0)
            {


                // Order matters to Game.updateStats: score, eight kill counts (big then small),
                // ropes, distance (hero x / 10), jewels, then the save-me snapshots in the same
                // order plus snapshot distance and jewels.
                int[] gameStats = new int[] {
                                pointsScored,
                                enemiesKilledSlidingBig,
                                enemiesKilledJumpingBig,
                                enemiesKilledGunBig,
                                restOfEnemiesBig,
                                enemiesKilledSlidingSmall,
                                enemiesKilledJumpingSmall,
                                enemiesKilledGunSmall,
                                restOfEnemiesSmall,
                                ropesTouched,
                                (int)(hero.m_centre.x / 10),
                                jewelsTaken,
                                enemiesKilledSlidingBigSaveMe,
                                enemiesKilledJumpingBigSaveMe,
                                enemiesKilledGunBigSaveMe,
                                restOfEnemiesBigSaveMe,
                                enemiesKilledSlidingSmallSaveMe,
                                enemiesKilledJumpingSmallSaveMe,
                                enemiesKilledGunSmallSaveMe,
                                restOfEnemiesSmallSaveMe,
                                ropesTouchedSaveMe,
                                distanceCoveredSaveMe,
                                jewelsTakenSaveMe
                               };
                // Stats are pushed before the summary screen starts, so they do not wait for the
                // animation.
                Game.updateStats(gameStats);

                // With no missions done, the game-over screen comes at once. Otherwise the summary
                // lasts (n*40 + 39) frames, doubled at 60 fps: two missions give 119 frames, or
                // 238.
                if (numberOfObjectivesAccomplished <= 0)
                {
                    showObjectiveScreenCounter = -1;
                    RenderingEngine.rdrEngine.showGameOver();
                }
                else
                    showObjectiveScreenCounter = (numberOfObjectivesAccomplished * 40 + 39) * (RenderingEngine.frameRate60 ? 2 : 1);
            }
            // Advances the summary each frame; showObjectiveScreen counts it down and hands over
            // to the game-over screen at the end.
            if (showObjectiveScreenCounter > 0)
            {
                showObjectiveScreen();
            }

        }

        /// <summary>
        /// Draws the far scene in order: sky gradient and stars (non-mobile only), crackers,
        /// layer-3 sets (non-mobile), birds, then layer-2 sets, which are drawn on top of them.
        /// </summary>
        public void RenderBackground()
        {
            if (RenderingEngine.mobileTrue==false)
            {
                // The material is built once: an internal coloured shader set up for alpha
                // blending, with no culling and no depth writes.
                if (matsky == null)
                {
                    Shader shader = Shader.Find("Hidden/Internal-Colored");
                    matsky = new Material(shader);
                    matsky.hideFlags = HideFlags.HideAndDontSave;
                    // Set blend mode to blend source alpha with one minus source alpha 
                    // (so alphas fade nicely) 
                    matsky.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    matsky.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    // Also we don't care about depth culling and write, this is just plain mesh 
                    // rendering. 
                    matsky.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
                    matsky.SetInt("_ZWrite", 0);

                }

                // The gradient is a strip from y 100 to y 320, transparent at the bottom edge and
                // opaque at the top, in one fixed colour.
                matsky.SetPass(0);
                // Fix transform to identity. 
                GL.MultMatrix(matidt);
                GL.Begin(GL.TRIANGLE_STRIP);

                renderColorObject.r = 0.12156862745f;
                renderColorObject.g = 0.17647058823f;
                renderColorObject.b = 0.38823529411f;
                renderColorObject.a = 0;

                GL.Color(renderColorObject);
                GL.Vertex3(0, 100, 0);
                GL.Vertex3(480, 100, 0);
                renderColorObject.a = 1;
                GL.Color(renderColorObject);
                GL.Vertex3(0, 320, 0);
                GL.Vertex3(480, 320, 0);
                GL.End();
                // Reset here each non-mobile frame, before anything is drawn.
                totalObjsRendered = 0;
                totalObjsCount = 0;
                meshCount = 0;
                for (int j = 0; j < starList.Count; j++)
                {
                    starList[j].Render(j);
                }
            }
            // Crackers, birds and layer 2 draw on every platform; stars and layer 3 only on
            // non-mobile builds.
            for (int j = 0; j < crackerList.Count; j++)
            {
                crackerList[j].Render(j);
            }
            if (RenderingEngine.mobileTrue == false)
            {
                for (int i = 0; i < backgroundObjectSetLayer3List.Count; i++)
                {
                    backgroundObjectSetLayer3List[i].Render();
                }
            }
            for (int j = 0; j < birdList.Count; j++)
            {
                birdList[j].Render(j);
            }

            for (int i = 0; i < backgroundObjectSetLayer2List.Count; i++)
            {
                backgroundObjectSetLayer2List[i].Render();
            }

        }
        /// <summary>
        /// The last values written to each text canvas. Text is reassigned only when the number
        /// changes, which avoids building a new string every frame.
        /// </summary>
        int lastpointsScored = -1;
        string currentpointsScored = "";

        string currentLivesNumber = "";
        /// <summary>
        /// Draws the lives box and icon (only while livesLeft &gt; 0) and the score box at the top
        /// left, then positions the text canvases over them and decays coinCounter.
        /// </summary>
        public void RenderScorePanel()
        {
            
            // Backing quads use material pass -1 and are drawn with plain GL.Vertex3 calls and no
            // texture coordinates; textured sprites go through globalGLDraw.
            if (livesLeft > 0)
            {
                setVerticess(0, -20, -0.5f, 40, -20, -0.5f, 0, 20, -0.5f, 40, 20, -0.5f);
                GameController.setColor(0, 0, 0, 0.05f);
                RenderingEngine.rdrEngine.setMaterialPass(-1);
                rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(13f, 16, 0),
                rotation,
                new UnityEngine.Vector3(0.8f, 0.8f, 1));
                GL.MultMatrix(matrix);
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(renderColorObject);
                GL.Vertex3(vertices[0].x, vertices[0].y, 0);
                GL.Vertex3(vertices[1].x, vertices[1].y, 0);
                GL.Vertex3(vertices[2].x, vertices[2].y, 0);
                GL.Vertex3(vertices[3].x, vertices[3].y, 0);
                GL.End();
                if (livesLeft > 0)
                    GameController.setColor(1, 1, 1, 1);

                // The icon is column a = 2 of 50-pixel cells on a 512-wide sheet: u from 100/512
                // to 150/512 (about 0.195 to 0.293), v from 152/512 to 1.
                float v0 = 152f / 512;
                float v1 = 1;
                
                int a = 2;
                float wid = 50;
                float wid1 = 512;
                GameController.setTexCoords(((float)a) * wid / wid1, v0, ((float)a + 1.0f) * wid / wid1, v0,
                    ((float)a) * wid / wid1, v1, ((float)a + 1.0f) * wid / wid1, v1);
                RenderingEngine.rdrEngine.setMaterialPass(9);
                rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                UnityEngine.Matrix4x4 matrix1 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(13f, 16, 0),
                rotation,
                new UnityEngine.Vector3(0.8f, 0.8f, 1));
                GL.MultMatrix(matrix1);
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(renderColorObject);
                globalGLDraw();
                GL.End();
                if (livesLeft > 0)
                {
                    // Text such as "2/2": lives left over one plus the stored lives upgrade level,
                    // Common.powerUpsStatus[0]. It is rebuilt only when livesLeft changes.
                    if (this.lastLivesLeft != gameInstance.livesLeft)
                    {
                        currentLivesNumber = ""+livesLeft+"/"+(Common.powerUpsStatus[0] + 1);
                        this.lastLivesLeft = gameInstance.livesLeft;
                        RenderingEngine.rdrEngine.textCanvas[0].text = currentLivesNumber;

                    }
                    // The text shifts 3 units right when livesLeft is 1.
                    RenderingEngine.rdrEngine.textCanvas[0].transform.position = new Vector3((18+(livesLeft==1?3:0))* UnityEngine.Screen.width / m_windowWidth, (11) * UnityEngine.Screen.height / m_windowHeight, 0);
                    RenderingEngine.rdrEngine.textCanvas[0].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.5f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.5f * UnityEngine.Screen.height / m_windowHeight, 1f);
                }
            }
         
            // The score backing quad is 35 units wide before scaling.
            setVerticess(0, -20, -0.5f, 35, -20, -0.5f, 0, 20, -0.5f, 35, 20, -0.5f);
            // Digit count of the score (2 for 0 to 99): 12345 is above 9999, so 5. The box x-scale
            // is digits * 0.5 * scale1 * 0.8, so 5 digits at rest give 2.0, a 70-unit box.
            int pointsMultiplier = 2;
            // Pulse scale: if coinCounter were set to 3, the frames would show 1.15, 1.3, 1.15,
            // then 1, since the decrement at the end of this method follows each draw.
            float scale1 = 1 * (coinCounter == 0 ? 1 : coinCounter == 2 ? 1.3f : 1.15f);
            if (pointsScored > 999999999)
            {
                pointsMultiplier = 10;
            }
            else if (pointsScored > 99999999)
            {
                pointsMultiplier = 9;
            }
            else if (pointsScored > 9999999)
            {
                pointsMultiplier = 8;
            }
            else if (pointsScored > 999999)
            {
                pointsMultiplier = 7;
            }
            else if (pointsScored > 99999)
            {
                pointsMultiplier = 6;
            }
            else if (pointsScored > 9999)
            {
                pointsMultiplier = 5;
            }
            else if (pointsScored > 999)
            {
                pointsMultiplier = 4;
            }
            else if (pointsScored > 99)
            {
                pointsMultiplier = 3;
            }
            // The box rises with the pulse: it sits at y = 324 - 24 * scale1, so 300 at rest and
            // 292.8 at scale 1.3.
            GameController.setColor(0, 0, 0, 0.05f);
            
            RenderingEngine.rdrEngine.setMaterialPass(-1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            UnityEngine.Matrix4x4 matrix2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(5f, 324 - 24 * scale1, 0),
            rotation,
            new UnityEngine.Vector3(pointsMultiplier * 0.5f * scale1 * 0.8f, 0.7f * scale1, 1));
            GL.MultMatrix(matrix2);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(renderColorObject);
            GL.Vertex3(vertices[0].x, vertices[0].y, 0);
            GL.Vertex3(vertices[1].x, vertices[1].y, 0);
            GL.Vertex3(vertices[2].x, vertices[2].y, 0);
            GL.Vertex3(vertices[3].x, vertices[3].y, 0);
            GL.End();
           
                // The score string is rebuilt only when pointsScored changes.
                if (this.lastpointsScored != pointsScored)
                {
                    currentpointsScored = "" + pointsScored;
                    this.lastpointsScored = pointsScored;
                    RenderingEngine.rdrEngine.textCanvas[1].text = currentpointsScored;

            }
            // This text uses the literal 480x320 instead of m_windowWidth and m_windowHeight; both
            // pairs have the same values.
            RenderingEngine.rdrEngine.textCanvas[1].transform.position = new Vector3(10 *UnityEngine.Screen.width / 480 , (323 - 32 * scale1) * UnityEngine.Screen.height / 320, 0);
            RenderingEngine.rdrEngine.textCanvas[1].transform.localScale = new Vector3(RenderingEngine.parentScaleX * (scale1 * 0.8f) * UnityEngine.Screen.width / 480f, RenderingEngine.parentScaleY * scale1 * UnityEngine.Screen.height / 320f, 1);
            // The pulse decays only while running, so a paused game holds its current scale.
            if (GameController.gameOver == false && GameController.gamePaused == false)
            {
                if (coinCounter > 0)
                    coinCounter--;
                else
                    coinCounter = 0;
            }
        }
        
        
        /// <summary>
        /// Cached banner and summary strings, with the values they were built from. A cache value
        /// of -1 forces the next rebuild.
        /// </summary>
        string currentmultiplierGame = "";
        string currentmultiplierGamedown = "";
        int lastmultiplierGame = -1;
        int lastmultiplierGamedown = -1;

        string currentmultiplierGameobjScreen = "";
        int lastmultiplierGameobjScreen = -1;
        /// <summary>
        /// Top banner for the next objective. It slides in over 10 frames, rests, and slides out
        /// from frame 120 (all doubled at 60 fps). It shows the multiplier reward first and the
        /// objective caption after frame 58, and advances its counter while the game runs.
        /// </summary>
        public void RenderObjectiveUp()
        {
           
            // On the home screen the banner is drawn only on tab 0.
            if (Game.isHomeScreenVisible && Game.currentTab != 0)
                return;
            // Slide offset above the resting position: 40 - 4c while entering (c = 5 gives 20), 0
            // while resting, and (c - 120) * 4 while leaving (c = 125 gives 20). At 60 fps c is
            // halved first.
            int animate = 40;
            if (objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 10)
            {
                animate = 40 - (objectiveCounterUp * 4 / (RenderingEngine.frameRate60 ? 2 : 1));
            }
            else if (objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 120)
            {
                animate = 0;
            }
            else
            {
                animate = (objectiveCounterUp / (RenderingEngine.frameRate60 ? 2 : 1) - 120) * 4;
            }
            setVerticess(0, -20, -0.5f, 1f, -20, -0.5f, 0, 20, -0.5f, 1f, 20, -0.5f);
            // Width follows the caption length with a floor of 18 characters: "Kill 5 Enemies"
            // (14) is treated as 18, so the box is 40 + 6*18 = 148 wide.
            int length = objectiveText[showObjectiveNumberUp, 0].Length;
            if (length < 18)
                length = 18;
            GameController.setColor(0.9137255f, 0.7372549f, 0.5803922f, 1f);
            RenderingEngine.rdrEngine.setMaterialPass(-1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            // The backing quad is 1 unit wide and is stretched to the width through the x-scale of
            // the transform.
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(150f, 300 + animate, 0),
            rotation,
            new UnityEngine.Vector3(40f + 6 * length, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(renderColorObject);
            GL.Vertex3(vertices[0].x, vertices[0].y, 0);
            GL.Vertex3(vertices[1].x, vertices[1].y, 0);
            GL.Vertex3(vertices[2].x, vertices[2].y, 0);
            GL.Vertex3(vertices[3].x, vertices[3].y, 0);
            GL.End();

            // Phase one (frames below 55, doubled at 60 fps) shows "For (M+1)X Multiplier".
            // Between 55 and 58 neither branch writes, so canvas 2 keeps whatever it last showed.
            if (objectiveCounterUp < (RenderingEngine.frameRate60 ? 2 : 1) * 55)
            {
                if (this.lastmultiplierGame != multiplierGame)
                {
                    currentmultiplierGame = "For " + (multiplierGame + 1) + "X Multiplier";
                    this.lastmultiplierGame = multiplierGame;
                    RenderingEngine.rdrEngine.textCanvas[2].text = currentmultiplierGame;

                }
                RenderingEngine.rdrEngine.textCanvas[2].transform.position = new Vector3(175 * UnityEngine.Screen.width / m_windowWidth, (296 + animate) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[2].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4f * UnityEngine.Screen.height / m_windowHeight, 1);
            }
            else if (objectiveCounterUp > (RenderingEngine.frameRate60 ? 2 : 1) * 58)
            {
                // The caption is written every frame in this phase. Two-line captions raise the
                // first line to 300 and put the second line at 287.
                RenderingEngine.rdrEngine.textCanvas[2].text = objectiveText[showObjectiveNumberUp, 0];
                RenderingEngine.rdrEngine.textCanvas[2].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, ((objectiveText[showObjectiveNumberUp, 1] != null ? 300 : 296) + animate) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[2].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4F * UnityEngine.Screen.height / m_windowHeight, 1);

                // The caption has overwritten canvas 2, so the cache is cleared and the multiplier
                // text is rewritten the next time phase one runs.
                lastmultiplierGame = -1;
                if (objectiveText[showObjectiveNumberUp, 1] != null)
                {
                    RenderingEngine.rdrEngine.textCanvas[3].text = objectiveText[showObjectiveNumberUp, 1];
                    RenderingEngine.rdrEngine.textCanvas[3].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (287 + animate) * UnityEngine.Screen.height / m_windowHeight, 0);
                    RenderingEngine.rdrEngine.textCanvas[3].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4f * UnityEngine.Screen.height / m_windowHeight, 1);

                    lastmultiplierGame = -1;


                }
            }
            // Two textured bars, 1 x 10 units stretched to 60 + 6 * length: the top bar stays at y
            // 313 and the bottom bar follows the slide offset from y 275.
            RenderingEngine.rdrEngine.setMaterialPass(17);
            setVerticess(0, 0, 0, 1f, 0, 0, 0, 10, 0, 1f, 10, 0);
            GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(140, 313, 0),
            rotation,
            new UnityEngine.Vector3(60 + 6 * length, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();

            //bottom        
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(140, 275 + animate, 0),
            rotation,
            new UnityEngine.Vector3(60 + 6 * length, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();
            // Counts only while running; on the home screen Render advances the counter instead
            // once it reaches 130.
            if (GameController.gamePaused == false && GameController.gameOver == false)
                objectiveCounterUp += 1;
        }

        /// <summary>
        /// Bottom completion banner, the mirror of RenderObjectiveUp. Its counter runs down from
        /// 130 (260), so the banner rises in first, rests, then drops out. It shows the past-tense
        /// caption before the "Multiplier reached" line.
        /// </summary>
        public void RenderObjective()
        {
            if (Game.isHomeScreenVisible == true)
            {
                return;
            }
            // The last one or two frames (1 at 30 fps, up to 3 at 60 fps) are skipped so the
            // banner is gone before the counter reaches 0.
            if (objectiveShowCounter < (RenderingEngine.frameRate60 ? 2 : 1) * 2)
                return;

            // Offset below the resting y of 20: (120 - c) * 4 while entering (c = 125 gives -20),
            // 0 while resting, and 4c - 40 while leaving (c = 5 gives -20).
            int animate = 40;
            if (objectiveShowCounter > (RenderingEngine.frameRate60 ? 2 : 1) * 120)
            {
                animate = (120 - objectiveShowCounter / (RenderingEngine.frameRate60 ? 2 : 1)) * 4;
            }
            else if (objectiveShowCounter > (RenderingEngine.frameRate60 ? 2 : 1) * 10)
            {
                animate = 0;
            }
            else
            {
                animate = (objectiveShowCounter * 4 / (RenderingEngine.frameRate60 ? 2 : 1)) - 40;
            }
            setVerticess(0, -20, -0.5f, 1f, -20, -0.5f, 0, 20, -0.5f, 1f, 20, -0.5f);
            // The width floor here is 22 characters.
            int length = objectiveTextPast[objectiveNumberComplete, 0].Length;
            if (length < 22)
                length = 22;
            GameController.setColor(0.9137255f, 0.7372549f, 0.5803922f, 1f);
            RenderingEngine.rdrEngine.setMaterialPass(-1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(150f, 20 + animate, 0),
            rotation,
            new UnityEngine.Vector3(40f + 6 * length, 1f, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(renderColorObject);
            GL.Vertex3(vertices[0].x, vertices[0].y, 0);
            GL.Vertex3(vertices[1].x, vertices[1].y, 0);
            GL.Vertex3(vertices[2].x, vertices[2].y, 0);
            GL.Vertex3(vertices[3].x, vertices[3].y, 0);
            GL.End();

            // From 50 frames up the past-tense caption shows; below 47 it shows "Multiplier
            // reached NX". Frames 47 to 49 keep the previous text.
            if (objectiveShowCounter >= 50 * (RenderingEngine.frameRate60 ? 2 : 1))
            {
                RenderingEngine.rdrEngine.textCanvas[4].text = objectiveTextPast[objectiveNumberComplete, 0];
                RenderingEngine.rdrEngine.textCanvas[4].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (((objectiveTextPast[objectiveNumberComplete, 1] != null ? 20 : 17) + animate)) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[4].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4f * UnityEngine.Screen.height / m_windowHeight, 1);
                lastmultiplierGamedown = -1;
                if (objectiveTextPast[objectiveNumberComplete, 1] != null)
                {
                    RenderingEngine.rdrEngine.textCanvas[5].text = objectiveTextPast[objectiveNumberComplete, 1];
                    RenderingEngine.rdrEngine.textCanvas[5].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (((12 + animate)) * UnityEngine.Screen.height / m_windowHeight), 0);
                    RenderingEngine.rdrEngine.textCanvas[5].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4f * UnityEngine.Screen.height / m_windowHeight, 1);
                }
            }
            else if (objectiveShowCounter < 47 * (RenderingEngine.frameRate60 ? 2 : 1))
            {
                // The multiplier line is rebuilt only when multiplierGame changes; the caption
                // branch above clears the cache so it is rewritten after the caption.
                if (this.lastmultiplierGamedown != multiplierGame)
                {
                    currentmultiplierGamedown = "Multiplier reached " + multiplierGame + "X";
                    this.lastmultiplierGamedown = multiplierGame;
                    RenderingEngine.rdrEngine.textCanvas[4].text = currentmultiplierGamedown;

                }
                RenderingEngine.rdrEngine.textCanvas[4].transform.position = new Vector3(175 * UnityEngine.Screen.width / m_windowWidth, ((17 + animate)) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[4].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.4f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.4f * UnityEngine.Screen.height / m_windowHeight, 1);
            }

            // Bars at fixed y -3 and at 37 + offset, the mirror of the top banner's pair.
            RenderingEngine.rdrEngine.setMaterialPass(17);
            setVerticess(0, 0, 0, 1f, 0, 0, 0, 10, 0, 1f, 10, 0);
            GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(140, -3, 0),
            rotation,
            new UnityEngine.Vector3(60 + 6 * length, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();


            //bottom        
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(140, 37 + animate, 0),
            rotation,
            new UnityEngine.Vector3(60 + 6 * length, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();
            // Counts down only while running; Render stops calling this once the counter reaches
            // 0.
            if (GameController.gamePaused == false && GameController.gameOver == false)
                objectiveShowCounter -= 1;
        }


        /// <summary>
        /// Head-start icon. While it is offered it blinks and is drawn double size at (240, 260);
        /// once taken it is drawn at (240, 280) at 40 units.
        /// </summary>
        public void renderHeadStart()
        {

            // Counted on every call, so blink phase and the 200-call offer window both run in
            // frames spent on this screen.
            headStartShowCounter++;
            // Blink: while not taken, calls 1 to 5, 36 to 40 and so on are skipped, since (counter
            // - 1) % 35 < 5. In the tutorial it is never drawn.
            if (((headStartShowCounter - 1) % 35 < 5 && headStartOn == false) || Game.tutorialOn)
            {
                return;
            }
            RenderingEngine.rdrEngine.setMaterialPass(36);
            GameController.setColor(1, 1, 1, 0.8f);
            setVerticess(-0.5f, -0.5f, -0.5f, 0.5f, -0.5f, -0.5f, -0.5f, 0.5f, -0.5f, 0.5f, 0.5f, -0.5f);
            GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);

            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            // The offered icon spans x 200 to 280 and y 220 to 300, the same box that OnFingerUp
            // accepts as a tap.
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(240, 280 + 20 * ((headStartOn) ? 0 : (-1)), 0),
            rotation,
            new UnityEngine.Vector3(40 * ((headStartOn) ? 1 : 2), 40 * ((headStartOn) ? 1 : 2), 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();

        }
        
        
        /// <summary>
        /// Advances physics one tick, then runs AdjustPositions for the game objects. At 60 fps the
        /// tick is half of timestep, so two calls cover one 1/30 s. The 6 and 2 are Box2D's
        /// velocity and position iteration counts.
        /// </summary>
        public void Step(float time1)
        {
            inStep = true;
            // timestep is 0 while paused, so a paused Step moves nothing in the physics world,
            // although AdjustPositions still runs.
            if (RenderingEngine.frameRate60 == true)
            {
                this.m_world.Step(GameController.timestep / 2f, 6, 2);
            }
            else
                this.m_world.Step(GameController.timestep, 6, 2);
            // inStep is true only during m_world.Step, so code reached from the contact listener
            // can tell it is inside the solver.
            inStep = false;
            AdjustPositions();
        }
        /// <summary>
        /// Static so that callbacks without a controller reference can read it.
        /// </summary>
        public static bool inStep = false;
        
        /// <summary>
        /// Per-step update. Each list retires destroyed objects (destroyBody then remove) and
        /// advances the rest. Ramps and background sets are replaced as they retire. After
        /// everything has moved, the spawners and checkObjective run against the new hero position.
        /// </summary>
        public void AdjustPositions()
        {
            {
                // Removing at i and then i-- keeps the loop from skipping the element that shifts
                // into slot i.
                for(int i=0;i<rampSetList.Count;i++)
                {
                    if (rampSetList[i].destroyed == true)
                    {
                        rampSetList[i].destroyBody();
                        rampSetList.RemoveAt(i);
                        i--;
                        // With three ramps left in the group, the next group's type is chosen.
                        // Groups 0 and 1 keep the background type. Group 2 forces 1, group 6
                        // forces 2, groups 3 to 5 draw 0 or 1, and group 7 on draws 0 to 2.
                        // currentTypeLayer2 follows, so new layer-2 sets match.
                        if(this.numSameTypeRamps ==3)
                        {
                            if(this.rampGroupSetCount<2)
                            {
                                newTypeLayer = this.currentTypeLayer2;
                            }

                            else if (this.rampGroupSetCount >=2)
                            {
                                
                                
                                if (this.rampGroupSetCount == 2)
                                {
                                    newTypeLayer = 1;
                                }
                                else if (this.rampGroupSetCount == 6)
                                {
                                    newTypeLayer = 2;
                                }
                                else if (this.rampGroupSetCount < 6)
                                {
                                    newTypeLayer = Common.rand.Next() % 2;
                                }
                                else
                                {
                                    newTypeLayer = Common.rand.Next() % 3;
                                }
                                this.currentTypeLayer2 = newTypeLayer;
                            }
                        }
                        
                        // When the group is used up, the group count rises and a new length is
                        // drawn: 12 + 0..2 for groups up to 4, then 12 - 0..2. The new group's
                        // ramps then use newTypeLayer.
                        if(this.numSameTypeRamps == 0)
                        {
                            this.rampGroupSetCount++;
                            this.numSameTypeRamps = 12+(this.rampGroupSetCount<=4?1: -1) * (Common.rand.Next() % 3);
                            if(this.numSameTypeRamps<6)
                            {
                                this.numSameTypeRamps = 6;
                            }
                            this.currentTypeLayer1 = newTypeLayer;

                        }
                        // getRampNo sees rampSetNum before the increment, so its cases name the
                        // ramp before the one being created: case 7 shapes ramp 8.
                        int rampNo = this.getRampNo();
                        RampSet rmSet1 = new RampSet(ref this.m_world, ++this.rampSetNum,
                            this.currentTypeLayer1 * 20 + rampNo);
                        rampSetList.Add(rmSet1);
                        // Enemy parameters are refreshed on every fourth ramp (4, 8, 12, ...) from
                        // the hero's current x.
                        if (this.rampSetNum % 4 == 0)
                        {
                            this.setEnemyParameters();
                        }
                        // The group countdown is paused for the scripted tutorial ramps and
                        // resumes once rampSetNum passes 26.
                        if (Game.tutorialOn == false || (Game.tutorialOn && this.rampSetNum > TUTORIAL_COUNT_MAX))
                        {
                            this.numSameTypeRamps--;
                        }
                    }
                    else
                    {
                        rampSetList[i].AdjustPositions();
                    }

                }
                // Shots, knives, ropes, powers and effects all follow the same retire-or-advance
                // pattern.
                for(int i=0;i<bulletList.Count;i++)
                {
                    if (bulletList[i].destroyed == true)
                    {
                        bulletList[i].destroyBody();
                        bulletList.RemoveAt(i);
                        i--;
                        
                    }
                    else
                    {
                        bulletList[i].AdjustPositions();
                    }
                }
                for (int i = 0; i < knifeList.Count; i++)
                {
                    if (knifeList[i].destroyed == true)
                    {
                        knifeList[i].destroyBody();
                        knifeList.RemoveAt(i);
                        i--;

                    }
                    else
                    {
                        knifeList[i].AdjustPositions();
                    }
                }
                for (int i = 0; i < ropeList.Count; i++)
                {
                    if (ropeList[i].destroyed == true)
                    {
                        ropeList[i].destroyBody();
                        ropeList.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        ropeList[i].AdjustPositions();
                    }
                }
                for (int i = 0; i < powerList.Count; i++)
                {
                    if (powerList[i].destroyed == true)
                    {
                         powerList[i].destroyBody();
                        powerList.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        powerList[i].AdjustPositions();
                    }
                }
                for (int i = 0; i < effectsList.Count; i++)
                {
                    if (effectsList[i].destroyed == true)
                    {
                        effectsList[i].destroyBody();
                        effectsList.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        effectsList[i].AdjustPositions();
                    }
                }



                // Birds and crackers go back to their pools on retirement and are not destroyed,
                // so the five of each built in InitializePools are reused.
                for (int j = 0; j < birdList.Count; j++)
                {
                    if (birdList[j].destroyed == true)
                    {
                        birdListPool.Add(birdList[j]);
                        birdList.RemoveAt(j);
                        j--;
                    }
                    else
                    {
                        birdList[j].AdjustPositions();
                    }
                }

                // When the flock is empty, 0 to 4 birds are re-initialised from the pool; a draw
                // of 0 waits for a later step.
                if (birdList.Count == 0)
                {
                    int counter = Common.rand.Next() % 5;
                    for (int j = 0; j < counter; j++)
                    {
                        if (birdListPool.Count > 0)
                        {
                            birdListPool.ElementAt(0).init(ref this.m_world);
                            birdList.Add(birdListPool.ElementAt(0));
                            birdListPool.RemoveAt(0);
                        }
                    }
                }
                // Retired crackers return to the pool. Active ones are not advanced here; only
                // Render draws them.
                for (int j = 0; j < crackerList.Count; j++)
                {
                    if (crackerList[j].destroyed == true)
                    {
                        crackerListPool.Add(crackerList[j]);
                        crackerList.RemoveAt(j);
                        j--;
                    }
                }
                // Spawn chance is 1 in 100*(active+1), capped at five active and needing a spare
                // in the pool; the new cracker is placed like the pool's first ones.
                if ((Common.rand.Next() % (100*(crackerList.Count+1)) )== 0 && crackerList.Count < 5 && (crackerListPool.Count > 0))
                {
                    createB2Vec2.x = (gameInstance.hero.m_centre.x - gameInstance.hero.m_dimensions.x / 6 - gameInstance.hero.initialX) * (1 / Common.PTM_RATIO) + 10 + Common.rand.Next() % 460;
                    createB2Vec2.y = 260 + Common.rand.Next() % 50;
                    crackerListPool.ElementAt(0).init(ref this.m_world, createB2Vec2);
                    crackerList.Add(crackerListPool.ElementAt(0));
                    crackerListPool.RemoveAt(0);
                }
                // Pursuers and front enemies are updated separately; retired ones are destroyed,
                // not pooled.
                for (int i = 0; i < enemyListBack.Count; i++)
                {
                    if (enemyListBack[i].destroyed == true)
                    {
                        enemyListBack[i].destroyBody();
                        enemyListBack.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        enemyListBack[i].AdjustPositions();
                    }
                }
               
               
                for (int i = 0; i < enemyListFront.Count; i++)
                {
                    if (enemyListFront[i].destroyed == true)
                    {
                        enemyListFront[i].destroyBody();
                        enemyListFront.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        enemyListFront[i].AdjustPositions();
                    }
                }
               
                // Every retired layer-2 set is replaced by a new one appended at the end, so the
                // count stays at three. The replacement is reached later in this same pass and
                // advanced too.
                for (int i = 0; i < backgroundObjectSetLayer2List.Count; i++)
                {
                    if (backgroundObjectSetLayer2List[i].destroyed == true)
                    {
                        backgroundObjectSetLayer2List[i].destroyBody();
                        backgroundObjectSetLayer2List.RemoveAt(i);
                        // Its type comes from getBackgroundObjectSet2Num, so it follows
                        // currentTypeLayer2.
                        BackgroundObjectSet bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer2Num, getBackgroundObjectSet2Num());
                        backgroundObjectSetLayer2List.Add(bObSet);
                        i--;
                    }
                    else
                    {
                        backgroundObjectSetLayer2List[i].AdjustPositions();
                    }

                }
                // Layer 3 exists only on non-mobile builds; replacements take a random type 0 to
                // 4.
                if (RenderingEngine.mobileTrue == false)
                {
                    for (int i = 0; i < backgroundObjectSetLayer3List.Count; i++)
                    {
                        if (backgroundObjectSetLayer3List[i].destroyed == true)
                        {
                            backgroundObjectSetLayer3List[i].destroyBody();
                            backgroundObjectSetLayer3List.RemoveAt(i);
                            BackgroundObjectSet bObSet = new BackgroundObjectSet(ref this.m_world, ++this.backgroundObjectSetLayer3Num, (Common.rand.Next() % 5));
                            backgroundObjectSetLayer3List.Add(bObSet);
                            i--;
                        }
                        else
                        {
                            backgroundObjectSetLayer3List[i].AdjustPositions();
                        }
                    }
                }
                for (int i = 0; i < laserLightList.Count; i++)
                {
                    if (laserLightList[i].destroyed == true)
                    {
                        laserLightList[i].destroyBody();
                        laserLightList.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        laserLightList[i].AdjustPositions();
                    }
                }
                // The hero moves after everything except jewels, so jewels update against its new
                // position.
                hero.AdjustPositions();

                for (int j = 0; j < jewelList.Count; j++)
                {
                    if (jewelList[j].destroyed == true)
                    {
                        jewelList[j].destroyBody();
                        jewelList.RemoveAt(j);
                        j--;
                    }
                    else
                    {
                        jewelList[j].AdjustPositions();
                    }
                }
            }
            // Spawning and objective checks run last, reading counters and the hero position as
            // left by this step.
            enemyCreate();
            createCoinShapes();
            createPower();
            checkObjective();

        }
        /// <summary>
        /// Picks a layer-2 background type 0 to 9 that differs from the previous pick and returns 5
        /// + currentTypeLayer2 * 10 + pick. With a previous pick of 4, a draw of 4 becomes 5; with
        /// layer type 1 that returns 20.
        /// </summary>
        public int getBackgroundObjectSet2Num()
        {
            int val = Common.rand.Next() % 10;
            // A repeat is bumped by one, and % 10 wraps 9 to 0, so two picks in a row always
            // differ.
            if (val == this.prevBackgroundObjectSet2Type)
            {
                val++;
            }
            this.prevBackgroundObjectSet2Type = (val % 10);
            return 5 + this.currentTypeLayer2 * 10 + this.prevBackgroundObjectSet2Type;
        }
        /// <summary>
        /// Spawns enemies from two countdowns: a pursuer behind the hero (kids mode off only) and
        /// an enemy ahead. Both draw their shape, speed and next delay from enemyParameters.
        /// </summary>
        public void enemyCreate()
        {
            // No timed enemies during the scripted tutorial; getRampNo places those enemies
            // itself.
            if (Game.tutorialOn && this.rampSetNum < TUTORIAL_COUNT_MAX)
            {
                return;
            }
            // Both countdowns fall by 3 per step, so a delay of 600 lasts 200 steps.
            this.startingEnemyCreated -= 3;
            this.endingEnemyCreated -= 3;
            // Pursuer: created 20 units behind the hero's offset from its start, at height 360,
            // with type enemyParameters[0, 0] and speed originalSpeed + 0.8, so it gains on a hero
            // at original speed.
            if (this.endingEnemyCreated <= 0 && Game.kidsModeEnabled==0 )
            {
                // Size: code 1 is always big, code 3 is big two times in three (Next() % 3 < 2);
                // other codes are small.
                bool bigNotSmall = (enemyParameters[0, 3] == 1 || (enemyParameters[0, 3] == 3 && ((Common.rand.Next() % 3) < 2)));
                createB2Vec2.x = hero.m_centre.x - hero.initialX - 20;
                createB2Vec2.y = 360;
                Enemy enemy1 = new Enemy(ref this.m_world, createB2Vec2,
                true, 0, enemyParameters[0, 0],hero.originalSpeed + 0.8f,bigNotSmall);
                this.enemyListBack.Add(enemy1);

                // Next pursuer delay is (base + 0..599) * 2. A base of 250 with a draw of 100
                // gives 700, about 234 steps at 3 per step.
                this.endingEnemyCreated = (enemyParameters[0, 4] + (Common.rand.Next() % 600 + (Game.kidsModeEnabled == 0 ? 0 : 860)))*2;
            }
            // Front enemy: type, direction, speed and size are drawn, then it is placed ahead of
            // the hero.
            if (this.startingEnemyCreated <= 0)
            {
                int enemyType = 2;
                // Type code mapping: 1, 2 and 3 give types 0, 1 and 2; 4 gives 0 or 1; 5 gives 1
                // or 2; 6 gives 0 or 2; 7 gives 0 to 4 clamped below. Any other code keeps the
                // default 2.
                switch (enemyParameters[1, 0])
                {
                    case 1:
                        enemyType = 0;
                        break;
                    case 2:
                        enemyType = 1;
                        break;
                    case 3:
                        enemyType = 2;
                        break;
                    case 4:
                        {
                            enemyType = Common.rand.Next() % 2;
                            break;
                        }
                    case 5:
                        {
                            enemyType = Common.rand.Next() % 2 + 1;
                            break;
                        }
                    case 6:
                        {
                            enemyType = (Common.rand.Next() % 2 == 0) ? 0 : 2;
                            break;
                        }
                    case 7:
                        {
                            enemyType = Common.rand.Next() % 5;
                            break;
                        }
                }
                // The clamp turns draws 3 and 4 from code 7 into type 2, so code 7 yields type 2
                // three times in five.
                if (enemyType > 2)
                    enemyType = 2;
                // Direction: code 1 is always straightNotBack, code 3 half the time (Next() % 4 <
                // 2); other codes are not.
                bool straightNotBack = ((enemyParameters[1, 2] == 1) || ((enemyParameters[1, 2] == 3) && ((Common.rand.Next() % 4) < 2)) ? true : false);
                float speed = 0;
                // Front-enemy speed: a random value bounded by the hero's speed, then raised to a
                // floor of 4 (6 when straightNotBack) plus half of enemyParameters[1, 1]. With
                // enemyParameters[1, 1] = 3 the floors are 5.5 and 7.5.
                speed = !straightNotBack ? Common.rand.Next((int)(hero.currentSpeed < 1 ? 1 : hero.currentSpeed) - 4) + 1 :
                    (Common.rand.Next() % ((int)(hero.currentSpeed - 1) > 0 ? (int)hero.currentSpeed  - 1 : 1) + 1);
                // With currentSpeed 12 and straightNotBack false, Next(8) + 1 gives 1 to 8; with
                // enemyParameters[1, 1] = 2 any draw below 5 becomes 5.
                if (!straightNotBack && speed < 4 + enemyParameters[1, 1] * 0.5)
                {
                    speed = 4 +(float)( enemyParameters[1, 1] * 0.5);
                }
                if (straightNotBack && speed < 6 + enemyParameters[1, 1] * 0.5)
                {
                    speed = 6 + (float)(enemyParameters[1, 1] * 0.5);
                }
                // Size uses the same rule as the pursuer but reads row 1's code.
                bool bigNotSmall = (enemyParameters[1, 3] == 1 || ((enemyParameters[1, 3] == 3) && ((Common.rand.Next() % 3) < 2)) ? true : false);
                // straightNotBack enemies appear enemyParameters[1, 5] ahead of the hero; the
                // others appear 200 further out.
                createB2Vec2.x = hero.m_centre.x + (straightNotBack ? (enemyParameters[1, 5]) : (200 + enemyParameters[1, 5]));
                createB2Vec2.y = 360;
                Enemy enemy1 = new Enemy(ref this.m_world, createB2Vec2,
                straightNotBack, 0, enemyType, speed, bigNotSmall);
                this.enemyListFront.Add(enemy1);

                // Next front enemy delay is (base + 0..19) * 2. A base of 180 with a draw of 10
                // gives 380, about 127 steps.
                this.startingEnemyCreated = (enemyParameters[1, 4] + (Common.rand.Next() % 20 + (Game.kidsModeEnabled == 0 ? 0 : 30))) * 2  ;
            }
        }
        /// <summary>
        /// Turns a top-left-origin pixel rectangle {x, y, w, h} on a 512 sheet into eight floats in
        /// slot index: left-bottom, right-bottom, left-top, right-top. For {1, 1, 218, 252}: u runs
        /// 1/512 to 219/512, v runs 259/512 to 511/512. It returns the slot index unchanged so
        /// callers can record it.
        /// </summary>
        public int setLayer3TextureIndices(int index, ref int[] p)
        {
            float size = 512;
            float size1 = 512;
            // Slot index * 8 addresses the slot; the caller must keep index below 50 for the
            // 400-float array.
            layer3TextureIndices[index * 8] = (float)(p[0]) / size;
            layer3TextureIndices[index * 8 + 1] = (size1 - (p[1] + p[3])) / size1;
            layer3TextureIndices[index * 8 + 2] = (float)(p[0] + p[2]) / size;
            layer3TextureIndices[index * 8 + 3] = (size1 - (p[1] + p[3])) / size1;
            layer3TextureIndices[index * 8 + 4] = (float)(p[0]) / size;
            layer3TextureIndices[index * 8 + 5] = (size1 - (p[1])) / size1;
            layer3TextureIndices[index * 8 + 6] = (float)(p[0] + p[2]) / size;
            layer3TextureIndices[index * 8 + 7] = (size1 - (p[1])) / size1;
            return index;
        }
        /// <summary>
        /// Fills the UV table once per controller and maps each sprite id to its slot in call
        /// order. Id 103 gets slot 0, 119 slot 1, 121 slot 2, and so on, 48 slots in all.
        /// </summary>
        public void setupLayer3TexCoords()
        {
            // 400 floats give room for 50 slots; 48 are used below.
            layer3TextureIndices = new float[400];
            int index = 0;
            this.layer3TextCoordsSet = true;
            // Ids in the 100s name layer-1 rectangles, the 200s layer 2 and the 300s layer 3; gaps
            // in the numbering, such as 104 to 118, are not registered.
            this.layer3TexCoords[103] = this.setLayer3TextureIndices(index++, ref layer1Path3Rect);
            this.layer3TexCoords[119] = this.setLayer3TextureIndices(index++, ref layer1BarrierUp4Rect);
            this.layer3TexCoords[121] = this.setLayer3TextureIndices(index++, ref layer1Obj1Rect);
            this.layer3TexCoords[122] = this.setLayer3TextureIndices(index++, ref layer1Obj2Rect);
            this.layer3TexCoords[123] = this.setLayer3TextureIndices(index++, ref layer1Obj3Rect);
            this.layer3TexCoords[124] = this.setLayer3TextureIndices(index++, ref layer1Obj4Rect);
            this.layer3TexCoords[125] = this.setLayer3TextureIndices(index++, ref layer1Obj5Rect);
            this.layer3TexCoords[126] = this.setLayer3TextureIndices(index++, ref layer1Obj6Rect);
            this.layer3TexCoords[127] = this.setLayer3TextureIndices(index++, ref layer1Obj7Rect);
            this.layer3TexCoords[128] = this.setLayer3TextureIndices(index++, ref layer1Obj8Rect);
            this.layer3TexCoords[129] = this.setLayer3TextureIndices(index++, ref layer1Obj9Rect);
            this.layer3TexCoords[130] = this.setLayer3TextureIndices(index++, ref layer1Obj10Rect);
            this.layer3TexCoords[131] = this.setLayer3TextureIndices(index++, ref layer1Obj11Rect);
            this.layer3TexCoords[132] = this.setLayer3TextureIndices(index++, ref layer1Obj12Rect);
            this.layer3TexCoords[133] = this.setLayer3TextureIndices(index++, ref layer1Obj13Rect);
            this.layer3TexCoords[134] = this.setLayer3TextureIndices(index++, ref layer1Obj14Rect);
            this.layer3TexCoords[135] = this.setLayer3TextureIndices(index++, ref layer1Obj15Rect);
            this.layer3TexCoords[136] = this.setLayer3TextureIndices(index++, ref layer1Obj16Rect);
            this.layer3TexCoords[137] = this.setLayer3TextureIndices(index++, ref layer1Obj17Rect);
            this.layer3TexCoords[138] = this.setLayer3TextureIndices(index++, ref layer1Obj18Rect);
            this.layer3TexCoords[139] = this.setLayer3TextureIndices(index++, ref layer1Obj19Rect);

            this.layer3TexCoords[201] = this.setLayer3TextureIndices(index++, ref layer2Obj1Rect);
            this.layer3TexCoords[202] = this.setLayer3TextureIndices(index++, ref layer2Obj2Rect);
            this.layer3TexCoords[203] = this.setLayer3TextureIndices(index++, ref layer2Obj3Rect);
            this.layer3TexCoords[204] = this.setLayer3TextureIndices(index++, ref layer2Obj4Rect);
            this.layer3TexCoords[205] = this.setLayer3TextureIndices(index++, ref layer2Obj5Rect);
            this.layer3TexCoords[206] = this.setLayer3TextureIndices(index++, ref layer2Obj6Rect);
            this.layer3TexCoords[207] = this.setLayer3TextureIndices(index++, ref layer2Obj7Rect);
            this.layer3TexCoords[208] = this.setLayer3TextureIndices(index++, ref layer2Obj8Rect);

            this.layer3TexCoords[209] = this.setLayer3TextureIndices(index++, ref layer2Obj9Rect);
            this.layer3TexCoords[210] = this.setLayer3TextureIndices(index++, ref layer2Obj10Rect);
            this.layer3TexCoords[211] = this.setLayer3TextureIndices(index++, ref layer2Obj11Rect);
            this.layer3TexCoords[212] = this.setLayer3TextureIndices(index++, ref layer2Obj12Rect);
            this.layer3TexCoords[213] = this.setLayer3TextureIndices(index++, ref layer2Obj13Rect);
            this.layer3TexCoords[214] = this.setLayer3TextureIndices(index++, ref layer2Obj14Rect);
            this.layer3TexCoords[215] = this.setLayer3TextureIndices(index++, ref layer2Obj15Rect);
            this.layer3TexCoords[216] = this.setLayer3TextureIndices(index++, ref layer2Obj16Rect);

            this.layer3TexCoords[217] = this.setLayer3TextureIndices(index++, ref layer2Obj17Rect);
            this.layer3TexCoords[218] = this.setLayer3TextureIndices(index++, ref layer2Obj18Rect);
            this.layer3TexCoords[219] = this.setLayer3TextureIndices(index++, ref layer2Obj19Rect);
            this.layer3TexCoords[220] = this.setLayer3TextureIndices(index++, ref layer2Obj20Rect);
            this.layer3TexCoords[221] = this.setLayer3TextureIndices(index++, ref layer2Obj21Rect);

            this.layer3TexCoords[301] = this.setLayer3TextureIndices(index++, ref layer3Obj1Rect);
            this.layer3TexCoords[302] = this.setLayer3TextureIndices(index++, ref layer3Obj2Rect);
            this.layer3TexCoords[303] = this.setLayer3TextureIndices(index++, ref layer3Obj3Rect);
            this.layer3TexCoords[304] = this.setLayer3TextureIndices(index++, ref layer3Obj4Rect);
            this.layer3TexCoords[305] = this.setLayer3TextureIndices(index++, ref layer3Obj5Rect);
            this.layer3TexCoords[306] = this.setLayer3TextureIndices(index++, ref layer3Obj6Rect);
           
        }
        /// <summary>
        /// Chooses the ramp number added to currentTypeLayer1 * 20. The tutorial follows a fixed
        /// script per ramp. Otherwise queued numbers come first, then a draw that depends on the
        /// group count and on rampSetNum. Numbers above 14 are deferred by one ramp.
        /// </summary>
        public int getRampNo()
        {
            int val = 0;
            // Each scripted ramp resets the tutorial frame counters, so RenderTutorial's timings
            // count from the moment this ramp is generated.
            if (Game.tutorialOn && this.rampSetNum < TUTORIAL_COUNT_MAX)
            {
                tutorialRenderCount = 0;
                tutItemCounter = 0;
                // Cases use the rampSetNum before the increment. The script alternates plain ramps
                // 0 to 4 with ramps 5 and 6 (cases 3 and 5) and 10 and 11 (cases 10 and 11). Cases
                // 7, 13, 16, 18 and 22 also place enemies. Unlisted values return 0.
                switch (this.rampSetNum)
                {
                    case 2:
                        return (Common.rand.Next() % 5);
                        

                    case 3:
                        return (5 + Common.rand.Next() % 2);

                    case 4:
                        return (Common.rand.Next() % 5);
                        
                    case 5:
                        return (5 + Common.rand.Next() % 2);

                    case 6:
                        return (Common.rand.Next() % 5);

                    // Fixed-position front enemies with type 0 and speed 0 are placed at x 3560
                    // (height 200), 6060 and 7500 (height 360).
                    case 7:
                        createB2Vec2.x = (float)3560;
                        createB2Vec2.y = (float)200;
                        Enemy enemy1 = new Enemy(ref this.m_world, createB2Vec2,
                           true, 0, 0, 0,
                            true);
                        this.enemyListFront.Add(enemy1);
                        return (Common.rand.Next() % 5);

                    case 8:
                        return (Common.rand.Next() % 5);
                        
                    case 9:
                        return (Common.rand.Next() % 5);
                        

                    case 10:
                        return (10 + Common.rand.Next() % 2);

                    

                    case 11:
                        return (10 + Common.rand.Next() % 2);

                    case 12:
                        return (Common.rand.Next() % 5);

                    case 13:
                        createB2Vec2.x = (float)6060;
                        createB2Vec2.y = (float)360;
                        Enemy enemy2 = new Enemy(ref this.m_world, createB2Vec2,
                           true, 0, 0, 0,
                            true);
                        this.enemyListFront.Add(enemy2);
                        return (Common.rand.Next() % 5);

                    case 14:
                        return (Common.rand.Next() % 5);
                        
                    case 15:
                        return (Common.rand.Next() % 5);

                    case 16:
                        createB2Vec2.x = (float)7500;
                        createB2Vec2.y = (float)360;
                        Enemy enemy3 = new Enemy(ref this.m_world, createB2Vec2,
                           true, 0, 0, 0,
                            true);
                        this.enemyListFront.Add(enemy3);
                        return (Common.rand.Next() % 5);

                    case 17:
                        return (Common.rand.Next() % 5);
                        
                    // A type-2 pursuer starts 30 units behind the hero's offset, 0.5 faster than
                    // the hero's current speed.
                    case 18:
                        createB2Vec2.x = hero.m_centre.x - hero.initialX - 30;
                        createB2Vec2.y = 360;
                        Enemy enemy4 = new Enemy(ref this.m_world, createB2Vec2,
                        true, 0, 2, hero.currentSpeed + 0.5f,
                            true);
                        this.enemyListBack.Add(enemy4);
                        return (Common.rand.Next() % 5);

                    case 19:
                        return (Common.rand.Next() % 5);

                    case 20:
                        return (Common.rand.Next() % 5);
                        
                    case 21:
                        return (Common.rand.Next() % 5);
                        

                    case 22:
                        createB2Vec2.x = hero.m_centre.x - hero.initialX - 20;
                        // 232 above the ground's top, so it has landed when the arrow to shoot
                        // back shows.
                        createB2Vec2.y = 256;
                        Enemy enemy6 = new Enemy(ref this.m_world, createB2Vec2,
                       true, 0, 2, hero.currentSpeed+1,
                            false);
                        this.enemyListFront.Add(enemy6);
                        return (Common.rand.Next() % 5);

                    case 23:
                        return (Common.rand.Next() % 5);

                    case 24:
                        return (Common.rand.Next() % 5);

                    case 25:
                        return (Common.rand.Next() % 5);

                    default:
                        return val;
                }
               
            }
            // The last ramp of a group is 19, and a ramp 1 to 4 is queued to follow it.
            if (this.numSameTypeRamps == 1)
            {
                this.postSelectedRampNo = Common.rand.Next() % 4+1;
                return 19;
            }
            // A queued number from a group end or a deferred high number is served before any new
            // draw; postSelectedRampNo is checked first.
            if (this.postSelectedRampNo > 0)
            {
                val = this.postSelectedRampNo;
                this.postSelectedRampNo = 0;
                return val;
            }
            if (this.prevSelectedRampNo > 0)
            {
                val = this.prevSelectedRampNo;
                this.prevSelectedRampNo = 0;
                return val;
            }
            // First two groups: even ramp numbers give 0 to 4. Odd ones give 5 to 9 in group 0 and
            // 10 to 14 in group 1, with one chance in five of the other band.
            if (this.rampGroupSetCount < 2)
            {
                if (this.rampSetNum % 2 == 0)
                {
                    val = Common.rand.Next() % 5;
                }
                else if (this.rampGroupSetCount == 0)
                {
                    val = 5 + Common.rand.Next() % 5;
                    if (Common.rand.Next() % 5 == 0)
                    {
                        val = 10 + Common.rand.Next() % 5;
                    }
                }
                else
                {
                    val = 10 + Common.rand.Next() % 5;
                    if (Common.rand.Next() % 5 == 0)
                    {
                        val = 5 + Common.rand.Next() % 5;
                    }
                }
            }
            else if (this.rampGroupSetCount >= 2 && this.rampGroupSetCount < 5)
            {
                // Groups 2 to 4: even ramp numbers give 0 to 4; odd ones give 15 to 18 in group 2,
                // 5 to 9 in group 3, 10 to 14 in group 4.
                if (this.rampSetNum % 2 == 0)
                {
                    val = Common.rand.Next() % 5;
                }
                else if (this.rampGroupSetCount == 2)
                {
                    val = 15 + Common.rand.Next() % 4;
                }
                else if (this.rampGroupSetCount == 3)
                {
                    val = 5 + Common.rand.Next() % 5;
                }
                else
                {
                    val = 10 + Common.rand.Next() % 5;
                }
            }
            // Groups 5 to 7 use every third ramp number (rampSetNum % 3 == 0) for 0 to 4, with the
            // same bands as groups 2 to 4.
            if (this.rampGroupSetCount >= 5 && this.rampGroupSetCount < 8)
            {
                if (this.rampSetNum % 3 == 0)
                {
                    val = Common.rand.Next() % 5;
                }
                else if (this.rampGroupSetCount == 5)
                {
                    val = 15 + Common.rand.Next() % 4;
                }
                else if (this.rampGroupSetCount == 6)
                {
                    val = 5 + Common.rand.Next() % 5;
                }
                else
                {
                    val = 10 + Common.rand.Next() % 5;
                }
            }
            else if (this.rampGroupSetCount >= 8)
            {
                // From group 8 on, any of 5 to 18.
                val = 5 + Common.rand.Next() % 14;
            }
            // Numbers 15 to 18 are deferred: a 0 to 4 ramp is returned now and the high number on
            // the next call. For example, 16 drawn now returns 3 now and 16 next.
            if (val > 14)
            {
                this.prevSelectedRampNo = val;
                val = Common.rand.Next() % 5;
            }
            return val;
        }
        /// <summary>
        /// Turns a finger move into one swipe per touch. It checks vertical first (jump or slide,
        /// depending on the hero's rope, contact and state), then horizontal (queue a shot left or
        /// right). A swipe with no usable action is cleared so a later move can try again.
        /// </summary>
        public void OnFingerMove(float oldLocationX, float oldLocationY, float newLocationX, float newLocationY)
        {
            // After a horizontal swipe the rest of the touch is ignored until OnFingerDown resets
            // the flags.
            if (swipeDownRightLeftDone)
            {
                return;
            }
            
            // Absolute distances moved along each axis.
            float diffX = ((newLocationX - oldLocationX) > 0 ? (newLocationX - oldLocationX) : (oldLocationX - newLocationX));
            float diffY = ((newLocationY - oldLocationY) > 0 ? (newLocationY - oldLocationY) : (oldLocationY - newLocationY));
            // Vertical when dy exceeds 0.6 dx: dx 10 with dy 7 counts as vertical (7 > 6), dy 5
            // does not.
            if (diffY > (diffX * 0.6f))
            {
                // A vertical swipe already handled in this touch blocks further vertical moves.
                if (swipe)
                    return;
                touchStartY = newLocationY;
                
                // A decrease in the y coordinate counts as up.
                if (newLocationY - oldLocationY < 0)
                {
                    swipeUp = true;
                  
                }
                else
                {
                    swipeDown = true;
                  
                }
            }
            else
            {
                // After a vertical swipe, a horizontal move still counts only if it is nearly
                // flat, with dy at or below 0.2 dx.
                if ((swipeDown || swipeUp) && (((float)(diffX * 0.2)) < diffY))
                    return;
                touchStartX = newLocationX;
                if (newLocationX - oldLocationX >0)
                {
                    swipeRight = true;
                 
                }
                else
                {
                    swipeLeft = true;
                 
                }
                // Horizontal swipes end the touch's input; vertical ones leave later horizontal
                // moves possible.
                swipeDownRightLeftDone = true;
            }
            // Marks a direction as handled; the no-action branches below clear it again.
            swipe = true;
            if (swipeUp)
            {
                // Up while on a rope: jump, then unlink rope and hero from each other and reset
                // the hero's counter.
                if (hero.holdingRope==true && hero.gmRope!=null)
                {
                  
                    this.hero.startJump();
                   
                    this.hero.gmRope.holdingHero = false;
                    this.hero.gmRope = null;
                    this.hero.holdingRope = false;
                    gameInstance.hero.counter = 0;
                }
                else if (this.hero.numberInContact != 0 && !hero.sliding)
                {
                    // Grounded and not sliding: jump at once. Mid-slide, the state switch to
                    // slideToJump waits until the slide has run 6 frames (sliding) or 4 frames
                    // (slid).
                    this.hero.startJump();
                    
                }
                else if (hero.state == (int)states.sliding_i && hero.counter > 6)
                {

                    // The state change is queued in changeState and left to the hero to apply.
                    hero.changeState = (int)states.slideToJump_i;
                }
                else if (this.hero.state == (int)states.slid_i && this.hero.counter > 4)
                {
                    
                    hero.changeState = (int)states.slideToJump_i;
                }
                else if (hero.state == (int)states.holdingRope_i && hero.holdingRope == false)
                {
                    hero.changeState = (int)states.slideToJump_i;
                }
                else if (!swipeLeft && !swipeRight)
                {
                    // Nothing could be done, and with no horizontal swipe pending the flags are
                    // cleared so another move of the same touch can try again.
                    swipe = false;
                    swipeUp = false;
                }
            }
            else if (swipeDown)
            {
                // Down while on a rope drops the hero: rope links and ground contact are cleared
                // and the counter resets.
                if (hero.holdingRope == true && hero.gmRope != null)
                {
                    
                    this.hero.gmRope.holdingHero = false;
                    this.hero.gmRope = null;
                    this.hero.holdingRope = false;
                    this.hero.m_contacting = false;
                    this.hero.numberInContact = 0;
                    gameInstance.hero.counter = 0;
                }
                else if (this.hero.numberInContact != 0 && this.hero.state != (int)states.slid_i)
                {
                    // Grounded and not already slid: switch into a slide; in other states the same
                    // switch is gated by the slide counters as for up.
                    hero.changeState = (int)states.jumpToSlide_i;
                   
                }
                else if (hero.state == (int)states.sliding_i && hero.counter > 6)
                {
                    hero.changeState = (int)states.jumpToSlide_i;
                  
                }
                else if (this.hero.state == (int)states.slid_i && this.hero.counter > 4)
                {
                    hero.changeState = (int)states.jumpToSlide_i;
                  
                }
                else if (hero.state == (int)states.holdingRope_i && hero.holdingRope == false)
                {
                    hero.changeState = (int)states.jumpToSlide_i;
                }
                else if (!swipeLeft && !swipeRight)
                {
                    swipe = false;
                    swipeDown = false;
                }
            }

            // Shots spawn 10 units to the side of the hero's centre, 10 below the top of its body;
            // a hero standing on the ground gets an extra height/4 + 15. A laser is moved another
            // 20 outward.
            if (swipeLeft)
            {
                // Both directions share the same single pending shot, so a second swipe before
                // Render runs overwrites the first.
                swipeB2Vec2.x = this.hero.m_centre.x - 10;
                swipeB2Vec2.y = this.hero.m_centre.y + hero.m_dimensions.y / 2 - 10;
                if (!hero.sliding && hero.numberInContact > 0)
                {
                    swipeB2Vec2.y += (hero.m_dimensions.y / 4 + 5+10);
                }
                // Direction false means left and true means right; Render uses it to pick the
                // angle 180 or 0.
                bulletdirection = false;
                bulletConstruct = true;
                if (powerNumber % 11 == 0)
                {
                    swipeB2Vec2.x = swipeB2Vec2.x - 20;
                    bulletPosition.x = swipeB2Vec2.x;
                    bulletPosition.y = swipeB2Vec2.y;
                }
                else
                {
                    bulletPosition.x = swipeB2Vec2.x;
                    bulletPosition.y = swipeB2Vec2.y;
                }
                hero.showGunCounter = 5;
                hero.showGun = true;
                hero.heroLeftShoot = true;
                hero.lastBulletImagePositionShown = 0;


            }
            else if (swipeRight)
            {
                swipeB2Vec2.x = this.hero.m_centre.x + 10;
                swipeB2Vec2.y = this.hero.m_centre.y + hero.m_dimensions.y / 2 - 10;
                if (!hero.sliding && hero.numberInContact > 0)
                {
                    swipeB2Vec2.y += (hero.m_dimensions.y / 4 + 5+10);
                }
                bulletdirection = true;
                bulletConstruct = true;
                if (powerNumber % 11 == 0)
                {
                    swipeB2Vec2.x = swipeB2Vec2.x + 20;
                    bulletPosition.x = swipeB2Vec2.x;
                    bulletPosition.y = swipeB2Vec2.y;
                }
                else
                {
                    bulletPosition.x = swipeB2Vec2.x;
                    bulletPosition.y = swipeB2Vec2.y;
                }
                hero.showGunCounter = 5;
                hero.showGun = true;
                hero.heroLeftShoot = false;
                hero.lastBulletImagePositionShown = 0;


            }
        }
        /// <summary>
        /// Accepts the head-start tap: not in the tutorial, not already used this game, still
        /// offered, and inside the icon's 80 x 80 box. It turns the head start on, starts a
        /// fast-run counter of 250 and uses up one stored head start.
        /// </summary>
        public void OnFingerUp(float locationX, float locationY)
		{

            if (!Game.tutorialOn && headStart == 0 && headStartAvailable == true && headStartShowCounter < 200)
            {
                
                if (locationX <= 280 && locationX >= 200)
                {
                    if (locationY <= 300 && locationY >= 220)
                    {
                        headStartOn = true;
                        headStart = 1;
                        // Pitch varies from 0.90 to 0.99 per use.
                        AudioManager.instance.super_run.pitch = 0.9f + Common.rand.Next() % 10 / 100f;
                        AudioManager.instance.super_run.Play();
                        GameController.gameInstance.powerRunFastCounter = 250; 
                        // The stored count is decremented only while positive, so it does not go
                        // below 0.
                        if (Common.powerUpsStatus[1] > 0)
                        {
                            Common.powerUpsStatus[1]--;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears all swipe state at the start of a touch so OnFingerMove can classify the new one.
        /// After game over the old flags are left alone.
        /// </summary>
        public void OnFingerDown(float locationX, float locationY)
        {
            if (GameController.gameOver == true)
            {
                
                return;
            }
            swipe = false;
            swipeDown = false;
            swipeUp = false;
            swipeLeft = false;
            swipeRight = false;
            swipeDownRightLeftDone = false;
            touchStartY = 0;
            touchStartX = 0;
        }
        /// <summary>
        /// Pushes the first rope's second body with a force of (120, 0) applied at the hero's world
        /// centre, then plays the swing sound at pitch 0.7 to 1.1.
        /// </summary>
        public void escapeForce()
        {
            // With no ropes only the sound plays.
            if (ropeList.Count != 0)
            {
                createB2Vec2.x = 120;
                createB2Vec2.y = 0;
                ropeList.ElementAt(0).m_body2.ApplyForce(createB2Vec2, hero.m_body.WorldCenter);

            }
                AudioManager.instance.rope_swing.volume = 0.2f;
                AudioManager.instance.rope_swing.pitch = 0.7f + Common.rand.Next() % 5 / 10f;
                AudioManager.instance.rope_swing.Play();
        }
        /// <summary>
        /// Toggles pause. Pausing sets timestep to 0 so Step stops moving bodies; resuming restores
        /// 1/30. gamePaused also stops counters and input handling across Render.
        /// </summary>
        public static void pause()
        {
            if (gamePaused == false)
            {
                GameController.timestep=0.0f;
                gamePaused = true;
                

                int[] gameStats = new int[] {
                                gameInstance.pointsScored,
                                gameInstance.enemiesKilledSlidingBig,
                                gameInstance.enemiesKilledJumpingBig,
                                gameInstance.enemiesKilledGunBig,
                                gameInstance.restOfEnemiesBig,
                                gameInstance.enemiesKilledSlidingSmall,
                                gameInstance.enemiesKilledJumpingSmall,
                                gameInstance.enemiesKilledGunSmall,
                                gameInstance.restOfEnemiesSmall,
                                gameInstance.ropesTouched,
                                (int)(gameInstance.hero.m_centre.x/10),
                                gameInstance.jewelsTaken,
                                gameInstance.enemiesKilledSlidingBigSaveMe,
                                gameInstance.enemiesKilledJumpingBigSaveMe,
                                gameInstance.enemiesKilledGunBigSaveMe,
                                gameInstance.restOfEnemiesBigSaveMe,
                                gameInstance.enemiesKilledSlidingSmallSaveMe,
                                gameInstance.enemiesKilledJumpingSmallSaveMe,
                                gameInstance.enemiesKilledGunSmallSaveMe,
                                gameInstance.restOfEnemiesSmallSaveMe,
                                gameInstance.ropesTouchedSaveMe,
                                gameInstance.distanceCoveredSaveMe,
                                gameInstance.jewelsTakenSaveMe
                               };
                
                
            }
            else
            {
                GameController.timestep= (1.0f / 30.0f);
                gamePaused = false;
            }
        }
        public void pauseStats(int[] gameStats)
        {
        }
        /// <summary>
        /// Tears down the run: clears the destruction listener, destroys every body in every list
        /// (pools included) and the hero, then drops the world reference.
        /// </summary>
        public void destroy()
        {
            if (m_world != null)
            {
                m_world.SetDestructionListener(null);
            }
            // The i--, i++ step leaves i at 0, so each pass destroys and removes the head of the
            // list until the list is empty.
            for (int i = 0; i < bulletList.Count; i--, i++)
            {
                bulletList[i].destroyBody();
                bulletList.RemoveAt(i);
            }
            for (int i = 0; i < laserLightList.Count; i--, i++)
            {
                laserLightList[i].destroyBody();
                laserLightList.RemoveAt(i);
            }
            for (int i = 0; i < knifeList.Count; i--, i++)
            {
                knifeList[i].destroyBody();
                knifeList.RemoveAt(i);
            }
            for (int i = 0; i < ropeList.Count; i--, i++)
            {
                ropeList[i].destroyBody();
                ropeList.RemoveAt(i);
            }
            for (int i = 0; i < jewelList.Count; i--, i++)
            {
                jewelList[i].destroyBody();
                jewelList.RemoveAt(i);
            }

            for (int i = 0; i < birdList.Count; i--, i++)
            {
                birdList[i].destroyBody();
                birdList.RemoveAt(i);
            }
            for (int i = 0; i < birdListPool.Count; i--, i++)
            {
                birdListPool[i].destroyBody();
                birdListPool.RemoveAt(i);
            }
            for (int i = 0; i < starList.Count; i--, i++)
            {
                starList[i].destroyBody();
                starList.RemoveAt(i);
            }
            for (int i = 0; i < crackerList.Count; i--, i++)
            {
                crackerList[i].destroyBody();
                crackerList.RemoveAt(i);
            }
            for (int i = 0; i < crackerListPool.Count; i--, i++)
            {
                crackerListPool[i].destroyBody();
                crackerListPool.RemoveAt(i);
            }
            for (int i = 0; i < powerList.Count; i--, i++)
            {
                powerList[i].destroyBody();
                powerList.RemoveAt(i);
            }
            for (int i = 0; i < effectsList.Count; i--, i++)
            {
                effectsList[i].destroyBody();
                effectsList.RemoveAt(i);
            }
            for (int i = 0; i < enemyListBack.Count; i--, i++)
            {
                enemyListBack[i].destroyBody();
                enemyListBack.RemoveAt(i);
            }
            for (int i = 0; i < enemyListFront.Count; i--, i++)
            {
                enemyListFront[i].destroyBody();
                enemyListFront.RemoveAt(i);
            }
            for (int i = 0; i < rampSetList.Count; i--, i++)
            {
                rampSetList[i].destroyBody();
                rampSetList.RemoveAt(i);
            }
            for (int i = 0; i < backgroundObjectSetLayer2List.Count; i--, i++)
            {
                backgroundObjectSetLayer2List[i].destroyBody();
                backgroundObjectSetLayer2List.RemoveAt(i);
            }
            // Layer 3 was created only on non-mobile builds, so it is destroyed under the same
            // test.
            if (RenderingEngine.mobileTrue == false)
            {
                for (int i = 0; i < backgroundObjectSetLayer3List.Count; i--, i++)
                {
                    backgroundObjectSetLayer3List[i].destroyBody();
                    backgroundObjectSetLayer3List.RemoveAt(i);
                }
            }
            // The hero is destroyed and cleared after the lists; any call that reads hero after
            // this would fail.
            if (hero != null)
            {
                hero.destroyBody();
                hero = null;
            }
            if (m_world != null)
            {
                m_world = null;
            }
        }
        
        /// <summary>
        /// Tutorial overlay for the current ramp. Ramps 3, 10, 16, 22 and 25 show messages; the
        /// others show a moving arrow for a short window timed by tutorialRenderCount. The window
        /// opens with tutItemCounter set to 30 (60), which then drops 2 per running frame.
        /// </summary>
        public void RenderTutorial()
        {
            // The frame count stalls while paused, so timed steps wait for the player.
            if (GameController.gamePaused == false && GameController.gameOver == false)
            {

                tutorialRenderCount++;
            }
            switch (this.rampSetNum)
            {
                case 3:
                    {
                        RenderTutorialMessage(1);
                        break;
                    }
                // Example at 30 fps: on frame 12 the counter is set to 30; frames 13 to 27 draw
                // the arrow while it falls 30, 28, ... down to 2. At 60 fps the frames and counter
                // double, and RenderTutorialArrow halves the motion to match.
                case 5:
                case 7:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 12)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 12)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 28)
                            {

                                RenderTutorialArrow(1);

                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                // In the 9 and 15 windows the counter is set at frame 2; on ramp 9 the arrow first
                // shows at frame 6, so it starts from 30 minus 2 for each frame in between.
                case 9:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 2)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 5)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 20)
                            {
                                RenderTutorialArrow(1);
                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                case 10:
                    {
                        RenderTutorialMessage(2);
                        break;
                    }

                case 12:
                case 13:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 10)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 17)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 32)
                            {

                                RenderTutorialArrow(2);

                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }
                case 15:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 2)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 2)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 17)
                            {
                                RenderTutorialArrow(2);
                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                case 16:
                    {
                        RenderTutorialMessage(3);
                        break;
                    }

                case 18:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1))
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 1)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 15)
                            {
                                RenderTutorialArrow(3);
                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                case 20:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 1)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 1)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 15)
                            {
                                RenderTutorialArrow(4);
                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                case 22:
                    {
                        RenderTutorialMessage(4);
                        break;
                    }

                case 23:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 1)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 7)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 15)
                            {
                                RenderTutorialArrow(2);

                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 15)
                        {
                            tutItemCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 30;
                        }
                        if (tutorialRenderCount > (RenderingEngine.frameRate60 ? 2 : 1) * 15)
                        {
                            if (tutorialRenderCount < (RenderingEngine.frameRate60 ? 2 : 1) * 22)
                            {
                                RenderTutorialArrow(4);

                                if (GameController.gamePaused == false && GameController.gameOver == false)
                                {
                                    tutItemCounter -= 2;
                                }
                            }
                        }
                        break;
                    }

                // The closing message shows from frame 2. At frame 20 (40) the tutorial flag is
                // turned off, after which Render stops calling this method.
                case 25:
                    {
                        if (tutorialRenderCount == (RenderingEngine.frameRate60 ? 2 : 1) * 20)
                        {
                            Game.tutorialOn = false;
                        }
                        if (tutorialRenderCount > 1)
                        {
                            RenderTutorialMessage(5);
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Writes a tutorial message into text canvas 6 (and 7 and 8 for the closing message). It
        /// then draws one or two arrow sprites around (290, 165), rotated to point the way the
        /// message describes. Case 5 stops before drawing any sprite.
        /// </summary>
        public void RenderTutorialMessage(int val)
        {
            
            // The mobile and desktop texts differ for messages 1 to 3; the desktop ones also
            // mention arrow keys and are drawn at 0.6 scale.
            switch (val)
            {
                case 1:
                    {
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe To Jump / Kick";
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe / Up Arrow To Jump / Kick";
                        }
                        RenderingEngine.rdrEngine.textCanvas[6].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (110) * UnityEngine.Screen.height / m_windowHeight, 0);
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.6f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.6f * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        break;
                    }
                case 2:
                    {
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe To Slide / Kick";
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe / Down Arrow To Slide / Kick";
                        }
                        RenderingEngine.rdrEngine.textCanvas[6].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (110) * UnityEngine.Screen.height / m_windowHeight, 0);
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.6f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.6f * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        break;
                    }
                case 3:
                    {
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe To Shoot";
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].text = "Swipe / Left-Right Arrow To Shoot";
                        }
                        RenderingEngine.rdrEngine.textCanvas[6].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (110) * UnityEngine.Screen.height / m_windowHeight, 0);
                        if (RenderingEngine.mobileTrue)
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        else
                        {
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.6f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.6f * UnityEngine.Screen.height / m_windowHeight, 1);
                        }
                        break;
                    }
                case 4:
                    {

                        RenderingEngine.rdrEngine.textCanvas[6].text = "Slide and Shoot ";
                        
                        RenderingEngine.rdrEngine.textCanvas[6].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (110) * UnityEngine.Screen.height / m_windowHeight, 0);
                        
                            RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        
                        break;
                    }
                
                case 5:
                    {
                        RenderingEngine.rdrEngine.textCanvas[6].text = "Awesome";
                        RenderingEngine.rdrEngine.textCanvas[6].transform.position = new Vector3(210 * UnityEngine.Screen.width / m_windowWidth, (210) * UnityEngine.Screen.height / m_windowHeight, 0);
                        RenderingEngine.rdrEngine.textCanvas[6].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        RenderingEngine.rdrEngine.textCanvas[7].text = "You Are Ready";
                        RenderingEngine.rdrEngine.textCanvas[7].transform.position = new Vector3(170 * UnityEngine.Screen.width / m_windowWidth, (160) * UnityEngine.Screen.height / m_windowHeight, 0);
                        RenderingEngine.rdrEngine.textCanvas[7].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        RenderingEngine.rdrEngine.textCanvas[8].text = "Good Luck";
                        RenderingEngine.rdrEngine.textCanvas[8].transform.position = new Vector3(190 * UnityEngine.Screen.width / m_windowWidth, (110) * UnityEngine.Screen.height / m_windowHeight, 0);
                        RenderingEngine.rdrEngine.textCanvas[8].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
                        break;
                        
                    }

            }
            RenderingEngine.rdrEngine.setMaterialPass(20);
            int a = 60;
            int b = 35;
            // Integer halves: b/2 = 17 and a/2 = 30, so the sprite quad is 34 x 60 centred on its
            // origin.
            setVerticess(-b / 2, -a / 2, -0.5f, b / 2, -a / 2, -0.5f, -b / 2, a / 2, -0.5f, b / 2, a / 2, -0.5f);
            setTexCoords(0, 0, 1f, 0, 0, 1, 1, 1);
            float x = 290;
            float y = 165;
            float z = 0;
            // Per message: 1 unrotated; 2 turned 180; 3 moved 20 left and turned 90, plus a second
            // copy; 4 draws a 180-degree copy at y 185, then the main one at (250, 155) turned 90.
            switch (val)
            {
                case 1:
                    {
                        break;
                    }
                case 2:
                    {
                        z += 180;
                        break;
                    }
                case 3:
                    {
                        
                        x += (-20);
                        z += 90;
                        break;
                    }
                // Case 4 draws its first sprite here, then sets the position and angle for the
                // shared draw below.
                case 4:
                    {
                        y += 20;
                        z += 180;
                        rotation = UnityEngine.Quaternion.Euler(0, 0, z);
                        UnityEngine.Matrix4x4 matrix0 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(x, y, 0),
                        rotation,
                        new UnityEngine.Vector3(1, 1, 1));
                        GL.MultMatrix(matrix0);
                        GL.Begin(GL.TRIANGLE_STRIP);
                        GL.Color(UnityEngine.Color.white);
                        globalGLDraw();
                        GL.End();
                        z += -180;
                        x += (-40);
                        y += (-30);
                        z += 90;
                        break;
                    }
                case 5:
                    {
                        return;
                    }


            }
            rotation = UnityEngine.Quaternion.Euler(0, 0, z);
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(x, y, 0),
            rotation,
            new UnityEngine.Vector3(1, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();

            // The second copy for message 3 is offset 40 along the rotated x axis and flipped 180.
            // With a 90-degree turn that lands it at (270, 205), above the first and facing the
            // other way.
            if (val == 3)
            {
                rotation = UnityEngine.Quaternion.Euler(0, 0, z);
                UnityEngine.Matrix4x4 matrix1 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(x, y, 0),
                rotation,
                new UnityEngine.Vector3(1, 1, 1));

                rotation = UnityEngine.Quaternion.Euler(0, 0, 180);
                UnityEngine.Matrix4x4 matrix2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(40, 0, 0),
                rotation,
                new UnityEngine.Vector3(1, 1, 1));
                GL.MultMatrix(matrix1 * matrix2);
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(UnityEngine.Color.white);
                globalGLDraw();
                GL.End();
            }
        }

        /// <summary>
        /// Draws one moving arrow sprite starting from (280, 175). Its travel is driven by
        /// tutItemCounter, and the counter is halved in effect at 60 fps so the distance covered is
        /// the same.
        /// </summary>
        public void RenderTutorialArrow(int val)
        {
            RenderingEngine.rdrEngine.setMaterialPass(20);
            int a = 60;
            int b = 35;
            setVerticess(-b / 2, -a / 2, -0.5f, b / 2, -a / 2, -0.5f, -b / 2, a / 2, -0.5f, b / 2, a / 2, -0.5f);
            float x = 280;
            float y = 175;
            float z = 0;

            switch (val)
            {
                // Case 1: y = 175 - 6c. At c = 30 it is at -5 and it rises to 175 as c falls to 0.
                case 1:
                    {
                        y += -1 * tutItemCounter * 6f * (RenderingEngine.frameRate60 ? 0.5f : 1f);
                        break;
                    }
                // Case 2, turned 180: y = 175 + 6c - 180. It starts at 175 and falls to -5.
                case 2:
                    {
                        y += tutItemCounter * 6 * (RenderingEngine.frameRate60 ? 0.5f : 1f) - 180;
                        z += 180;
                        break;
                    }

                // Case 3, turned -90: x = 420 - 8c, moving from 180 at c = 30 to 420, 10 units
                // below the base height.
                case 3:
                    {
                        x += -1 * tutItemCounter * 8 * (RenderingEngine.frameRate60 ? 0.5f : 1f) + 140;
                        y += -10;
                        z += -90;
                        break;
                    }
                // Case 4, turned 90: x = 8c - 20, moving from 220 at c = 30 to -20.
                case 4:
                    {
                        x += tutItemCounter * 8 * (RenderingEngine.frameRate60 ? 0.5f : 1f) - 300;
                        y += -10;
                        z += 90;
                        break;
                    }

            }
            setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, z);
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(x, y, 0),
            rotation,
            new UnityEngine.Vector3(1, 1, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();
        }
        /// <summary>
        /// Animated fire sprite near the start of the course. It is pinned to the world by
        /// subtracting the hero's travel from its x, and skipped once the hero's x passes 800.
        /// </summary>
        public void RenderFireAnimation()
        {
            if (hero.m_centre.x > 800)
            {
                return;
            }
            RenderingEngine.rdrEngine.setMaterialPass(22);
            setVerticess(-40, -40f, -0.5f, 40, -40f, -0.5f, -40f, 40, -0.5f, 40, 40, -0.5f);
            
            // Frame number from the counter: at 30 fps each frame lasts 3 calls, so counter 0 to
            // 20 gives frames 1 to 7.
            int a = (int)((fireAnimCounter++) / (3*(RenderingEngine.frameRate60 ? 2 : 1))) + 1;
            // Cells of 64 x 64 on a 256 x 128 sheet, four per row, with rows counted from the top.
            // Frame 6 is column 1, row 1: u 0.25 to 0.5, v 0 to 0.5.
            int ax = (a - 1) % 4;
            int ay = (a - 1) / 4;
            float tx = 64;
            float ty = 64;
            float wid = 256;
            float hgt = 128;
            GameController.setTexCoords((((float)ax) * tx) / wid, (hgt - (ay + 1) * ty) / hgt, (((float)ax + 1) * tx) / wid,
                (hgt - (ay + 1) * ty) / hgt, (((float)ax) * tx) / wid, (hgt - ay * ty) / hgt,
                (((float)ax + 1) * tx) / wid, (hgt - ay * ty) / hgt);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            // x = 30 - (hero x - start x): as the hero advances, the fire slides left by the same
            // distance.
            UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(30-(hero.m_centre.x - hero.initialX), 30, 0),
            rotation,
            new UnityEngine.Vector3(1f, 1f, 1));
            GL.MultMatrix(matrix);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();
            // The counter wraps after 21 calls.
            if (fireAnimCounter >= 21)
                fireAnimCounter = 0;
        }
        
        /// <summary>
        /// Difficulty table driven by hero.m_centre.x. Row 0 configures the enemy from behind, row
        /// 1 the enemy ahead. Column 3 sets the bigNotSmall flag: 1 always, 3 two times in three,
        /// 2 never. [1, 2] sets straightNotBack: 1 always, 3 one time in two, 2 never. Column 4 is
        /// the spawn-delay base, [1, 1] the speed floor and [1, 5] the spawn lead.
        /// </summary>
        public void setEnemyParameters()
        {
            // The pursuer type is fixed at 2 and row 0 column 2 at 1; column 1 copies the hero's
            // original speed.
            enemyParameters[0, 0] = 2;
            enemyParameters[0, 1] = (int)hero.originalSpeed;
            enemyParameters[0, 2] = 1;
            // Pursuer size code by distance: below 18000 always 1; below 30000 half 1, half 3.
            // Further on, 4/9 of draws give 1 and 5/9 give 2 or 3, split one to two (overall 2 is
            // 5/27, 3 is 10/27).
            if (hero.m_centre.x < 18000)
            {
                enemyParameters[0, 3] = 1;
            }
            else if (hero.m_centre.x < 30000)
            {
                enemyParameters[0, 3] = Common.rand.Next() % 2 == 1 ? 1 : 3;
            }
            else
            {
                enemyParameters[0, 3] = ((Common.rand.Next() % 9 >= 4) ? ((Common.rand.Next() % 3 >= 2) ? 2 : 3) : 1);
            }
            // Pursuer delay base is 300 minus a random amount whose range grows with distance. At
            // x 3000 it is 300 - Next() % 26, so 275 to 300.
            if (hero.m_centre.x < 6000)
            {
                enemyParameters[0, 4] = 300 - (Common.rand.Next() % ((int)(hero.m_centre.x / 120) + 1));
            }
            else if (enemyParameters[0, 3] == 1)
            {
                // Always-big pursuers: x/80 up to 12000 (at 8000, 200 to 300), x/160 up to 24000
                // (at 16000, 200 to 300), then 101 to 300.
                if (hero.m_centre.x < 12000)
                {
                    enemyParameters[0, 4] = 300 - (Common.rand.Next() % ((int)(hero.m_centre.x / 80) + 1));
                }
                else if (hero.m_centre.x < 24000)
                {
                    enemyParameters[0, 4] = 300 - (Common.rand.Next() % ((int)(hero.m_centre.x / 160) + 1));
                }
                else
                {
                    enemyParameters[0, 4] = 300 - (Common.rand.Next() % (200));
                }
            }
            else
            {
                if (hero.m_centre.x < 24000)
                {
                    enemyParameters[0, 4] = 300 - (Common.rand.Next() % (200));
                }
                else
                {
                    enemyParameters[0, 4] = 300 - (Common.rand.Next() % (200));
                }
            }

            // Row 0 columns 5 and 6 are fixed values that enemyCreate does not read.
            enemyParameters[0, 5] = -1;
            enemyParameters[0, 6] = 12;
            // Front enemy size code, with the same bands as the pursuer's, except that beyond
            // 30000 codes 2 or 3 come half the time (Next() % 8 >= 4).
            if (hero.m_centre.x < 18000)
            {
                enemyParameters[1, 3] = 1;
            }
            else if (hero.m_centre.x < 30000)
            {
                enemyParameters[1, 3] = Common.rand.Next() % 2 == 1 ? 1 : 3;
            }
            else
            {
                enemyParameters[1, 3] = ((Common.rand.Next() % 8 >= 4) ? ((Common.rand.Next() % 3 >= 2) ? 2 : 3) : 1);
            }

            // Front type code: below 12000 it is 1 (type 0). Below 50000, 5/8 of draws give 6; the
            // other 3/8 give 6 or 3 (one third each) or 1 (one third).
            if (hero.m_centre.x < 12000)
            {
                enemyParameters[1, 0] = 1;
            }
            else if (hero.m_centre.x < 50000)
            {
                enemyParameters[1, 0] = ((Common.rand.Next() % 8 >= 5) ? ((Common.rand.Next() % 3 != 0) ?
                    ((Common.rand.Next() % 2 != 0) ? 6 : 3) : 1) : 6);
            }
            else
            {
                // Beyond 50000, 3/8 of draws give any code 1 to 7, and the rest give 6.
                enemyParameters[1, 0] = ((Common.rand.Next() % 8 >= 5) ? ((Common.rand.Next() % 7) + 1) : 6);
            }
            // Codes 2, 4, 5 and 7 are remapped to 7 (one time in three) or 6, so only codes 1, 3,
            // 6 and 7 reach enemyCreate.
            if (enemyParameters[1, 0] == 2 || enemyParameters[1, 0] == 4 || enemyParameters[1, 0] == 5 || enemyParameters[1, 0] == 7)
            {
                enemyParameters[1, 0] = ((Common.rand.Next() % 6) >= 4) ? 7 : 6;
            }
            // Speed-floor input: x/3000 + 1 below 12000, so x 7000 gives 3, then 4 from 12000 on.
            // enemyCreate adds half of it to the floor.
            if (hero.m_centre.x < 12000)
            {
                enemyParameters[1, 1] = (int)(hero.m_centre.x / 3000 + 1);
            }
            else
            {
                enemyParameters[1, 1] = 4;
            }

            // Direction code: below 3000 always 1 (straightNotBack). Farther out the chance of 1
            // shrinks and codes 2 (never) and 3 (half the time) take over.
            if (hero.m_centre.x < 3000)
            {
                enemyParameters[1, 2] = 1;
            }
            else if (enemyParameters[1, 3] == 1)
            {
                if (hero.m_centre.x < 6000)
                {
                    // Always-big enemies below 6000: 5/8 of draws give 1 and 3/8 give 3.
                    enemyParameters[1, 2] = ((Common.rand.Next() % 8 >= 3) ? 1 : 3);
                }
                else if (hero.m_centre.x < 24000)
                {
                    // Up to 24000: 3/8 give 3; of the other 5/8, two in five give 2 and three in
                    // five give 1. Beyond 24000, 6/8 give 3 and the rest split evenly between 2
                    // and 1.
                    enemyParameters[1, 2] = ((Common.rand.Next() % 8 >= 3) ? ((Common.rand.Next() % 5 >= 3) ? 2 : 1) : 3);
                }
                else
                {
                    enemyParameters[1, 2] = ((Common.rand.Next() % 8 >= 6) ? ((Common.rand.Next() % 2 != 0) ? 2 : 1) : 3);
                }
            }
            else
            {
                if (hero.m_centre.x < 24000)
                {
                    enemyParameters[1, 2] = ((Common.rand.Next() % 8 >= 3) ? ((Common.rand.Next() % 5 >= 3) ? 2 : 1) : 3);
                }
                else
                {
                    enemyParameters[1, 2] = ((Common.rand.Next() % 8 >= 6) ? ((Common.rand.Next() % 2 != 0) ? 2 : 1) : 3);
                }
            }

            // Front delay base 200 minus a random amount. Below 3000 the range grows with x/160:
            // at 1600, 200 - Next() % 11 gives 190 to 200.
            if (hero.m_centre.x < 3000)
            {
                // With x at 0 the modulus is 1, so the base is exactly 200.
                enemyParameters[1, 4] = (200 - (Common.rand.Next() % ((int)(hero.m_centre.x / 160) + 1)));
            }
            else if (enemyParameters[1, 3] == 1)
            {
                if (hero.m_centre.x < 6000)
                {
                    enemyParameters[1, 4] = (200 - (Common.rand.Next() % ((int)(hero.m_centre.x / 100) + 1)));
                }
                else if (hero.m_centre.x < 12000)
                {
                    enemyParameters[1, 4] = (200 - (Common.rand.Next() % ((int)(hero.m_centre.x / 200) + 1)));
                }
                else
                {
                    enemyParameters[1, 4] = (200 - (Common.rand.Next() % (100)));
                }
            }
            else
            {
                if (hero.m_centre.x < 18000)
                {
                    enemyParameters[1, 4] = (200 - (Common.rand.Next() % (60)));
                }
                else
                {
                    enemyParameters[1, 4] = (200 - (Common.rand.Next() % (100)));
                }
            }

            // Spawn lead ahead of the hero: 700 before x 3000. For always-big enemies below 6000
            // it is 900 minus up to x/30, so at 4500 it is 750 to 900; beyond that 501 to 900.
            // Mixed sizes get 701 to 900, then 501 to 900.
            if (hero.m_centre.x < 3000)
            {
                enemyParameters[1, 5] = 700;
            }
            else if (enemyParameters[1, 3] == 1)
            {
                if (hero.m_centre.x < 6000)
                {
                    enemyParameters[1, 5] = (900 - (Common.rand.Next() % (int)(hero.m_centre.x / 30 + 1)));
                }
                else
                {
                    enemyParameters[1, 5] = 900 - (Common.rand.Next() % (400));
                }
            }
            else
            {
                if (hero.m_centre.x < 12000)
                {
                    enemyParameters[1, 5] = 900 - (Common.rand.Next() % 200);
                }
                else
                {
                    enemyParameters[1, 5] = 900 - (Common.rand.Next() % 400);
                }
            }
            // Column 6 grows by one every 6000 units and stops at 4.
            if (hero.m_centre.x < 24000)
            {
                enemyParameters[1, 6] = (int)(hero.m_centre.x / 6000 + 1);
            }
            else
            {
                enemyParameters[1, 6] = 4;
            }
        }
        /// <summary>
        /// Lays out a coin shape 500 units past the last trigger point each time the hero reaches
        /// that point, then moves the trigger 1500 units ahead of the hero. Each shape is picked at
        /// random from CoinData.
        /// </summary>
        public void createCoinShapes()
        {
            // The tutorial has no coin shapes.
            if (Game.tutorialOn == true)
                return;
            // lastCoinCreated is 0 at the start of a game, so the first shape is laid out on the
            // first step.
            if (this.lastCoinCreated <= hero.m_centre.x)
            {
                // One of 36 shapes. coinShapeArrayNumber gives its point count and coinShapeArray
                // holds x, y pairs in consecutive entries.
                int val = Common.rand.Next() % 36;
                float zoom1 = 1.0f;
                // i steps over pairs. The i + 1 bound keeps both halves of the last pair inside
                // the count times 2.
                for (int i = 0; i + 1 < CoinData.coinShapeArrayNumber[val] * 2; i += 2)
                {
                    // Two positions per coin: one with x scaled by 9 and y by 12, the other by 10
                    // and 10, both offset by 200 + zoom1 in y. The point (2, 3) with the trigger
                    // at 0 gives (518, 237) and (520, 231).
                    createB2Vec2.x = this.lastCoinCreated + 500 + ((float)CoinData.coinShapeArray[val, i] * (float)0.9 * zoom1) * 10 ;
                    createB2Vec2.y = (float)CoinData.coinShapeArray[val, i + 1] * (float)1.2 * 10+ 200 + zoom1;
                    jewelB2Vec2.x = this.lastCoinCreated + 500 + ((float)CoinData.coinShapeArray[val, i] * zoom1) * 10;
                    jewelB2Vec2.y = (float)CoinData.coinShapeArray[val, i + 1] * 10 + 200 + zoom1;

                    Jewel jwl = new Jewel(ref gameInstance.m_world, createB2Vec2, false, 0, 3,
                                jewelB2Vec2);
                    // The column number is the even pair index (0, 2, 4, ...). The shape number is
                    // unique per jewel, since coinShapeNumber rises for every coin.
                    jwl.jewelColumnNumber = i;
                    jwl.jewelShapeNumber = ++this.coinShapeNumber;
                    gameInstance.jewelList.Add(jwl);
                }
                // The next shape waits until the hero is 1500 units past its current x.
                this.lastCoinCreated = (int)(this.hero.m_centre.x + 1500);
            }

        }
        /// <summary>
        /// Spawns at most one power per eligible step, with a 1-in-100 chance once the hero is 5000
        /// units past lastPowerDistance. The power is placed 1000 ahead; lastPowerDistance is then
        /// set so the next needs another 6000 (5800 in kids mode).
        /// </summary>
        public void createPower()
        {
            // The distance gate is tested first; each call past it consumes one random draw
            // whether or not a power appears.
            if (this.lastPowerDistance + (5000) > this.hero.m_centre.x || Common.rand.Next()%100!=0)
            {
                return;

            }
            if (Game.tutorialOn == true)
                return;
            // Power kind 0 to 8, with 7 and 8 folded into 0, so kind 0 has a 3/9 chance and kinds
            // 1 to 6 have 1/9 each.
            int val = Common.rand.Next() % 9;
            if (val >= 7)
                val = 0;
            createB2Vec2.x = hero.m_centre.x + (float)1000;
            // 72 above the ground's top, where a running hero's head reaches it.
            createB2Vec2.y = (float)96;
            // Placed 1000 units ahead so it scrolls into view before the hero reaches it.
            Power pw = new Power(ref gameInstance.m_world, createB2Vec2, true, 0, val);
            this.powerList.Add(pw);
            // lastPowerDistance is set 1000 (800 in kids mode) ahead of the hero, and the gate
            // adds 5000 to it.
            this.lastPowerDistance = this.hero.m_centre.x + (Game.kidsModeEnabled==0?1000:800);
           
        }
        /// <summary>
        /// Revives the hero after a death. It restarts the game state, snapshots the counters so
        /// the later report can separate them, and restarts the hero's throw effect from below the
        /// screen with a counter of 120. The hero is then placed flying at height 300 with its
        /// slide cleared.
        /// </summary>
        public void saveMeFn()
        {
            // The program-wide save-me count rises here; objective 9 follows from usedSaveMe on
            // the next check.
            RenderingEngine.rdrEngine.saveMeUsed++;
            usedSaveMe = true;
            GameController.gameOver = false;
            GameController.gamePaused = false;
            // Snapshot of every counter reported at game over, taken at the moment of revival.
            jewelsTakenSaveMe = jewelsTaken;
            enemiesKilledSlidingBigSaveMe = enemiesKilledSlidingBig;
            enemiesKilledJumpingBigSaveMe = enemiesKilledJumpingBig;
            enemiesKilledGunBigSaveMe = enemiesKilledGunBig;
            restOfEnemiesBigSaveMe = restOfEnemiesBig;
            enemiesKilledSlidingSmallSaveMe = enemiesKilledSlidingSmall;
            enemiesKilledJumpingSmallSaveMe = enemiesKilledJumpingSmall;
            enemiesKilledGunSmallSaveMe = enemiesKilledGunSmall;
            restOfEnemiesSmallSaveMe = restOfEnemiesSmall;
            ropesTouchedSaveMe = ropesTouched;
            // The cast applies before the division, so x 12345.6 becomes 12345 / 10 = 1234 in
            // integer division.
            this.distanceCoveredSaveMe = (int)hero.m_centre.x / 10;
            // Resetting to 0 lets Render's game-over block run again on the next death. Objectives
            // completed before the revival stay in currentObjectivesAccomplished.
            showObjectiveScreenCounter = 0;
            // The dark hero starts at the hero's x but 300 below the origin.
            gameInstance.hero.throwDarkHero = true;
            gameInstance.hero.throwDarkHeroCounter = 120;

            gameInstance.hero.m_centre_darkHero.x = gameInstance.hero.m_centre.x;
            gameInstance.hero.m_centre_darkHero.y = -300;

            // Flying state with its counter at 0, so the hero's animation starts from the first
            // frame.
            gameInstance.hero.state = (int)states.flying_i;
            gameInstance.hero.counter = 0;

            // Box2D positions are in world units: pixels divided by PTM_RATIO. The hero is placed
            // at y = 300 with angle 0, and m_centre follows at once, since a rope caught in the
            // next step measures its hold from it.
            gameInstance.hero.m_body.SetTransform(new b2Vec2(gameInstance.hero.m_centre.x / Common.PTM_RATIO, 300 / Common.PTM_RATIO), 0);
            // The pixel-space centre is updated together with the body.
            gameInstance.hero.m_centre.y = 300;
            gameInstance.hero.sliding = false;
            gameInstance.hero.slidingCounter = 0;
        }
        /// <summary>
        /// Tests every incomplete objective (0 to 44) once per step. Each success marks it done,
        /// raises multiplierGame by 1, points the bottom banner at it with a 130 (260) frame
        /// countdown and appends it to this game's completion list.
        /// </summary>
        public void checkObjective()
        {
            // The kill totals are computed once and shared by the kill-based cases.
            int KilledBig = this.KilledBigEnemies();
            int KilledSmall = this.KilledSmallEnemies();
            // Several objectives can complete in one step; all are recorded, and the banner shows
            // the highest-numbered of them, since each success overwrites objectiveNumberComplete.
            for (int i = 0; i < 45; i++)
            {
                if (objectiveArray[i] == true)
                    continue;
                // Case i tests the condition behind objectiveText row i. Most compare this game's
                // counters; cases 4, 16, 27 and 38 use Game.gamesPlayed, and 8, 21, 33 and 44 add
                // lifetime kills.
                switch (i)
                {
                    // Each case ends with a break inside an inner block; that break leaves the
                    // switch, and the loop moves to the next objective.
                    case 0:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 5)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1)*130;
                                    // numberOfObjectivesAccomplished is both the next free slot
                                    // and the count used by the summary screen.
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                } 
                        }
                    case 1:
                        {
                            {
                                if (this.slidesPerformed >= 10)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 2:
                        {
                            {
                                if (this.jumpsPerformed >= 20)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 3:
                        {
                            {
                                if (this.bulletsFired >= 20)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    // Games played comes from Game, so this can complete at the start of a run, on
                    // the first step.
                    case 4:
                        {
                            {
                                if (Game.gamesPlayed >= 10)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 5:
                        {
                            {
                                if (this.ropesTouched >= 2)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 6:
                        {
                            {
                                if (this.jewelsTaken >= 50)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 7:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 10)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 8:
                        {
                            {
                                // Lifetime missions add this game's kills to
                                // totalOverallEnemiesKilled, the lifetime total before this game.
                                if ((KilledBig + KilledSmall + totalOverallEnemiesKilled) >= 100)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 9:
                        {
                            {
                                if (usedSaveMe == true)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 10:
                        {
                            {
                                if ((this.hero.m_centre.x / 10) >= 2000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 11:
                        {
                            {
                                if ((enemiesKilledSlidingBig + enemiesKilledSlidingSmall) >= 5)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 12:
                        {
                            {
                                if ((enemiesKilledJumpingSmall + enemiesKilledJumpingBig) >= 10)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    // Upgrade check: upgrade slots 0 and 3 to 7 are tested and 1 and 2 are
                    // skipped; any value above 0 completes it.
                    case 13:
                        {
                            {
                                // The inner break stops after the first match, so the objective is
                                // counted once.
                                for (int k = 0; k < 8; k++)
                                {
                                    if (k == 1 || k == 2)
                                        continue;
                                    if (Common.powerUpsStatus[k] > 0)
                                    {
                                        objectiveArray[i] = true;
                                        multiplierGame++;
                                        
                                        objectiveNumberComplete = i;
                                        objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                        currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                        numberOfObjectivesAccomplished++;
                                        break;
                                    }
                                }
                                break;
                                }
                        }
                    case 14:
                        {
                            {
                                if ((enemiesKilledGunSmall + enemiesKilledGunBig) >= 15)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 15:
                        {
                            {
                                if (headStartOn == true)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 16:
                        {
                            {
                                if (Game.gamesPlayed >= 30)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 17:
                        {
                            {
                                if (this.pointsScored >= 50000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                    
                                }
                                break;
                                }
                        }
                    case 18:
                        {
                            {
                                if (this.ropesTouched >= 2 && this.bulletsFired <= 0)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 19:
                        {
                            {
                                if (this.ropesTouched >= 5)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 20:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 40)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 21:
                        {
                            {
                                if ((KilledBig + KilledSmall + totalOverallEnemiesKilled) >= 500)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    // Five collected-power counters are added; laser and bag-of-coins pickups are
                    // not included.
                    case 22:
                        {
                            {
                                if ((powerBombGot + powerLifeGot + powerMagnetGot + powerMultipliersGot + powerSuperRopeGot) >= 3)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 23:
                        {
                            {
                                if (KilledSmall >= 5)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 24:
                        {
                            {
                                if ((enemiesKilledSlidingBig + enemiesKilledSlidingSmall) >= 20)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 25:
                        {
                            {
                                if ((enemiesKilledJumpingSmall + enemiesKilledJumpingBig) >= 30)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 26:
                        {
                            {
                                if ((enemiesKilledGunSmall + enemiesKilledGunBig) >= 50)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 27:
                        {
                            {
                                if (Game.gamesPlayed >= 200)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 28:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 80)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 29:
                        {
                            {
                                // Needs 5 rope touches with none of those five power types
                                // collected this game.
                                if ((this.ropesTouched >= 5) && ((powerBombGot + powerLifeGot + powerMagnetGot + powerMultipliersGot + powerSuperRopeGot)<=0))
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 30:
                        {
                            {
                                for (int k = 0; k < 8; k++)
                                {
                                    if (k == 1 || k == 2)
                                        continue;
                                    if (Common.powerUpsStatus[k] >= 5)
                                    {
                                        objectiveArray[i] = true;
                                        multiplierGame++;
                                        
                                        objectiveNumberComplete = i;
                                        objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                        currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                        numberOfObjectivesAccomplished++;
                                        break;
                                    }
                                }
                                break;
                                }
                        }
                    case 31:
                        {
                                {
                                    if (this.jewelsTaken >= 400)
                                    {
                                        objectiveArray[i] = true;
                                        multiplierGame++;
                                        
                                        objectiveNumberComplete = i;
                                        objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                        currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                        numberOfObjectivesAccomplished++;
                                    }
                                    break;
                                } 
                        }
                        
                    case 32:
                        {
                           {
                                if ((this.ropesTouched >= 3) && this.bulletsFired <= 0)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                } 
                        }
                    case 33:
                        {
                                {
                                    if ((KilledBig + KilledSmall + totalOverallEnemiesKilled) >= 5000)
                                    {
                                        objectiveArray[i] = true;
                                        multiplierGame++;
                                        
                                        objectiveNumberComplete = i;
                                        objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                        currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                        numberOfObjectivesAccomplished++;
                                    }
                                    break;
                                } 
                        }
                    // Scores use a strict comparison here and in case 43, unlike the >= in case
                    // 17.
                    case 34:
                        {
                            {
                                if (this.pointsScored > 100000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 35:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 150)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 36:
                        {
                            {
                                if (this.jewelsTaken >= 600)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 37:
                        {
                            {
                                if ((enemiesKilledSlidingBig + enemiesKilledSlidingSmall) >= 40)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 38:
                        {
                            {
                                if (Game.gamesPlayed >= 400)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 39:
                        {
                            {
                                if ((enemiesKilledJumpingSmall + enemiesKilledJumpingBig) >= 60)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 40:
                        {
                            {
                                if ((this.hero.m_centre.x / 10) >= 5000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 41:
                        {
                            {
                                if (this.ropesTouched >= 12)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 42:
                        {
                            {
                                if ((KilledBig + KilledSmall) >= 200)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 43:
                        {
                            {
                                if (this.pointsScored > 4000000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                    case 44:
                        {
                            {
                                if ((KilledBig + KilledSmall + totalOverallEnemiesKilled) >= 25000)
                                {
                                    objectiveArray[i] = true;
                                    multiplierGame++;
                                    
                                    objectiveNumberComplete = i;
                                    objectiveShowCounter = (RenderingEngine.frameRate60 ? 2 : 1) * 130;
                                    currentObjectivesAccomplished[numberOfObjectivesAccomplished] = i;
                                    numberOfObjectivesAccomplished++;
                                }
                                break;
                                }
                        }
                }
            }
        }
        /// <summary>
        /// Big kills this game: gun, jump, slide and other kills added together.
        /// </summary>
        public int KilledBigEnemies()
        {
            return (enemiesKilledGunBig + enemiesKilledJumpingBig + enemiesKilledSlidingBig + restOfEnemiesBig);
        }

        public int KilledSmallEnemies()
        {
            return (enemiesKilledGunSmall + enemiesKilledJumpingSmall + enemiesKilledSlidingSmall + restOfEnemiesSmall);
        }

        /// <summary>
        /// Mission summary animation. Each completed mission gets a 40-frame slot, played from
        /// first to last as the counter runs down, followed by a final 40-frame view. At 21 frames
        /// or fewer (42 at 60 fps) it hands over to the game-over screen.
        /// </summary>
        public void showObjectiveScreen()
        {
            // The hand-over happens on the frame the counter reaches the threshold; the -1 then
            // keeps Render showing the game-over screen.
            if (showObjectiveScreenCounter <= (RenderingEngine.frameRate60 ? 2 : 1) * 21)
            {
                RenderingEngine.rdrEngine.showGameOver();
                showObjectiveScreenCounter = -1;
            }
            RenderingEngine.rdrEngine.setMaterialPass(19);
            // A 340 x 320 panel at x 70, with bars 15 and 16 units tall at its bottom and top
            // edges.
            setVerticess(0,0,0,340,0,0,0,320,0,340,320,0);
            GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            UnityEngine.Matrix4x4 matrix2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(70, 0, 0),
            rotation,
            new UnityEngine.Vector3(1f, 1f, 1f));
            GL.MultMatrix(matrix2);
            GL.Begin(GL.TRIANGLE_STRIP);

            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();

            RenderingEngine.rdrEngine.setMaterialPass(17);
            setVerticess(0, 0, 0, 400, 0, 0, 0, 15, 0, 400, 15, 0);
            GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(40, -5, 0),
            rotation,
            new UnityEngine.Vector3(1f, 1f, 1f));
            GL.MultMatrix(matrix2);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();


            setVerticess(0, 0, 0, 400, 0, 0, 0, 16, 0, 400, 16, 0);
            rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
            matrix2 = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(40, 306, 0),
            rotation,
            new UnityEngine.Vector3(1f, 1f, 1f));
            GL.MultMatrix(matrix2);
            GL.Begin(GL.TRIANGLE_STRIP);
            GL.Color(UnityEngine.Color.white);
            globalGLDraw();
            GL.End();
            // Which mission, counted from the end, the current slot shows, with t the counter in
            // 30 fps frames. For two missions t starts at 119: (119 - 41) / 40 + 1 = 2, the first
            // mission. The slot changes at t 81 and again at t 41.
            int num = ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) - 41) / 40 + 1;
            // The final 40 frames use -1, which below shows the full multiplier and the last
            // mission.
            if (showObjectiveScreenCounter <= 40 * (RenderingEngine.frameRate60 ? 2 : 1))
                num = -1;
            // The headings are rewritten every frame.
            RenderingEngine.rdrEngine.textCanvas[9].text = "Missions Completed";
            RenderingEngine.rdrEngine.textCanvas[9].transform.position = new Vector3(100 * UnityEngine.Screen.width / m_windowWidth, (290) * UnityEngine.Screen.height / m_windowHeight, 0);
            RenderingEngine.rdrEngine.textCanvas[9].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 1 * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 1 * UnityEngine.Screen.height / m_windowHeight, 1);
            RenderingEngine.rdrEngine.textCanvas[10].text = "Multiplier";
            RenderingEngine.rdrEngine.textCanvas[10].transform.position = new Vector3(150 * UnityEngine.Screen.width / m_windowWidth, (260) * UnityEngine.Screen.height / m_windowHeight, 0);
            RenderingEngine.rdrEngine.textCanvas[10].transform.localScale = new Vector3((RenderingEngine.parentScaleX * 0.7f) * UnityEngine.Screen.width / m_windowWidth, (RenderingEngine.parentScaleY * 0.7f) * UnityEngine.Screen.height / m_windowHeight, 1);


            // Final view: the full multiplier M is shown, cached like the other text.
            if (num == -1)
            {
                if (this.lastmultiplierGameobjScreen != multiplierGame)
                {
                    currentmultiplierGameobjScreen =  (multiplierGame) + "X";
                    this.lastmultiplierGameobjScreen = multiplierGame;
                    RenderingEngine.rdrEngine.textCanvas[11].text = currentmultiplierGameobjScreen;

                }
                RenderingEngine.rdrEngine.textCanvas[11].transform.position = new Vector3(320 * UnityEngine.Screen.width / m_windowWidth, (260) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[11].transform.localScale = new Vector3((RenderingEngine.parentScaleX * 0.7f) * UnityEngine.Screen.width / m_windowWidth, (RenderingEngine.parentScaleY * 0.7f) * UnityEngine.Screen.height / m_windowHeight, 1);
               
            }
            else
            {
                // Pulse: while t % 40 is 10 to 30 the text scale rises linearly to 1.4 times at 20
                // (0.98), then falls back to 0.7.
                float xx = 0.7f, yy = 0.7f;
                // Nested ifs, so both bounds must hold.
                if ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 >= 10)
                    if ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 <= 30)
                    {
                        int a = (showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 - 10;
                        if (a <= 10)
                        {
                            xx = xx * (1 + 0.04f * a);
                            yy = yy * (1 + 0.04f * a);
                        }
                        else
                        {
                            xx = xx * (1 + 0.04f * (20 - a));
                            yy = yy * (1 + 0.04f * (20 - a));
                        }
                    }
                // Within a slot the multiplier counts up by one: it shows M - num while t % 40 is
                // above 20 and M - num + 1 from 20 down. With M = 12 and two missions, t 119 shows
                // 10X and t 100 shows 11X.
                if ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 <= 20)
                {
                    if (this.lastmultiplierGameobjScreen != (multiplierGame - num + 1))
                    {
                        currentmultiplierGameobjScreen = (multiplierGame - num + 1) + "X";
                        this.lastmultiplierGameobjScreen = ((multiplierGame - num + 1));
                        RenderingEngine.rdrEngine.textCanvas[11].text = currentmultiplierGameobjScreen;

                    }
                    RenderingEngine.rdrEngine.textCanvas[11].transform.position = new Vector3(320 * UnityEngine.Screen.width / m_windowWidth, (260) * UnityEngine.Screen.height / m_windowHeight, 0);
                    RenderingEngine.rdrEngine.textCanvas[11].transform.localScale = new Vector3((RenderingEngine.parentScaleX * (xx)) * UnityEngine.Screen.width / m_windowWidth, (RenderingEngine.parentScaleY * (yy)) * UnityEngine.Screen.height / m_windowHeight, 1);
                }
                else
                {
                    if (this.lastmultiplierGameobjScreen != (multiplierGame - num))
                    {
                        currentmultiplierGameobjScreen = ((multiplierGame - num)) + "X";
                        this.lastmultiplierGameobjScreen = (multiplierGame - num);
                        RenderingEngine.rdrEngine.textCanvas[11].text = currentmultiplierGameobjScreen;

                    }
                    RenderingEngine.rdrEngine.textCanvas[11].transform.position = new Vector3(320 * UnityEngine.Screen.width / m_windowWidth, (260) * UnityEngine.Screen.height / m_windowHeight, 0);
                    RenderingEngine.rdrEngine.textCanvas[11].transform.localScale = new Vector3((RenderingEngine.parentScaleX * (xx)) * UnityEngine.Screen.width / m_windowWidth, (RenderingEngine.parentScaleY * (yy)) * UnityEngine.Screen.height / m_windowHeight, 1);
                }


            }


            // Vertical offset of the mission caption. For t % 40 of 39 to 35 it slides in from 0
            // to -92. For 5 to 1 it slides out from -97 to -190, except for the last mission.
            // Between those it rests at -95 under a progress bar.
            float animOff = 0;
            // The slide-in applies only outside the final 40 frames (t > 40).
            if ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 >= 35 && (showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) > 40)
            {
                int val = (showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40;
                switch (val)
                {
                    case 39:
                        {
                            animOff = 0;
                            break;
                        }

                    case 38:
                        {
                            animOff = -49;
                            break;
                        }

                    case 37:
                        {
                            animOff = -74;
                            break;
                        }

                    case 36:
                        {
                            animOff = -86;
                            break;
                        }

                    case 35:
                        {
                            animOff = -92;
                            break;
                        }
                }
            }
            else if ((showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 <= 5 && ((showObjectiveScreenCounter > 40 * (RenderingEngine.frameRate60 ? 2 : 1))) && (num != 1))
            {
                // Slide-out steps grow as t falls: -97, -103, -115, -140, -190.
                int val = (showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40;
                switch (val)
                {
                    case 5:
                        {
                            animOff = -97;
                            break;
                        }

                    case 4:
                        {
                            animOff = -103;
                            break;
                        }

                    case 3:
                        {
                            animOff = -115;
                            break;
                        }

                    case 2:
                        {
                            animOff = -140;
                            break;
                        }

                    case 1:
                        {
                            animOff = -190;
                            break;
                        }
                }
            }

            else
            {
                // Resting phase: the caption sits at -95 and the progress bar is drawn on pass 39
                // at (85, 135).
                animOff = -95;
                RenderingEngine.rdrEngine.setMaterialPass(39);
                setVerticess(0, -10, -2.5f, 1f, -10, -2.5f, 0, 10, -2.5f, 1f, 10, -2.5f);
                float xx = 64;
                // The bar grows 2 units per frame from the start of the resting phase and stops at
                // 20. Slot frame 34 gives 4, 33 gives 6, and frame 26 reaches 20. The u coordinate
                // follows barWidth/20, so the texture is revealed from the left rather than
                // stretched. In the final 40 frames the bar is full.
                float barWidth = ((35 - (showObjectiveScreenCounter / (RenderingEngine.frameRate60 ? 2 : 1)) % 40 + 1 ) * 2);
                // During the final 40 frames the bar stays full.
                if (barWidth >= 20 || showObjectiveScreenCounter <= (40 * (RenderingEngine.frameRate60 ? 2 : 1)))
                    barWidth = 20;
                GameController.setTexCoords((0 / xx), 0, (barWidth / 20), 0, (0 / xx), 1, (barWidth / 20), 1);
                rotation = UnityEngine.Quaternion.Euler(0, 0, 0);
                // The quad is 1 unit wide, so an x-scale of barWidth * 2 gives up to 40 units.
                UnityEngine.Matrix4x4 matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(85, 135, 0),
                rotation,
                new UnityEngine.Vector3(barWidth*2, 2, 1));
                GL.MultMatrix(matrix);
                GL.Begin(GL.TRIANGLE_STRIP);
                GL.Color(UnityEngine.Color.white);
                globalGLDraw();
                GL.End();
            }
            
        
            
            // In the final view the last completed mission stays on screen.
            if(showObjectiveScreenCounter <= 40*(RenderingEngine.frameRate60 ? 2 : 1))
                num = 1;
            // numberOfObjectivesAccomplished - num counts back from the latest mission: with two
            // missions, slot 2 reads entry 0 and slot 1 reads entry 1.
            RenderingEngine.rdrEngine.textCanvas[12].text = objectiveTextPast[currentObjectivesAccomplished[numberOfObjectivesAccomplished - num], 0];
            RenderingEngine.rdrEngine.textCanvas[12].transform.position = new Vector3(140 * UnityEngine.Screen.width / m_windowWidth, (((objectiveTextPast[currentObjectivesAccomplished[numberOfObjectivesAccomplished - num], 1] != null ? 240 : 230) + animOff)) * UnityEngine.Screen.height / m_windowHeight, 0);
            RenderingEngine.rdrEngine.textCanvas[12].transform.localScale = new Vector3(RenderingEngine.parentScaleX* 0.65f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.65f * UnityEngine.Screen.height / m_windowHeight, 1);
            if (objectiveTextPast[currentObjectivesAccomplished[numberOfObjectivesAccomplished - num], 1] != null)
            {
                RenderingEngine.rdrEngine.textCanvas[13].text = objectiveTextPast[currentObjectivesAccomplished[numberOfObjectivesAccomplished - num], 1];
                RenderingEngine.rdrEngine.textCanvas[13].transform.position = new Vector3(145 * UnityEngine.Screen.width / m_windowWidth, (240 - (30) + animOff) * UnityEngine.Screen.height / m_windowHeight, 0);
                RenderingEngine.rdrEngine.textCanvas[13].transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.65f * UnityEngine.Screen.width / m_windowWidth, RenderingEngine.parentScaleY * 0.65f * UnityEngine.Screen.height / m_windowHeight, 1);
                
            }

            

            // Only pausing holds the counter; it keeps counting after game over.
            if (GameController.gamePaused == false)
                showObjectiveScreenCounter--;
        }

        /// <summary>
        /// Emits the shared quad as four texcoord-vertex pairs in strip order, with z forced to 0.
        /// Callers must fill vertices and texCoords first and call this between
        /// GL.Begin(GL.TRIANGLE_STRIP) and GL.End.
        /// </summary>
        public static void globalGLDraw()
        {
            GL.TexCoord2(texCoords[0], texCoords[1]);
            GL.Vertex3(vertices[0].x, vertices[0].y, 0);
            GL.TexCoord2(texCoords[2], texCoords[3]);
            GL.Vertex3(vertices[1].x, vertices[1].y, 0);
            GL.TexCoord2(texCoords[4], texCoords[5]);
            GL.Vertex3(vertices[2].x, vertices[2].y, 0);
            GL.TexCoord2(texCoords[6], texCoords[7]);
            GL.Vertex3(vertices[3].x, vertices[3].y, 0);
        }
    }
}
