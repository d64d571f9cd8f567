using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using NinjaMission;
using Xunit;
using static MenuTests;

/// <summary>
/// The leaderboard jobs, played through the scene the host builds, against a ScoresServer on a
/// free loopback port.
/// </summary>
public class LeaderboardTests : IDisposable
{
	readonly ScoresServer server;
	readonly HttpClient http = new HttpClient();

	public LeaderboardTests()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		server = new ScoresServer(((IPEndPoint)probe.LocalEndpoint).Port);
		probe.Stop();
		server.Start();
		scoresUrl = server.Url + "/velrinor";
		VelrinorBoard.initializedLeaderboard = VelrinorBoard.sentHighScoreToServer = false;
		VelrinorBoard.PlayerName = VelrinorBoard.prevRankChase = VelrinorBoard.globalLeaderBoard1Rank = VelrinorBoard.globalLeaderBoard2Rank = string.Empty;
		Game.bestScore = 0;
	}

	public void Dispose()
	{
		scoresUrl = "http://127.0.0.1:9";
		server.Stop();
	}

	/// <summary>A device checks in, as a copy of the game does when it starts; the reply holds its profile.</summary>
	string CheckIn(string id) => Post("/api/parse", "\"device_info\":{\"deviceId\":\"" + id + "\"}, \"request\":{\"type\":\"check device Id\"}");

	/// <summary>Another device checks in and sends a score, as another copy of the game would.</summary>
	void OtherDevice(string id, int score)
	{
		CheckIn(id);
		Post("/sendscoreapi/parse", "\"deviceId\":\"" + id + "\", \"request\":{\"type\":\"update and send score\", \"data\":{\"score\":\"" + score + "\"}}");
	}

	string Post(string path, string data)
	{
		string request = "{\"timestamp\":\"\", \"gameid\":\"YOUR_GAME_ID\", \"data\":{\"request_id\":\"YOUR_GAME_ID1\", " + data + "}}";
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { ["request"] = request });
		return http.PostAsync(server.Url + "/velrinor" + path, form).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Runs frames while the server answers, until the condition holds or 5 s pass.</summary>
	static void Wait(Scene s, Func<bool> done)
	{
		for (long end = Environment.TickCount64 + 5000; !done() && Environment.TickCount64 < end; Thread.Sleep(2)) s.Frames(1);
		Assert.True(done());
	}

	static LeaderboardScreen Screen => ScreenHandler.instance.leaderboardScreen;

	static string Row(int i)
	{
		LeaderboardEntry e = Screen.globalEntries[i];
		return e.playerRank.text + " " + e.playerName.text + " " + e.playerScore.text;
	}

	static string Panel() => string.Join("|", Row(0), Row(1), Row(4), Screen.rankText.text, ScreenHandler.instance.userMessageLabel.text);

	[Fact]
	public void BestScoreOfAGameReachesTheServerAndTheBoardShowsItsRank()
	{
		OtherDevice("other-device", 200);
		Scene s = Home();
		Wait(s, () => Screen.rankText.text == "2/2");
		Run(s);
		Until(s, () => s.engine.gameOverTab.activeInHierarchy, 6000);
		Assert.True(Game.bestScore > 200);
		Wait(s, () => Screen.rankText.text == "1/2");
		Assert.Equal(Game.bestScore, server.BestScore(gamePrefOldAndroid.getDeviceId(), 0));
		Assert.Equal("Better than 100% of players", ScreenHandler.instance.userMessageLabel.text);

		Assert.True(s.Click("leaderboardButton"));
		Wait(s, () => Row(0) != "  ");
		Assert.Equal("1. Me " + Game.bestScore, Row(0));
		Assert.Equal("2. Ninja1001 200", Row(1));
		Assert.Equal("  ", Row(4));
	}

	[Fact]
	public void PagingMovesTheRows()
	{
		for (int i = 1; i <= 7; i++) OtherDevice("device" + i, i * 100);
		// The check-in sends the stored best as it is.
		Game.bestScore = 150;
		Scene s = Home();
		Wait(s, () => Screen.rankText.text == "7/8");
		s.Click("leaderboardButton");
		Wait(s, () => Row(0) == "1. Ninja1007 700");
		Assert.Equal("7/8 Me ", Row(4));

		s.Click("nextPageButton");
		Wait(s, () => Row(0) == "5. Ninja1003 300");
		Assert.Equal("7. Me 150", Row(2));
		Assert.Equal("  ", Row(4));

		s.Click("previousPageButton");
		Wait(s, () => Row(0) == "1. Ninja1007 700");
		Assert.Equal("4. Ninja1004 400", Row(3));
		Assert.Equal("Me", Screen.globalEntries[4].playerName.text);
	}

	[Fact]
	public void NameCommandChangesTheNameTheServerHoldsForTheDevice()
	{
		Scene s = Home();
		Wait(s, () => VelrinorBoard.initializedLeaderboard);
		Assert.Contains("\"userName\":\"Ninja1001\"", CheckIn(gamePrefOldAndroid.getDeviceId()));
		s.Command("name Kage Ninja");
		Wait(s, () => CheckIn(gamePrefOldAndroid.getDeviceId()).Contains("\"userName\":\"Kage Ninja\""));
	}

	[Fact]
	public void ErrorResponseChangesNothing()
	{
		OtherDevice("other-device", 500);
		Scene s = Home();
		Wait(s, () => Screen.rankText.text == "2/2");
		string before = Panel();

		// Board 5 does not exist: the server answers with an error code.
		VelrinorBoard.instance.SubmitScore(null, 900, 5);
		s.Frames(60);
		Thread.Sleep(300);
		s.Frames(2);
		Assert.Equal(0, server.BestScore(gamePrefOldAndroid.getDeviceId(), 0));
		Assert.Equal(string.Empty, VelrinorBoard.globalLeaderBoard2Rank);
		Assert.Equal(before, Panel());

		// No server at all: the requests fail quietly and the game plays on.
		server.Stop();
		Assert.True(s.Click("leaderboardButton") && s.Click("nextPageButton") && s.Click("closeLeaderboardButton"));
		Run(s);
		Thread.Sleep(300);
		s.Frames(60);
		Assert.True(int.Parse(s.engine.textCanvas[1].text) > 0);
		Assert.Equal(0, s.errors);
	}
}
