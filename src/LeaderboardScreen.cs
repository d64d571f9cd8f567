using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboard panel: five rows of rank, name and score, and the player's global rank as
/// "rank/total". VelrinorBoard fills it; ScreenHandler opens it and turns its pages.
/// </summary>
public class LeaderboardScreen : MonoBehaviour
{
	public LeaderboardEntry[] globalEntries = new LeaderboardEntry[5];
	public Text rankText;

	/// <summary>
	/// Empties every row, rank change included, before a new page is filled in. A short last
	/// page then leaves no rows of the page before it.
	/// </summary>
	public void ResetUpdateRanksGlobal () {
		foreach(LeaderboardEntry entry in globalEntries) {
			entry.playerRank.text = string.Empty;
			entry.playerName.text = string.Empty;
			entry.playerScore.text = string.Empty;
			entry.UpdateRanks(0);
		}
	}
}

/// <summary>
/// One leaderboard row. The player's own row reads "Me" and shows how far the daily rank moved.
/// </summary>
public class LeaderboardEntry : MonoBehaviour
{
	public Text playerRank;
	public Text playerName;
	public Text playerScore;
	public Text rankChange;

	/// <summary>
	/// Shows the daily rank change: "+3" for three places up, "-2" for two down, nothing for none.
	/// </summary>
	public void UpdateRanks (int rankDifference) {
		rankChange.text = rankDifference > 0 ? "+" + rankDifference : rankDifference < 0 ? rankDifference.ToString() : string.Empty;
	}
}
