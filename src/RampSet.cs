using System.Collections.Generic;
using System.Linq;
using Box2D.Common;
using Box2D.Dynamics;

namespace NinjaMission {
	/// <summary>
	/// One stretch of playable level, placed where the previous one ended (rampDistance). It holds
	/// the ground, barriers, ropes, enemy jump clues and decorations of one rampTable row, draws and
	/// advances them, and flags itself destroyed once it has scrolled off the left of the screen.
	/// </summary>
	public class RampSet
	{
		/// <summary>
		/// World x where the next ramp set starts; reset to 0 for every new world.
		/// </summary>
		public static float rampDistance;

		b2Vec2 startPos;
		float width;
		public bool destroyed;
		public List<GameObjectVelrinor> objList = new List<GameObjectVelrinor>();

		/// <summary>
		/// Height of the ground's top edge. A running hero's feet, and so his m_centre.y, are at
		/// this height.
		/// </summary>
		const float GROUND = 24;

		/// <summary>
		/// Material pass of the layer-1 sheet holding the paths, barriers and decorations.
		/// </summary>
		const int LAYER1_TEXTURE = 35;

		// Item kinds of rampTable: each item is {kind, x from the set's start, value}.
		const int LOW = 1, HANG = 2, ROPE = 3, DECO = 4, GAP = 5;

		/// <summary>
		/// Ramp layouts by ramp number: the width, then the items. LOW is a barrier to jump (value:
		/// texture 111..115), HANG a bell barrier to slide under (116..118), ROPE a rope to catch
		/// with a jump, DECO a decoration (value: slot in decorations), GAP a gap in the ground
		/// (value: its width; at 50 px a hero who runs on drops in and a jump taken in the last 20
		/// px before it clears it). 0..4 are the basic ramps, plain ground (0 is the start, under
		/// the first rope); 5..9 teach jumping and 10..14 sliding (the tutorial lays 5, 6, 10 and
		/// 11 out as its lessons, below); 15..18 are the hard ramps and 19 the calm end of a group.
		/// The first three sets of a run are basic, so no gap comes before the fourth. Every
		/// obstacle is at least 160 px from the next, across set boundaries too, so a jump or slide
		/// can end before the next one, and 260 px after a rope, so a hero who drops from it lands
		/// with room to spare.
		/// </summary>
		static readonly int[][] rampTable = {
			new int[] { 440, DECO, 330, 0 },
			new int[] { 440, DECO, 80, 1, DECO, 260, 2 },
			new int[] { 440, DECO, 150, 3, DECO, 380, 4 },
			new int[] { 440, DECO, 60, 5, DECO, 220, 0, DECO, 400, 1 },
			new int[] { 440, DECO, 200, 2 },
			new int[] { 440, LOW, 60, 111, DECO, 260, 1 },
			new int[] { 440, LOW, 100, 113, DECO, 320, 2 },
			new int[] { 440, LOW, 80, 112, ROPE, 240, 0 },
			new int[] { 440, ROPE, 80, 0, LOW, 340, 114 },
			new int[] { 440, LOW, 80, 115, DECO, 190, 3, GAP, 275, 50 },
			new int[] { 440, HANG, 80, 116, DECO, 280, 4 },
			new int[] { 440, HANG, 60, 117, DECO, 240, 5 },
			new int[] { 440, HANG, 80, 118, ROPE, 240, 0 },
			new int[] { 440, ROPE, 60, 0, HANG, 320, 116 },
			new int[] { 440, HANG, 80, 117, DECO, 200, 0, HANG, 320, 118 },
			new int[] { 560, LOW, 80, 111, HANG, 260, 116, LOW, 440, 113 },
			new int[] { 560, HANG, 80, 117, ROPE, 200, 0, LOW, 460, 112 },
			new int[] { 600, LOW, 60, 114, GAP, 215, 50, HANG, 420, 118 },
			new int[] { 600, ROPE, 40, 0, HANG, 300, 116, LOW, 460, 111 },
			new int[] { 400, DECO, 60, 3, ROPE, 140, 0, DECO, 330, 4 },
		};

		/// <summary>
		/// The tutorial's lessons, laid out in place of ramps 5 and 6 (jump) and 10 and 11 (slide)
		/// while it runs. RenderTutorial shows a lesson's arrow while the hero is still on the plain
		/// basic set before the lesson's set, so the obstacle stands there, before its own set
		/// starts, where the arrow points. The widths place the sets after them so that the arrows
		/// for the scripted enemies (x 3560, 6060, 7500) come as the hero reaches them, with ground
		/// under each enemy when it is placed.
		/// </summary>
		static readonly Dictionary<int, int[]> tutorialLessons = new Dictionary<int, int[]> {
			{ 5, new int[] { 575, LOW, -210, 111, DECO, 260, 1 } },
			{ 6, new int[] { 575, LOW, -210, 113, DECO, 320, 2 } },
			{ 10, new int[] { 370, HANG, -75, 116, DECO, 200, 4 } },
			{ 11, new int[] { 370, HANG, -75, 117, DECO, 160, 5 } },
		};

		/// <summary>
		/// Decoration types (keys of GameController.layer3TexCoords) for each layer type. Types 123
		/// to 130 can be blown up by the bomb and the laser.
		/// </summary>
		static readonly int[,] decorations = {
			{ 133, 137, 124, 139, 126, 138 },
			{ 134, 127, 125, 136, 130, 121 },
			{ 135, 128, 123, 138, 129, 122 }
		};

