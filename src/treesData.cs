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
		/// Double-scale sizes of the far and near objects, matching their sheet rects.
		/// </summary>
		static readonly int[,] farSize = { { 218, 252 }, { 132, 251 }, { 154, 251 }, { 131, 254 }, { 131, 254 }, { 197, 254 } };
		static readonly int[,] nearSize = {
			{ 163, 58 }, { 163, 88 }, { 76, 49 }, { 76, 49 }, { 76, 49 }, { 246, 80 }, { 246, 67 },
			{ 36, 184 }, { 31, 184 }, { 66, 184 }, { 66, 184 }, { 20, 183 }, { 147, 153 }, { 106, 152 },
			{ 255, 82 }, { 256, 38 }, { 256, 35 }, { 80, 79 }, { 80, 82 }, { 80, 82 }, { 80, 82 }
		};

		/// <summary>
		/// Near objects by row, back to front: low hills, trees, bushes and fences.
		/// </summary>
		static readonly int[] hills = { 206, 207, 215, 201, 202 };
		static readonly int[] trees = { 208, 210, 213, 209, 211, 214, 212 };
		static readonly int[] bushes = { 203, 218, 204, 219, 205, 220, 221 };

		static treesData()
		{
			// Far layer: five hills or towers standing on the horizon at y 150, about 96 apart,
			// with a thorn bush in front from set 2 on.
			for (int s = 0; s < 5; s++) {
				for (int i = 0; i < 5; i++) {
					add(s, 301 + (s + 2 * i) % 3, 48 + 96 * i + (s * 37 + i * 23) % 30 - 15, 150);
				}
				if (s >= 2) {
					add(s, 302 + s, 100 + 80 * s, 140);
				}
			}
			// Near layer: the variant v shifts which objects appear and where. Everything stands
			// on the ground line at y 134, just under the top of the ground.
			for (int s = 5; s < 35; s++) {
				int v = (s - 5) % 10;
				for (int i = 0; i < 4; i++) {
					add(s, hills[(v + i) % 5], 60 + 120 * i, 134);
				}
				for (int i = 0; i < 3; i++) {
					add(s, trees[(v + 3 * i) % 7], 40 + 160 * i + (v * 29) % 80, 134);
				}
				for (int i = 0; i < 3; i++) {
					add(s, bushes[(2 * v + i) % 7], 100 + 150 * i + (v * 17) % 50, 136);
				}
				if (v % 3 == 0) {
					add(s, 216 + v % 2, 120, 136);
					add(s, 217 - v % 2, 360, 136);
				}
			}
		}

		/// <summary>
		/// Adds an object of the given type centred at screen x with its bottom edge at screen y,
		/// converted to the table's double-scale top-left form.
		/// </summary>
		static void add(int set, int type, float centreX, float bottomY)
		{
			int w = type > 300 ? farSize[type - 301, 0] : nearSize[type - 201, 0];
			int h = type > 300 ? farSize[type - 301, 1] : nearSize[type - 201, 1];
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
