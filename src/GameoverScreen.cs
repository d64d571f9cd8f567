using UnityEngine.UI;

/// <summary>
/// Game-over texts that come from the scores server.
/// </summary>
public static class GameoverScreen
{
	/// <summary>
	/// Turns the global rank "rank/total" of the board just submitted to into "Better than N% of
	/// players". The label is left alone while the rank is unknown.
	/// </summary>
	public static void updatePercentage (Text userMessageLabel) {
		string globalRank = VelrinorBoard.instance != null && VelrinorBoard.instance.leaderBoard == 1 ? VelrinorBoard.globalLeaderBoard2Rank : VelrinorBoard.globalLeaderBoard1Rank;
		string[] parts = globalRank.Split('/');
		int rank, total;
		if(parts.Length != 2 || !int.TryParse(parts[0], out rank) || !int.TryParse(parts[1], out total) || rank < 1 || rank > total) {
			return;
		}
		// The others are everyone but the player; alone on the board counts as better than all.
		int others = total - 1;
		int percent = others > 0 ? (total - rank) * 100 / others : 100;
		userMessageLabel.text = "Better than " + percent + "% of players";
	}
}
