using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[CollectionDefinition("Leaderboard", DisableParallelization = true)]
public class LeaderboardCollection { }

/// <summary>VelrinorBoard and the leaderboard panel against a ScoresServer on a free loopback port.</summary>
[Collection("Leaderboard")]
public class LeaderboardTests : IDisposable
{
	readonly ScoresServer server;
	readonly List<GameObject> made = new List<GameObject>();
	readonly LeaderboardScreen screen;
	readonly ScreenHandler handler;
	readonly HttpClient http = new HttpClient();

	public LeaderboardTests() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		server = new ScoresServer(((IPEndPoint)probe.LocalEndpoint).Port);
		probe.Stop();
		server.Start();
		VelrinorBoard.baseUrl = server.Url + "/velrinor";
		VelrinorBoard.instance = null;
		VelrinorBoard.initializedLeaderboard = VelrinorBoard.sentHighScoreToServer = false;
		VelrinorBoard.PlayerName = VelrinorBoard.prevRankChase = VelrinorBoard.globalLeaderBoard1Rank = VelrinorBoard.globalLeaderBoard2Rank = string.Empty;
		VelrinorBoard.bestScore = 0;

		screen = Make<LeaderboardScreen>("leaderboardScreen");
		for (int i = 0; i < screen.globalEntries.Length; i++) {
			LeaderboardEntry e = screen.globalEntries[i] = Make<LeaderboardEntry>("globalEntries" + i);
			(e.playerRank, e.playerName, e.playerScore, e.rankChange) = (Make<Text>("playerRank"), Make<Text>("playerName"), Make<Text>("playerScore"), Make<Text>("rankChange"));
		}
		screen.rankText = Make<Text>("rankText");
		handler = Make<ScreenHandler>("ScreenHandler");
		(handler.leaderboardScreen, handler.userMessageLabel) = (screen, Make<Text>("userMessageLabel"));
		Send(handler, "Awake");
	}

	public void Dispose() {
		foreach (GameObject g in made) UnityEngine.Object.Destroy(g);
		VelrinorBoard.instance = null;
		ScreenHandler.instance = null;
		server.Stop();
	}

	T Make<T>(string name) where T : Component {
		GameObject g = new GameObject(name);
		made.Add(g);
		return g.AddComponent<T>();
	}

	static void Send(object target, string message) => target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);

	/// <summary>Runs frames until the condition holds or the time is up.</summary>
	static bool StepUntil(Func<bool> done, int ms = 5000) {
		for (long end = Environment.TickCount64 + ms; !done() && Environment.TickCount64 < end; Thread.Sleep(5)) Coroutines.Step();
		return done();
	}

	/// <summary>Another device checks in and sends a score, as another copy of the game would.</summary>
	void OtherDevice(string id, int score) {
		Post("/api/parse", "\"device_info\":{\"deviceId\":\"" + id + "\"}, \"request\":{\"type\":\"check device Id\"}");
		Post("/sendscoreapi/parse", "\"deviceId\":\"" + id + "\", \"request\":{\"type\":\"update and send score\", \"data\":{\"score\":\"" + score + "\"}}");
	}

	string Post(string path, string data) {
		string request = "{\"timestamp\":\"\", \"gameid\":\"YOUR_GAME_ID\", \"data\":{\"request_id\":\"YOUR_GAME_ID1\", " + data + "}}";
		FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { ["request"] = request });
		return http.PostAsync(server.Url + "/velrinor" + path, form).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Creates the board and lets its device check and the submit that follows finish.</summary>
	VelrinorBoard StartBoard(string rankAfterInit) {
		VelrinorBoard board = Make<VelrinorBoard>("VelrinorBoard");
		Send(board, "Awake");
		Send(board, "Start");
		Assert.True(StepUntil(() => screen.rankText.text == rankAfterInit), "rank after start: " + screen.rankText.text);
		return board;
	}

	string Row(int i) => screen.globalEntries[i].playerRank.text + " " + screen.globalEntries[i].playerName.text + " " + screen.globalEntries[i].playerScore.text;
	string Panel() => string.Join("|", Row(0), Row(1), Row(4), screen.rankText.text, handler.userMessageLabel.text);

	[Fact]
	public void SubmitThenFetchShowsRanksOfBothDevices() {
		OtherDevice("other-device", 200);
		VelrinorBoard board = StartBoard("2/2");
		board.SubmitScore(null, 300, 0);
		Assert.True(StepUntil(() => screen.rankText.text == "1/2"));
		Assert.Equal(300, server.BestScore(gamePrefOldAndroid.getDeviceId(), 0));
		Assert.Equal("Better than 100% of players", handler.userMessageLabel.text);
		Assert.Equal("+1", screen.globalEntries[0].rankChange.text);

		handler.openLeaderboard();
		Assert.True(screen.gameObject.activeSelf);
		Assert.True(StepUntil(() => Row(0) != "  "));
		Assert.Equal("1. Me 300", Row(0));
		Assert.Equal("2. Ninja1001 200", Row(1));
		Assert.Equal("  ", Row(4));
	}

	[Fact]
	public void PagingMovesTheRows() {
		for (int i = 1; i <= 7; i++) OtherDevice("device" + i, i * 100);
		VelrinorBoard.bestScore = 149;
		StartBoard("7/8");
		handler.openLeaderboard();
		Assert.True(StepUntil(() => Row(0) == "1. Ninja1007 700"));
		Assert.Equal("7/8 Me ", Row(4));

		handler.nextLeaderboardPage();
		Assert.True(StepUntil(() => Row(0) == "5. Ninja1003 300"));
		Assert.Equal("7. Me 150", Row(2));
		Assert.Equal("  ", Row(4));

		handler.previousLeaderboardPage();
		Assert.True(StepUntil(() => Row(0) == "1. Ninja1007 700"));
		Assert.Equal("4. Ninja1004 400", Row(3));
		Assert.Equal("Me", screen.globalEntries[4].playerName.text);
	}

	[Fact]
	public void ErrorResponseChangesNothing() {
		Assert.Contains("\"code\":\"1001\"", Post("/sendscoreapi/parse", "\"deviceId\":\"x\""));
		OtherDevice("other-device", 500);
		VelrinorBoard board = StartBoard("2/2");
		string before = Panel();

		// Board 5 does not exist: the server answers with an error code.
		board.SubmitScore(null, 900, 5);
		StepUntil(() => false, 1000);
		Assert.Equal(1, server.BestScore(gamePrefOldAndroid.getDeviceId(), 0));
		Assert.Equal(string.Empty, VelrinorBoard.globalLeaderBoard2Rank);
		Assert.Equal(before, Panel());

		// No server at all: the request fails quietly and the panel keeps its rows.
		server.Stop();
		handler.nextLeaderboardPage();
		StepUntil(() => false, 500);
		Assert.Equal(before, Panel());
	}
}