		/// <summary>
		/// rampDataNum is layer type × 20 + ramp number: the ramp number picks the layout and the
		/// layer type the path texture (101..103) and decorations. rampNo only counts the sets.
		/// </summary>
		public RampSet(ref b2World world, int rampNo, int rampDataNum)
		{
			int[] ramp;
			if (!Game.tutorialOn || !tutorialLessons.TryGetValue(rampDataNum, out ramp)) ramp = rampTable[rampDataNum % 20];
			int layerType = rampDataNum / 20;
			startPos = new b2Vec2(rampDistance, 0);
			width = ramp[0];
			rampDistance += width;
			destroyed = false;

			// The ground is laid in blocks between the row's gaps; neighbouring sets meet edge to
			// edge.
			float from = 0;
			for (int k = 1; k + 2 < ramp.Length; k += 3) {
				if (ramp[k] == GAP) {
					addGround(ref world, from, ramp[k + 1], layerType);
					from = ramp[k + 1] + ramp[k + 2];
				}
			}
			addGround(ref world, from, width, layerType);

			for (int k = 1; k + 2 < ramp.Length; k += 3) {
				float x = startPos.x + ramp[k + 1];
				switch (ramp[k]) {
				case LOW:
					addLowBarrier(ref world, x, ramp[k + 2]);
					break;
				case HANG:
					addHangingBarrier(ref world, x, ramp[k + 2]);
					break;
				case ROPE:
					// The bar hangs to 165 px below the anchor, 4 px above a running hero's head:
					// running passes under it, a jump catches it.
					objList.Add(new gameRope(ref world, new b2Vec2(x, GROUND + 74 + 165), true, 0));
					break;
				case DECO:
					addDecoration(ref world, x, decorations[layerType, ramp[k + 2]]);
					break;
				case GAP:
					addJumpClues(ref world, x + ramp[k + 2] / 2);
					break;
				}
			}
		}

		/// <summary>
		/// A ground block from x a to x b of the set, its top edge at GROUND.
		/// </summary>
		void addGround(ref b2World world, float a, float b, int layerType)
		{
			objList.Add(new Path(ref world, new b2Vec2((a + b) / 2, GROUND / 2), new b2Vec2(b - a, GROUND), 0, startPos, 101 + layerType, LAYER1_TEXTURE));
		}

		/// <summary>
		/// A barrier standing on the ground, with a pair of jump clues around it so bikes and a
		/// powered hero jump it. Its size follows the hero's jump, about 9 px high at 60 fps and 22
		/// px at 30 fps, so a timed jump clears it.
		/// </summary>
		void addLowBarrier(ref b2World world, float x, int textureType)
		{
			b2Vec2 size = RenderingEngine.frameRate60 ? new b2Vec2(12, 4) : new b2Vec2(26, 14);
			addJumpClues(ref world, x);
			objList.Add(new BarrierLower(ref world, new b2Vec2(x, GROUND), size, textureType, LAYER1_TEXTURE));
		}

		/// <summary>
		/// A pair of jump clues around an obstacle centred at x, joined by their bridge: bikes and
		/// a powered hero jump it there.
		/// </summary>
		void addJumpClues(ref b2World world, float x)
		{
			objList.Add(new EnemyJumpSensorClue(ref world, new b2Vec2(x - 60, GROUND + 20), new b2Vec2(10, 40), 0, 0));
			objList.Add(new EnemyJumpSensorClue(ref world, new b2Vec2(x + 40, GROUND + 20), new b2Vec2(10, 40), 0, 1));
		}

		/// <summary>
		/// A bell barrier at half its sheet size, its bottom 30 px above the ground: above a sliding
		/// hero (22 px) and below a running one's shoulders (62 px). The rope comes down from above
		/// the screen.
		/// </summary>
		void addHangingBarrier(ref b2World world, float x, int textureType)
		{
			int[] rect = Barrier.upRect(textureType);
			b2Vec2 size = new b2Vec2(rect[2] / 2, rect[3] / 2);
			int ropeLength = 90;
			objList.Add(new Barrier(ref world, new b2Vec2(x - 15, GROUND + 30 + size.y + 1.1f * ropeLength), size, textureType, LAYER1_TEXTURE, ropeLength));
		}

		/// <summary>
		/// A decoration standing on the ground, at half its sheet size and without a body.
		/// </summary>
		void addDecoration(ref b2World world, float x, int type)
		{
			int index = GameController.gameInstance.layer3TexCoords[type] * 8;
			float[] uv = GameController.gameInstance.layer3TextureIndices;
			b2Vec2 size = new b2Vec2((uv[index + 2] - uv[index]) * 256, (uv[index + 5] - uv[index + 1]) * 256);
			objList.Add(new BackgroundObjectLayer1(ref world, new b2Vec2(x, GROUND + size.y / 2), size, 0, 1, type, LAYER1_TEXTURE));
		}

		public void Render()
		{
			for (int i = 0; i < objList.Count; i++) {
				objList[i].Render();
			}
		}

		/// <summary>
		/// Drops objects that were destroyed (blown barriers, passed clues and ropes), freeing their
		/// bodies, and advances the rest. Once the set's right end has passed the left edge of the
		/// screen, the set is flagged destroyed; GameController then frees it with destroyBody.
		/// </summary>
		public void AdjustPositions()
		{
			Hero hero = GameController.gameInstance.hero;
			if (hero.m_centre.x - hero.m_dimensions.x / 6 - hero.initialX > startPos.x + width) {
				destroyed = true;
				return;
			}
			for (int i = 0; i < objList.Count; i++) {
				if (objList[i].destroyed) {
					objList[i].destroyBody();
					objList.RemoveAt(i);
					i--;
				}
				else {
					objList[i].AdjustPositions();
				}
			}
		}

		public void destroyBody()
		{
			while (objList.Count > 0) {
				objList.ElementAt(0).destroyBody();
				objList.RemoveAt(0);
			}
		}
	}
}
