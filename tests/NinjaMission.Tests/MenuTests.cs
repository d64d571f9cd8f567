using System;
using System.Linq;
using NinjaMission;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The home screen and the menu jobs, clicked through the scene the host builds.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Where the game's scores requests go: a closed loopback port unless a test starts a server.
	/// </summary>
	internal static string scoresUrl = "http://127.0.0.1:9";

	/// <summary>A new scene on the home screen, past the tutorial, as the host starts it.</summary>
	internal static Scene Home()
	{
		VelrinorBoard.baseUrl = scoresUrl;
		Game.isHomeScreenVisible = true;
		Game.currentTab = 0;
		Game.currentScreen = GameScreens.Menu;
		Game.tutorialOn = false;
		Game.kidsMode = 0;
		Common.rand = new System.Random(7);
		Scene s = Scene.Build();
		s.Frames(2);
		return s;
	}

	/// <summary>A run started from the home screen, the hero let off the starting rope.</summary>
	internal static Scene Run()
	{
		return Run(Home());
	}

	internal static Scene Run(Scene s)
	{
		Assert.True(s.Click("homeScreenStartButton"));
		s.Frames(2);
		s.Key("up");
		s.Frames(45);
		return s;
	}

	/// <summary>A run with only the level in the hero's way: no enemies and no power-ups.</summary>
	internal static Scene Clear()
	{
		return Clear(Run());
	}

	internal static Scene Clear(Scene s)
	{
		GameController g = GameController.gameInstance;
		foreach (Enemy e in g.enemyListFront.Concat(g.enemyListBack)) e.destroyed = true;
		g.startingEnemyCreated = g.endingEnemyCreated = 1 << 28;
		g.lastPowerDistance = 1e9f;
		s.Frames(1);
		return s;
	}

	/// <summary>Runs frames until the condition holds, at most the given number, and asserts it and that the game threw nothing.</summary>
	internal static void Until(Scene s, Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) s.Frames(1);
		Assert.True(done());
		Assert.Equal(0, s.errors);
	}

	[Fact]
	public void HomeScreenShowsStartButtonTitleAndHeroOnItsRope()
	{
		Scene s = Home();
		s.Frames(120);
		string shown = s.Show();
		Assert.Contains("homeScreenStartButton", shown);
		Assert.Contains("statsTabButton", shown);
		Assert.Contains("#14=", shown);
		Assert.Contains("#10=", shown);
		Assert.Contains("#8=", shown);
	}

	[Fact]
	public void StartButtonBeginsARunThatScores()
	{
		Scene s = Run();
		Assert.False(Game.isHomeScreenVisible);
		Assert.True(s.engine.playScreen.activeSelf);
		int before = int.Parse(s.engine.textCanvas[1].text);
		s.Frames(60);
		Assert.True(int.Parse(s.engine.textCanvas[1].text) > before);
		Assert.NotEqual(0f, s.engine.textCanvas[1].transform.localScale.x);
	}

	[Fact]
	public void TabsOpenWithTheirValuesAndClose()
	{
		Scene s = Home();
		Game.bestScore = 4321;
		Assert.True(s.Click("statsTabButton"));
		s.Frames(1);
		Assert.True(s.engine.statsTab.activeInHierarchy);
		Assert.Equal("4321", s.engine.statsScreenBestScore.text);
		Assert.True(s.Click("homeScreenCloseButton"));
		s.Frames(1);
		Assert.False(s.engine.missionTab.activeSelf || s.engine.statsTab.activeSelf);
		Assert.True(s.engine.homeScreenStartButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void PauseShowsTheRunAndResumeGoesOn()
	{
		Scene s = Run();
		GameController g = GameController.gameInstance;
		// Paused with the magnet on, on the frame the run cycle wraps.
		g.powerList.Add(new Power(ref g.m_world, new Box2D.Common.b2Vec2(g.hero.m_centre.x + 100, 96), true, 0, 3));
		Until(s, () => g.powerNumber % 7 == 0 && g.hero.state == 1 && g.hero.counter == 47, 200);
		Assert.True(s.Click("pauseButton"));
		s.Frames(1);
		float x = GameController.gameInstance.hero.m_centre.x;
		s.Frames(30);
		Assert.True(s.engine.pauseTab.activeInHierarchy);
		Assert.Equal(s.engine.textCanvas[1].text, s.engine.pauseScreenCurrentScore.text);
		Assert.Equal(x, GameController.gameInstance.hero.m_centre.x);
		Assert.True(s.Click("resumeButton"));
		s.Frames(30);
		Assert.True(GameController.gameInstance.hero.m_centre.x > x);
		Assert.False(s.engine.pauseTab.activeInHierarchy);
		Assert.Equal(0, s.errors);
	}

	static Scene GameOver()
	{
		// With no life to spare the run ends at the first barrier the hero does not clear.
		Scene s = Run();
		Until(s, () => Game.currentTab == 7, 6000);
		s.Frames(1);
		Assert.True(s.engine.gameOverTab.activeInHierarchy);
		return s;
	}

	[Fact]
	public void SaveMeReturnsToTheRun()
	{
		Scene s = GameOver();
		GameController game = GameController.gameInstance;
		Assert.True(s.Click("saveMeButton"));
		s.Frames(60);
		Assert.Same(game, GameController.gameInstance);
		Assert.False(GameController.gameOver);
		Assert.True(s.engine.playScreen.activeSelf);
	}

	[Fact]
	public void PlayAgainStartsAFreshRunAndHomeGoesHome()
	{
		Scene s = GameOver();
		GameController old = GameController.gameInstance;
		Assert.True(s.Click("playAgainButton"));
		s.Frames(2);
		Assert.NotSame(old, GameController.gameInstance);
		Assert.False(GameController.gameOver || Game.isHomeScreenVisible);
		s = GameOver();
		Assert.True(s.Click("homeButton"));
		s.Frames(2);
		Assert.True(Game.isHomeScreenVisible);
		Assert.True(s.engine.homeScreenStartButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void SettingsTogglesShowTheirNewState()
	{
		Scene s = Home();
		Game.musicMuted = 0;
		Game.kidsModeEnabled = 0;
		s.Click("settingTabButton");
		s.Frames(1);
		Assert.True(s.Click("homeScreenSettingSoundButtonOff"));
		Assert.True(s.engine.homeScreenSettingSoundButtonOn.gameObject.activeInHierarchy);
		Assert.Equal(1, Game.musicMuted);
		Assert.True(AudioManager.instance.kick.mute);
		Assert.True(s.Click("homeScreenSettingTutorialButtonOFF"));
		Assert.True(Game.tutorialOn && s.engine.homeScreenSettingTutorialButtonOn.gameObject.activeInHierarchy);
		// Kids mode switches on only once bought.
		Assert.True(s.Click("homeScreenSettingKidsButtonOFF"));
		Assert.Equal(0, Game.kidsModeEnabled);
		Game.kidsMode = 1;
		Assert.True(s.Click("homeScreenSettingKidsButtonOFF"));
		Assert.True(Game.kidsModeEnabled == 1 && s.engine.homeScreenSettingKidsButtonOn.gameObject.activeInHierarchy);
		s.Click("homeScreenSettingSoundButtonOn");
		s.Click("homeScreenSettingKidsButtonOn");
		Assert.Equal(0, Game.musicMuted + Game.kidsModeEnabled);
	}

	[Fact]
	public void CharacterSelectMovesTheTick()
	{
		Scene s = Home();
		Game.characterType = 0;
		s.Click("storeTabButton");
		s.Frames(1);
		Assert.True(s.Click("storeScreenSelect3"));
		s.Frames(1);
		Assert.Equal(2, Game.characterType);
		Assert.True(s.engine.storeScreentick3.activeSelf && !s.engine.storeScreentick1.activeSelf);
		Assert.False(Game.changeHeroTexture);
	}

	[Fact]
	public void UpgradeIsPaidFromTheWalletOrChangesNothing()
	{
		Scene s = Home();
		Common.powerUpsStatus[3] = 0;
		Game.totalJewelsLeft = 1500;
		s.Click("powerUpsTabButton");
		s.Frames(1);
		Assert.True(s.Click("upgradeButton4"));
		Assert.Equal(1, Common.powerUpsStatus[3]);
		Assert.Equal(500, Game.totalJewelsLeft);
		Assert.Equal("1", s.engine.powerUpsLevel[3].text);
		Assert.Equal("500", s.engine.powerScreenTotalCoins.text);
		s.Click("upgradeButton4");
		Assert.Equal(1, Common.powerUpsStatus[3]);
		Assert.Equal(500, Game.totalJewelsLeft);
	}
}
