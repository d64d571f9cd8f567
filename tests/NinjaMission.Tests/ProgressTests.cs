using System;
using System.Collections.Generic;
using System.Linq;
using Box2D.Common;
using NinjaMission;
using Xunit;
using static MenuTests;

/// <summary>
/// Coins, power-ups, the head start, the tutorial run and missions, played through the scene the
/// host builds.
/// </summary>
public class ProgressTests : IDisposable
{
	// Mission state, lifetime kills and stored head starts outlive a scene; each test puts them back.
	readonly bool[] missions = (bool[])GameController.objectiveArray.Clone();
	readonly int multiplier = GameController.multiplierGame, kills = Game.totalOverallEnemiesKilled;

	public void Dispose()
	{
		missions.CopyTo(GameController.objectiveArray, 0);
		GameController.multiplierGame = multiplier;
		Game.totalOverallEnemiesKilled = kills;
		Common.powerUpsStatus[1] = 0;
	}


	/// <summary>A power-up of spawn kind 0..6 dx ahead of the hero, at the height createPower uses.</summary>
	static void PlacePower(GameController g, float dx, int kind)
	{
		g.powerList.Add(new Power(ref g.m_world, new b2Vec2(g.hero.m_centre.x + dx, 96), true, 0, kind));
	}

	/// <summary>Leaves only the given missions open, with the multiplier that implies.</summary>
	static void OpenMissions(params int[] open)
	{
		for (int i = 0; i < 45; i++) GameController.objectiveArray[i] = !open.Contains(i);
		GameController.multiplierGame = 55 - open.Length;
	}

	/// <summary>True when the text canvas holds the text and is visible this frame.</summary>
	static bool Shown(Scene s, int canvas, string text)
	{
		return s.engine.textCanvas[canvas].text == text && s.engine.textCanvas[canvas].transform.localScale.x != 0;
	}

	[Fact]
	public void CoinShapesAreCollectedForFiftyPointsEach()
	{
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		// The first shape is laid out 500 past the start, 9 px across and 12 px up per grid unit.
		Jewel[] coins = g.jewelList.ToArray();
		Assert.Contains(Enumerable.Range(0, 36), k => CoinData.coinShapeArrayNumber[k] == coins.Length && coins.All(c =>
			Math.Abs(c.m_centre.x - 500 - 9 * CoinData.coinShapeArray[k, c.jewelColumnNumber]) < 0.1f &&
			Math.Abs(c.m_centre.y - 201 - 12 * CoinData.coinShapeArray[k, c.jewelColumnNumber + 1]) < 0.1f));
		int taken = 0;
		for (int i = 0; i < 600 && taken < 3; i++) {
			int before = g.jewelsTaken, points = g.pointsScored, worth = (int)(50 * GameController.multiplierGame / 10f);
			s.Frames(1);
			if (g.jewelsTaken == before) continue;
			taken++;
			Assert.Equal(before + 1, g.jewelsTaken);
			Assert.Equal(worth, g.jewelList.Single(c => c.isdestroying && c.destroyCounter == 0).pointsScored);
			Assert.InRange(g.pointsScored - points, worth, worth + worth / 10);
			Assert.Equal(g.pointsScored.ToString(), s.engine.textCanvas[1].text);
		}
		Assert.Equal(3, taken);
	}

	[Fact]
	public void LifeCoinBagAndBombActAtOnce()
	{
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		PlacePower(g, 100, 0);
		PlacePower(g, 160, 1);
		PlacePower(g, 220, 5);
		Until(s, () => g.livesLeft == 1, 120);
		Assert.Equal("1/1", s.engine.textCanvas[0].text);
		int coins = g.jewelsTaken;
		Until(s, () => g.powerBagOfCoinGot == 1, 120);
		Assert.Equal(coins + 15, g.jewelsTaken);
		// The bomb kills every enemy, puts off the next ones and runs out within a second.
		Until(s, () => g.powerNumber % 13 == 0, 120);
		List<Enemy> enemies = g.enemyListFront.Concat(g.enemyListBack).ToList();
		Assert.NotEmpty(enemies);
		Assert.All(enemies, e => Assert.Equal(8, e.state));
		Assert.True(g.startingEnemyCreated > 500 && g.endingEnemyCreated > 500);
		// A second bomb pays nothing for the enemies the first is still knocking down.
		int killed = g.restOfEnemiesBig + g.restOfEnemiesSmall;
		PlacePower(g, 60, 5);
		Until(s, () => g.powerNumber % (13 * 13) == 0, 60);
		Assert.NotEmpty(g.enemyListFront.Concat(g.enemyListBack));
		Assert.Equal(killed, g.restOfEnemiesBig + g.restOfEnemiesSmall);
		Until(s, () => g.powerNumber == 1, 120);
	}

