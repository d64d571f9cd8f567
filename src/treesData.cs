namespace NinjaMission {
	/// <summary>
	/// Background scenery sets for BackgroundObjectSet. Set n owns 50 slots of 6 floats from
	/// n × 300: {type, x, y, width, height, angle}, at double scale (960 × 640) measured from the
	/// top-left, so an object is drawn at half its width and height. numObjectsTree[n] slots are
	/// used. Sets 0 to 4 are the far layer (types 301 to 306), sets 5 to 34 the near layer (types
	/// 201 to 221), ten variants for each of the three near sheets.
	/// </summary>
	public static class treesData
	{
		public static int[] numObjectsTree = new int[35];
		public static float[] objectsDataTree = new float[35 * 300];

		/// <summary>
		/// Sheet rects of the far (301..306) and near (201..221) objects; their width and height
		/// are the objects' double-scale size.
		/// </summary>
		static readonly int[][] farRects = {
			GameController.layer3Obj1Rect, GameController.layer3Obj2Rect, GameController.layer3Obj3Rect,
			GameController.layer3Obj4Rect, GameController.layer3Obj5Rect, GameController.layer3Obj6Rect
		};
		static readonly int[][] nearRects = {
			GameController.layer2Obj1Rect, GameController.layer2Obj2Rect, GameController.layer2Obj3Rect,
			GameController.layer2Obj4Rect, GameController.layer2Obj5Rect, GameController.layer2Obj6Rect,
			GameController.layer2Obj7Rect, GameController.layer2Obj8Rect, GameController.layer2Obj9Rect,
			GameController.layer2Obj10Rect, GameController.layer2Obj11Rect, GameController.layer2Obj12Rect,
			GameController.layer2Obj13Rect, GameController.layer2Obj14Rect, GameController.layer2Obj15Rect,
			GameController.layer2Obj16Rect, GameController.layer2Obj17Rect, GameController.layer2Obj18Rect,
			GameController.layer2Obj19Rect, GameController.layer2Obj20Rect, GameController.layer2Obj21Rect
		};

		/// <summary>
		/// Near objects by row, back to front: low hills, trees, bushes and fences.
		/// </summary>
		static readonly int[] hills = { 206, 207, 215, 201, 202 };
		static readonly int[] trees = { 208, 210, 213, 209, 211, 214, 212 };
		static readonly int[] bushes = { 203, 218, 204, 219, 205, 220, 221 };

		static treesData()
		{
			// Far layer: five hills or towers standing on the horizon at y 46, about 96 apart,
			// with a thorn bush in front from set 2 on.
			for (int s = 0; s < 5; s++) {
				for (int i = 0; i < 5; i++) {
					add(s, 301 + (s + 2 * i) % 3, 48 + 96 * i + (s * 37 + i * 23) % 30 - 15, 46);
				}
				if (s >= 2) {
					add(s, 302 + s, 100 + 80 * s, 36);
				}
			}
			// Near layer: the variant v shifts which objects appear and where. Everything stands
			// on the ground line at y 18, just under the top of the ground.
			for (int s = 5; s < 35; s++) {
				int v = (s - 5) % 10;
				for (int i = 0; i < 4; i++) {
					add(s, hills[(v + i) % 5], 60 + 120 * i, 18);
				}
				for (int i = 0; i < 3; i++) {
					add(s, trees[(v + 3 * i) % 7], 40 + 160 * i + (v * 29) % 80, 18);
				}
				for (int i = 0; i < 3; i++) {
					add(s, bushes[(2 * v + i) % 7], 100 + 150 * i + (v * 17) % 50, 20);
				}
				if (v % 3 == 0) {
					add(s, 216 + v % 2, 120, 20);
					add(s, 217 - v % 2, 360, 20);
				}
			}
		}

		/// <summary>
		/// Adds an object of the given type centred at screen x with its bottom edge at screen y,
		/// converted to the table's double-scale top-left form.
		/// </summary>
		static void add(int set, int type, float centreX, float bottomY)
		{
			int[] rect = type > 300 ? farRects[type - 301] : nearRects[type - 201];
			int w = rect[2];
			int h = rect[3];
			int k = set * 300 + numObjectsTree[set]++ * 6;
			objectsDataTree[k] = type;
			objectsDataTree[k + 1] = 2 * centreX - w / 2f;
			objectsDataTree[k + 2] = 2 * (320 - bottomY) - h;
			objectsDataTree[k + 3] = w;
			objectsDataTree[k + 4] = h;
			objectsDataTree[k + 5] = 0;
		}
	}
}
