using System;

namespace NinjaMission {
	/// <summary>
	/// The 36 coin formations. Shape s holds coinShapeArrayNumber[s] points; point i is
	/// (coinShapeArray[s, 2i], coinShapeArray[s, 2i + 1]) in grid units, 9 px across and 12 px up
	/// from y 201. Coins sit 3 units (27 px) apart and rows 2 units (24 px) apart, the lowest row
	/// at -9 (y 93, 69 px above the ground).
	/// </summary>
	public static class CoinData
	{
		public static int[] coinShapeArrayNumber = new int[36];
		public static int[,] coinShapeArray = new int[36, 18];

		/// <summary>
		/// Shape s is kind s % 6 with 4 + s / 6 coins: 0 a low line, 1 a raised line, 2 an arc,
		/// 3 a wave, 4 two rows, 5 a rising stair. Rows -9 and -7 are reached on foot, row -5 from
		/// a rope.
		/// </summary>
		static CoinData()
		{
			for (int s = 0; s < 36; s++) {
				int n = 4 + s / 6;
				coinShapeArrayNumber[s] = n;
				for (int i = 0; i < n; i++) {
					int x = 3 * i;
					int y = 0;
					switch (s % 6) {
					case 1:
						y = 2;
						break;
					case 2:
						y = 2 * (int)Math.Round(2 * Math.Sin(Math.PI * i / (n - 1)));
						break;
					case 3:
						y = 2 * (i % 2);
						break;
					case 4:
						// Two rows of (n + 1) / 2 coins, the upper row after the lower one.
						x = 3 * (i % ((n + 1) / 2));
						y = 2 * (i / ((n + 1) / 2));
						break;
					case 5:
						y = 2 * (3 * i / n);
						break;
					}
					coinShapeArray[s, 2 * i] = x;
					coinShapeArray[s, 2 * i + 1] = y - 9;
				}
			}
		}
	}
}
