using System;
using NinjaMission;

/// <summary>
/// Game state shared by every screen. The starting values open the home screen for a new player,
/// whose first run is the tutorial. The state lives for the whole process and is not saved.
/// </summary>
public static class Game
{
	public static bool isHomeScreenVisible = true;
	/// <summary>
	/// 0 none, 1 store, 2 missions, 3 power-ups, 4 settings, 5 stats, 6 pause, 7 game over.
	/// </summary>
	public static int currentTab = 0;
	public static GameScreens currentScreen = GameScreens.Menu;
	public static bool tutorialOn = true;
	public static int kidsModeEnabled = 0;
	public static int kidsMode = 0;
	public static int adsRemoved = 0;
	/// <summary>
	/// 1 mutes every sound; see AudioManager.updateMute.
	/// </summary>
	public static int musicMuted = 0;
	public static int characterType = 0;
	/// <summary>
	/// Which hero sheets are loaded. It starts unlike isHomeScreenVisible so the first frame
	/// loads them.
	/// </summary>
	public static bool textureLoadedForHomeScreen = false;
	public static bool changeHeroTexture = false;
	public static bool changeMapTexture = false;
	public static int achGlobalRankOneAchieved = 0;

	/// <summary>
	/// The coin wallet.
	/// </summary>
	public static int totalJewelsLeft = 0;
	public static int lifetimeJewels = 0;
	public static int totalOverallEnemiesKilled = 0;
	public static int gamesPlayed = 0;
	/// <summary>
	/// The best score is the leaderboard's, so the one a player makes is the one sent.
	/// </summary>
	public static int bestScore {
		get { return (int)VelrinorBoard.bestScore; }
		set { VelrinorBoard.bestScore = value; }
	}
	public static int bestRopeSwings = 0;
	public static int bestJewelGame = 0;
	public static int bestDistanceGame = 0;
	public static int bestEnemiesKilledInAGame = 0;

	/// <summary>
	/// Takes the 23 values GameController.Render sends at game over, in its order. A revived game
	/// reports again with the save-me snapshot in entries 12 to 22, so totals add only what is
	/// new since the snapshot, and a non-zero snapshot means the game was already counted.
	/// </summary>
	public static void updateStats(int[] s)
	{
		int kills = 0;
		int killsBefore = 0;
		int snapshot = 0;
		for (int i = 1; i <= 8; i++) {
			kills += s[i];
			killsBefore += s[i + 11];
		}
		for (int i = 12; i < 23; i++) {
			snapshot += s[i];
		}
		if (snapshot == 0) {
			gamesPlayed++;
		}
		totalJewelsLeft += s[11] - s[22];
		lifetimeJewels += s[11] - s[22];
		totalOverallEnemiesKilled += kills - killsBefore;

		bestEnemiesKilledInAGame = Math.Max(bestEnemiesKilledInAGame, kills);
		bestRopeSwings = Math.Max(bestRopeSwings, s[9]);
		bestDistanceGame = Math.Max(bestDistanceGame, s[10]);
		bestJewelGame = Math.Max(bestJewelGame, s[11]);
		if (s[0] > bestScore) {
			bestScore = s[0];
			if (VelrinorBoard.instance != null) VelrinorBoard.instance.SubmitScore(null, bestScore, 0);
		}
	}
}
