using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the leaderboard panel and the game-over message label, and handles the leaderboard
/// buttons: open, close, next page and previous page.
/// </summary>
public class ScreenHandler : MonoBehaviour
{
	public static ScreenHandler instance;
	public LeaderboardScreen leaderboardScreen;
	public Text userMessageLabel;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Shows the panel and fetches the first page with the player's ranks.
	/// </summary>
	public void openLeaderboard () {
		leaderboardScreen.gameObject.SetActive(true);
		leaderboardScreen.ResetUpdateRanksGlobal();
		VelrinorBoard.instance.fetchScore(leaderboardScreen, 0);
	}

	public void closeLeaderboard () {
		leaderboardScreen.gameObject.SetActive(false);
	}

	public void nextLeaderboardPage () {
		VelrinorBoard.instance.fetchNextScore(leaderboardScreen, 0, true);
	}

	public void previousLeaderboardPage () {
		VelrinorBoard.instance.fetchNextScore(leaderboardScreen, 0, false);
	}
}