	[Fact]
	public void TimedPowerUpsMultiplyTheirPrimeUntilEachRunsOut()
	{
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		// Spare lives keep the run going until the longest one, double points, has run out, and no
		// other power-up spawns meanwhile.
		g.livesLeft = 5;
		g.lastPowerDistance = 1e6f;
		int[] kinds = { 2, 3, 4, 6 };
		for (int k = 0; k < kinds.Length; k++) PlacePower(g, 100 + 60 * k, kinds[k]);
		Until(s, () => g.powerNumber == 5 * 7 * 11 * 17, 200);
		// The magnet is drawn at the point its glow turns about, 12 px from the glow's centre.
		Func<string, float[]> centre = pass => {
			UnityEngine.Vector3[] c = UnityEngine.GL.frameQuads.Single(q => q.material == pass).corners;
			return new[] { c.Average(v => v.x), c.Average(v => v.y) };
		};
		float[] magnet = centre("pass 26"), glow = centre("pass 30");
		Assert.Equal(12, Math.Sqrt(Math.Pow(glow[0] - magnet[0], 2) + Math.Pow(glow[1] - magnet[1], 2)), 2);
		// Super run: full power speed.
		Assert.Equal(g.hero.powerSpeed, g.hero.m_body.m_linearVelocity.x);
		// Magnet: a coin far above the hero flies to him; double points: it is worth twice as much.
		Jewel high = new Jewel(ref g.m_world, new b2Vec2(g.hero.m_centre.x + 150, 300), false, 0, 3, new b2Vec2(0, 0));
		g.jewelList.Add(high);
		Until(s, () => high.isdestroying, 60);
		Assert.Equal((int)(100 * GameController.multiplierGame / 10f), high.pointsScored);
		// Laser: a swipe fires a laser light instead of a bullet.
		int shots = g.bulletsFired;
		s.Swipe("right");
		Assert.Equal(shots + 1, g.bulletsFired);
		Assert.NotEmpty(g.laserLightList);
		Assert.Empty(g.bulletList);
		Until(s, () => g.powerNumber % 5 != 0, 450);
		s.Frames(1);
		Assert.Equal(g.hero.currentSpeed, g.hero.m_body.m_linearVelocity.x);
		Until(s, () => g.powerNumber == 1, 1100);
	}

	[Fact]
	public void HeadStartTapSpendsOneStoredHeadStart()
	{
		Common.powerUpsStatus[1] = 2;
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		Assert.Contains("#36=", s.Show());
		s.Tap(240, 260);
		Assert.True(g.headStartOn);
		Assert.Equal(1, Common.powerUpsStatus[1]);
		Assert.Equal(g.hero.powerSpeed, g.hero.m_body.m_linearVelocity.x);
		s.Tap(240, 260);
		Assert.Equal(1, Common.powerUpsStatus[1]);
		// It ends like a super run, and the icon goes with it.
		Until(s, () => !g.headStartOn, 300);
		s.Frames(2);
		Assert.Equal(g.hero.currentSpeed, g.hero.m_body.m_linearVelocity.x);
		Assert.DoesNotContain("#36=", s.Show());
	}

	[Fact]
	public void FollowingOnlyTheTutorialsArrowsClearsEveryLessonThenItSwitchesItselfOff()
	{
		Scene s = MenuTests.Home();
		Game.tutorialOn = true;
		Assert.True(s.Click("homeScreenStartButton"));
		s.Frames(60);
		s.Swipe("up");
		GameController g = GameController.gameInstance;
		// On the frame an arrow appears the player swipes the way it points, and does nothing else.
		// With this seed the jump lessons come as ramps 6 then 5 and the slide lessons as 11 then
		// 10, so both variants of each are played.
		bool shown = false, prompted = false;
		for (int i = 0; i < 4000 && !Shown(s, 6, "Awesome"); i++) {
			s.Frames(1);
			prompted |= Shown(s, 6, "Swipe / Up Arrow To Jump / Kick");
			UnityEngine.GL.DrawnQuad arrow = UnityEngine.GL.frameQuads.FirstOrDefault(q => q.material == "pass 20");
			if (arrow != null && !shown) {
				float x = arrow.corners[2].x - arrow.corners[0].x, y = arrow.corners[2].y - arrow.corners[0].y;
				s.Swipe(Math.Abs(y) > Math.Abs(x) ? (y > 0 ? "up" : "down") : (x > 0 ? "right" : "left"));
			}
			shown = arrow != null;
			Assert.NotEqual(8, g.hero.state);
		}
		Assert.True(prompted && Shown(s, 7, "You Are Ready") && Shown(s, 8, "Good Luck"));
		Assert.Empty(g.jewelList);
		// The lessons' enemies fell to a jump kick, a slide kick and three shots.
		Assert.Equal((1, 1, 3), (g.enemiesKilledJumpingBig + g.enemiesKilledJumpingSmall, g.enemiesKilledSlidingBig + g.enemiesKilledSlidingSmall, g.enemiesKilledGunBig + g.enemiesKilledGunSmall));
		Until(s, () => !Game.tutorialOn, 60);
		s.Frames(1);
		Assert.False(Shown(s, 6, "Awesome"));
		Until(s, () => g.enemyListFront.Count + g.enemyListBack.Count > 0, 120);
	}

