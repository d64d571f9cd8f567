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
		const float GROUND = 128;

		/// <summary>
		/// Material pass of the layer-1 sheet holding the paths, barriers and decorations.
		/// </summary>
		const int LAYER1_TEXTURE = 35;

		// Item kinds of rampTable: each item is {kind, x from the set's start, value}.
		const int LOW = 1, HANG = 2, ROPE = 3, DECO = 4;

		/// <summary>
		/// Ramp layouts by ramp number: the width, then the items. LOW is a barrier to jump (value:
		/// texture 111..115), HANG a bell barrier to slide under (116..118), ROPE a rope to catch
		/// with a jump, DECO a decoration (value: slot in decorations). 0..4 are the basic ramps,
		/// plain ground (0 is the start, under the first rope); 5..9 teach jumping, with 5 and 6 the
		/// tutorial's jump lessons; 10..14 teach sliding, with 10 and 11 its slide lessons; 15..18
		/// are the hard ramps and 19 the calm end of a group. Every obstacle is at least 160 px from
		/// the next, across set boundaries too, so a jump or slide can end before the next one, and
		/// 260 px after a rope, so a hero who drops from it lands with room to spare.
		/// The tutorial only uses rows 440 wide, so its sets start at multiples of 440 and its
		/// scripted enemies (x 3560, 6060, 7500) land on the plain ground of basic sets 8, 13
		/// and 17.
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
			new int[] { 440, LOW, 80, 115, DECO, 190, 3, LOW, 300, 111 },
			new int[] { 440, HANG, 80, 116, DECO, 280, 4 },
			new int[] { 440, HANG, 60, 117, DECO, 240, 5 },
			new int[] { 440, HANG, 80, 118, ROPE, 240, 0 },
			new int[] { 440, ROPE, 60, 0, HANG, 320, 116 },
			new int[] { 440, HANG, 80, 117, DECO, 200, 0, HANG, 320, 118 },
			new int[] { 560, LOW, 80, 111, HANG, 260, 116, LOW, 440, 113 },
			new int[] { 560, HANG, 80, 117, ROPE, 200, 0, LOW, 460, 112 },
			new int[] { 600, LOW, 60, 114, LOW, 240, 115, HANG, 420, 118 },
			new int[] { 600, ROPE, 40, 0, HANG, 300, 116, LOW, 460, 111 },
			new int[] { 400, DECO, 60, 3, ROPE, 140, 0, DECO, 330, 4 },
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
			int[] ramp = rampTable[rampDataNum % 20];
			int layerType = rampDataNum / 20;
			startPos = new b2Vec2(rampDistance, 0);
			width = ramp[0];
			rampDistance += width;
			destroyed = false;

			// One ground block per set, so neighbouring sets meet edge to edge with no gap.
			objList.Add(new Path(ref world, new b2Vec2(width / 2, GROUND / 2), new b2Vec2(width, GROUND), 0, startPos, 101 + layerType, LAYER1_TEXTURE));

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
				}
			}
		}

		/// <summary>
		/// A barrier standing on the ground, with a pair of jump clues around it so bikes and a
		/// powered hero jump it. Its size follows the hero's jump, about 9 px high at 60 fps and 22
		/// px at 30 fps, so a timed jump clears it.
		/// </summary>
		void addLowBarrier(ref b2World world, float x, int textureType)
		{
			b2Vec2 size = RenderingEngine.frameRate60 ? new b2Vec2(12, 4) : new b2Vec2(26, 14);
			objList.Add(new EnemyJumpSensorClue(ref world, new b2Vec2(x - 60, GROUND + 20), new b2Vec2(10, 40), 0, 0));
			objList.Add(new BarrierLower(ref world, new b2Vec2(x, GROUND), size, textureType, LAYER1_TEXTURE));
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