	[Fact]
	public void MissionRaisesTheMultiplierAndTheNextIsAdvertised()
	{
		OpenMissions(6, 40);
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		Assert.True(Shown(s, 2, "For 54X Multiplier"));
		// The next coin completes "Collect 50 Coins"; a spare life lets the banner play out.
		g.jewelsTaken = 49;
		g.livesLeft = 1;
		Until(s, () => GameController.multiplierGame == 54, 300);
		s.Frames(1);
		Assert.True(Shown(s, 4, "Collected 50 Coins"));
		Until(s, () => Shown(s, 4, "Multiplier reached 54X"), 200);
		// The game-over summary lists it; the next run advertises the next mission.
		Until(s, () => Shown(s, 12, "Collected 50 Coins") && s.Show().Contains("#39="), 3000);
		Until(s, () => Game.currentTab == 7, 400);
		s.Frames(1);
		Assert.True(s.Click("homeButton"));
		s.Frames(2);
		Assert.True(s.Click("homeScreenStartButton"));
		s.Frames(2);
		Assert.True(Shown(s, 2, "For 55X Multiplier"));
		Until(s, () => Shown(s, 2, "Run 5K mtrs"), 200);
	}

	[Fact]
	public void LifetimeKillMissionAddsThisGamesKillsOnceToTheEarlierGames()
	{
		OpenMissions(0, 8);
		Game.totalOverallEnemiesKilled = 53;
		Scene s = MenuTests.Run();
		GameController.gameInstance.enemiesKilledGunBig = 40;
		// "Kill 5 enemies" is done, so the game runs on through its summary after the game over,
		// with 93 lifetime kills, this game's counted once.
		Until(s, () => Game.currentTab == 7, 3000);
		s.Frames(1);
		Assert.False(GameController.objectiveArray[8]);
		Assert.True(s.Click("playAgainButton"));
		s.Frames(2);
		GameController.gameInstance.enemiesKilledGunBig = 100 - Game.totalOverallEnemiesKilled;
		Until(s, () => GameController.objectiveArray[8], 2);
	}

	[Fact]
	public void RopeMissionsCountSwingsAndOneNeedsNoShot()
	{
		OpenMissions(5, 18);
		MenuTests.Home();
		GameController g = GameController.gameInstance;
		g.checkObjective();
		Assert.Equal(53, GameController.multiplierGame);
		g.ropesTouched = 2;
		g.bulletsFired = 1;
		g.checkObjective();
		Assert.True(GameController.objectiveArray[5] && !GameController.objectiveArray[18]);
		// Without a shot the second one completes too, and neither counts twice.
		g.bulletsFired = 0;
		g.checkObjective();
		g.checkObjective();
		Assert.Equal(55, GameController.multiplierGame);
		Assert.Equal(18, g.objectiveNumberComplete);
		Assert.Equal(new[] { 5, 18 }, GameController.currentObjectivesAccomplished.Take(GameController.numberOfObjectivesAccomplished));
	}

	[Fact]
	public void RampRolesFollowTheGroupsAndTheTutorialScript()
	{
		MenuTests.Home();
		GameController g = GameController.gameInstance;
		List<int> ramps = new List<int>();
		for (int group = 0; group < 10; group++) {
			for (int left = 12; left >= 1; left--) {
				g.rampGroupSetCount = group;
				g.numSameTypeRamps = left;
				g.rampSetNum++;
				ramps.Add(g.getRampNo());
			}
		}
		// Hard ramps come, always after a basic one; each group ends with 19, then a basic 1..4.
		Assert.Contains(ramps, r => r >= 15 && r <= 18);
		Assert.Equal(10, ramps.Count(r => r == 19));
		for (int i = 1; i < ramps.Count; i++) {
			if (ramps[i] >= 15 && ramps[i] <= 18) Assert.InRange(ramps[i - 1], 0, 4);
			if (ramps[i - 1] == 19) Assert.InRange(ramps[i], 1, 4);
		}
		// The tutorial's jump lessons are ramps 5 or 6, its slide lessons 10 or 11.
		Game.tutorialOn = true;
		foreach (int[] lesson in new[] { new[] { 3, 5 }, new[] { 5, 5 }, new[] { 10, 10 }, new[] { 11, 10 } }) {
			g.rampSetNum = lesson[0];
			Assert.InRange(g.getRampNo(), lesson[1], lesson[1] + 1);
		}
		Game.tutorialOn = false;
	}
}
