/*
 * Drives the game scene frame by frame through the helpers imported from MenuTests (Clear, Run,
 * Until, and the Scene's Frames, Key and Click), and checks combat results on the shared
 * GameController.gameInstance. Most tests start from a scene given by Clear and put enemies,
 * power-ups, ramps or barriers straight into the controller's lists. They then step frames or
 * press keys until a state changes, and assert on kill counters, points and states. Some call the
 * hero's and the projectiles' contact handlers directly, so that one collision is checked in
 * isolation. Tests that turn kids mode on reset the static Game.kidsModeEnabled to 0 in a finally
 * block, so the setting cannot carry into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Box2D.Common;
using NinjaMission;
using Xunit;
using static MenuTests;

/// <summary>
/// Shooting, kicking, the enemies and their knives, and losing lives, played through the scene.
/// </summary>
public class CombatTests
{
	/// <summary>
	/// Flags every front-lane enemy as destroyed and raises startingEnemyCreated to 100000. Callers
	/// use it right after a run starts, before they place or wait for their own enemies.
	/// </summary>
	static void StopFrontEnemies()
	{
		foreach (Enemy e in GameController.gameInstance.enemyListFront) e.destroyed = true;
		GameController.gameInstance.startingEnemyCreated = 100000;
	}

	/// <summary>A run started in kids mode, bought and switched on in the settings tab.</summary>
	internal static Scene KidsRun()
	{
		Scene s = MenuTests.Home();
		// Setting kidsMode to 1 marks the mode as owned, so the settings tab shows its switch;
		// clicking the OFF button then turns it on. The Assert requires both clicks to report
		// success. Callers must reset Game.kidsModeEnabled afterwards.
		Game.kidsMode = 1;
		s.Click("settingTabButton");
		s.Frames(1);
		Assert.True(s.Click("homeScreenSettingKidsButtonOFF") && s.Click("homeScreenCloseButton"));
		s.Frames(1);
		Run(s);
		StopFrontEnemies();
		return s;
	}

	static Enemy Place(float dx, int type, bool back = false)
	{
		GameController g = GameController.gameInstance;
		// The enemy is placed dx units from the hero's centre, at height 200. For example,
		// Place(250, 0) puts it 250 ahead and Place(-100, 0, true) puts it 100 behind, in the back
		// list. Type 1 gives a knife thrower, as the knife test asserts.
		Enemy e = new Enemy(ref g.m_world, new b2Vec2(g.hero.m_centre.x + dx, 200), false, 0, type, 0, true);
		(back ? g.enemyListBack : g.enemyListFront).Add(e);
		return e;
	}


	[Fact]
	public void ShotsLeftAndRightKillTheEnemiesTheyHit()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		Enemy ahead = Place(250, 0), behind = Place(-100, 0, true);
		// Both enemies must settle into ENEMY_WAITING before any shot, so each key press meets a
		// standing target.
		Until(s, () => ahead.state == Common.ENEMY_WAITING && behind.state == Common.ENEMY_WAITING);
		int points = g.pointsScored;
		s.Key("left");
		Until(s, () => behind.state == Common.ENEMY_DEAD_FALLING, 30);
		s.Key("right");
		Until(s, () => ahead.state == Common.ENEMY_DEAD_FALLING, 30);
		Assert.True(ahead.hitByBullet && behind.hitByBullet);
		Assert.True(g.enemiesKilledGunBig == 2 && g.bulletsFired == 2);
		// Each of the two kills adds at least (int)(201 * multiplierGame / 10f). With
		// multiplierGame at 10, that is 201 per kill, so the gain must be at least 402.
		Assert.True(g.pointsScored - points >= 2 * (int)(201 * GameController.multiplierGame / 10f));
	}

	[Fact]
	public void LaserShotKillsEveryEnemyInItsPath()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		g.powerList.Add(new Power(ref g.m_world, new b2Vec2(g.hero.m_centre.x + 100, 96), true, 0, 4));
		// Waits until the hero has met the power-up placed 100 ahead, which shows as powerNumber
		// becoming a multiple of 11.
		Until(s, () => g.powerNumber % 11 == 0, 60);
		// A pack of four: the laser must go on past the ones already falling.
		Enemy[] pack = Enumerable.Range(0, 4).Select(k => Place(250 + 15 * k, 0)).ToArray();
		Until(s, () => pack.All(e => e.state == Common.ENEMY_WAITING));
		s.Key("right");
		// With the power on, a right press gives exactly one laser instead of a bullet. Once the
		// laser is gone, bulletList must still be empty.
		Assert.Single(g.laserLightList);
		Until(s, () => g.laserLightList.Count == 0, 60);
		Assert.Empty(g.bulletList);
		Assert.All(pack, e => Assert.Equal(Common.ENEMY_DEAD_FALLING, e.state));
		// All four kills count as gun kills, although the laser passed through the pack in one
		// shot.
		Assert.Equal(4, g.enemiesKilledGunBig);
	}

	[Fact]
	public void SlideAndJumpKickEnemies()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		Enemy e = Place(150, 0);
		// The slide starts only when the enemy is within 50 units ahead, and the later jump only
		// within 35. Pressing earlier could let the enemy pass outside the move.
		Until(s, () => e.m_centre.x - g.hero.m_centre.x <= 50);
		s.Key("down");
		Until(s, () => e.state == Common.ENEMY_DEAD_FALLING, 60);
		Assert.Equal(1, g.enemiesKilledSlidingBig);
		Assert.True(e.kickEffect);
		s.Frames(60);
		e = Place(150, 0);
		Until(s, () => e.m_centre.x - g.hero.m_centre.x <= 35);
		s.Key("up");
		Until(s, () => e.state == Common.ENEMY_DEAD_FALLING, 60);
		Assert.Equal(1, g.enemiesKilledJumpingBig);
		// State 8 is the state a lost run leaves the hero in (see the final check of the kick
		// test), so the jump kill must not also cost the run.
		Assert.NotEqual(8, g.hero.state);
	}

	[Fact]
	public void BikesJumpLowBarriersAtTheirCluesAndSlideUnderHangingOnes()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		// Ramp 15: a low barrier at 80 with its jump clues at 20 and 120, a hanging one at 260.
		float start = RampSet.rampDistance;
		g.rampSetList.Add(new RampSet(ref g.m_world, 0, 15));
		Enemy bike = new Enemy(ref g.m_world, new b2Vec2(start - 250, 200), true, 0, 2, 7, true);
		g.enemyListFront.Add(bike);
		// NaN marks that no jump has been seen yet. If the bike never jumps, takeOff stays NaN,
		// NaN < -30 is false, and the test fails.
		float takeOff = float.NaN;
		bool over = false, under = false;
		// Stops at 400 frames, once the bike is 500 past the ramp start, or when it dies. The
		// checks are relative to the ramp start: jumping between 70 and 90 clears the low barrier
		// at 80, and sliding between 160 and 280 covers the hanging one at 260.
		for (int i = 0; i < 400 && bike.m_centre.x < start + 500 && bike.state != Common.ENEMY_DEAD_FALLING; i++) {
			s.Frames(1);
			float x = bike.m_centre.x - start;
			if (bike.state == Common.ENEMY_JUMPING && float.IsNaN(takeOff)) takeOff = x;
			over |= bike.state == Common.ENEMY_JUMPING && x > 70 && x < 90;
			under |= bike.state == Common.ENEMY_SLIDING && x > 160 && x < 280;
		}
		// The front sensor meets the clue before anything of the barrier itself.
		Assert.True(takeOff < -30);
		Assert.True(over && under);
		Assert.True(bike.m_centre.x >= start + 500);
	}

	[Fact]
	public void BackBikesRunTheHeroDownExceptInKidsMode()
	{
		Game.kidsModeEnabled = 0;
		Scene s = MenuTests.Run();
		GameController g = GameController.gameInstance;
		StopFrontEnemies();
		Until(s, () => g.hero.state == 8, 900);
		// Single requires exactly one back-lane enemy to be credited with the hero's death. That
		// enemy must be a motorbike behind the hero.
		Enemy bike = g.enemyListBack.Single(e => e.heroDeadByThisEnemy);
		Assert.Equal(Common.MOTORBIKE_ENEMY, bike.m_type);
		Assert.True(bike.m_centre.x < g.hero.m_centre.x);
		try {
			s = KidsRun();
			// In kids mode, the back list must be empty on every one of 600 frames, not only at
			// the end.
			for (int i = 0; i < 600; i++) {
				s.Frames(1);
				Assert.Empty(GameController.gameInstance.enemyListBack);
			}
		}
		finally {
			Game.kidsModeEnabled = 0;
		}
	}

	[Fact]
	public void KnifeThrowerHitsTheHeroAndEndsTheRun()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		Enemy thrower = Place(500, 1);
		Assert.Equal(Common.RUNNING_ENEMY_WITH_WEAPON, thrower.m_type);
		Until(s, () => g.knifeList.Count == 1);
		Knife knife = g.knifeList[0];
		float x = knife.m_centre.x;
		s.Frames(10);
		Assert.True(knife.m_centre.x < x - 5);
		Until(s, () => g.hero.state == 8, 120);
		Assert.True(knife.destroyed);
		// The knife, not the thrower, ends the run, so the thrower is not credited with the death.
		Assert.False(thrower.heroDeadByThisEnemy);
		Until(s, () => s.engine.gameOverTab.activeInHierarchy, 300);
	}

	[Fact]
	public void ShooterBikeBehindTheHeroFiresOncePerInterval()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		Enemy bike = new Enemy(ref g.m_world, new b2Vec2(g.hero.m_centre.x - 150, 200), true, 0, 3, 0, true);
		g.enemyListBack.Add(bike);
		HashSet<bullet> shots = new HashSet<bullet>();
		for (int i = 0; i < 30 && !bike.destroyed; i++) {
			s.Frames(1);
			// Gathering every bullet seen into a set counts one bullet once, however many frames
			// it stays in bulletList. The loop ends early if the bike is destroyed.
			shots.UnionWith(g.bulletList);
		}
		Assert.Single(shots);
	}

	[Fact]
	public void ThrownKnifeIsDrawnOnTheThrowersSheetAsItFlies()
	{
		Scene s = Clear();
		GameController g = GameController.gameInstance;
		Place(500, 1);
		Until(s, () => g.knifeList.Count == 1);
		// Beside the thrower's quad, one of the knife's 100 x 30 px, moving left on the screen.
		Func<float> knifeX = () => UnityEngine.GL.frameQuads.Single(q => q.material == "pass 11" &&
			Math.Round(q.corners[1].x - q.corners[0].x) == 100 && Math.Round(q.corners[2].y - q.corners[0].y) == 30).corners[0].x;
		// Single throws unless exactly one quad matches, so the knife must be drawn once per
		// frame. Because the rounded width is +100, corners[0] is the left corner, and its x
		// tracks the knife.
		s.Frames(1);
		float x = knifeX();
		s.Frames(10);
		Assert.True(knifeX() < x - 5);
	}

	[Fact]
	public void KidsModeLifeIsLostToAnEnemyThenTheRunEnds()
	{
		try {
			Scene s = KidsRun();
			GameController g = GameController.gameInstance;
			Assert.Equal(1, g.livesLeft);
			// The first text shows lives left over the count. For example, with powerUpsStatus[0]
			// at 2 it reads "1/3".
			Assert.Equal("1/" + (Common.powerUpsStatus[0] + 1), s.engine.textCanvas[0].text);
			Enemy e = Place(150, 0);
			Until(s, () => g.livesLeft == 0, 120);
			Assert.True(e.heroDeadByThisEnemy && g.hero.throwDarkHero);
			Assert.NotEqual(8, g.hero.state);
			// The second enemy is placed only after throwDarkHero clears, so it meets a hero who
			// is already out of lives.
			Until(s, () => !g.hero.throwDarkHero);
			Place(150, 0);
			Until(s, () => g.hero.state == 8, 120);
			Until(s, () => s.engine.gameOverTab.activeInHierarchy);
		}
		finally {
			Game.kidsModeEnabled = 0;
		}
	}

	[Fact]
	public void KickCreditsTheCounterOfTheHeroState()
	{
		Clear();
		GameController g = GameController.gameInstance;
		Hero h = g.hero;
		// Hero state, powerNumber, enemy big, enemy height under the hero; the counter raised and
		// the points given before the game multiplier.
		(int state, int power, bool big, float below, Func<int> counter, int points)[] cases = {
			(3, 1, true, 0, () => g.enemiesKilledSlidingBig, 700),
			(3, 1, false, 0, () => g.enemiesKilledSlidingSmall, 800),
			(2, 1, true, 0, () => g.enemiesKilledJumpingBig, 600),
			(1, 1, true, 20, () => g.restOfEnemiesBig, 500),
			(1, 5, true, 0, () => g.restOfEnemiesBig, 300),
		};
		foreach (var c in cases) {
			Enemy e = Place(30, 0);
			e.bigNotSmall = c.big;
			// below moves the enemy under the hero's centre. In the fourth case, 20 below while
			// running unpowered gives a 500-point kill, whereas the final check at equal height
			// costs the run. powerNumber 5 turns that level contact into a 300-point kill.
			e.m_centre.y = h.m_centre.y - c.below;
			h.state = c.state;
			g.powerNumber = c.power;
			// Counter and points are read before the contact, so each case checks its own gain.
			int count = c.counter(), points = g.pointsScored;
			h.startContactEnemy(ref e, Common.ENEMYFIXTURE, 0, b2Vec2.Zero, b2Vec2.Zero);
			Assert.Equal(count + 1, c.counter());
			// The gain is the case's points scaled by the game multiplier and truncated. For
			// example, 700 with multiplierGame 15 gives (int)(700 * 15 / 10f) = 1050.
			Assert.Equal((int)(c.points * GameController.multiplierGame / 10f), g.pointsScored - points);
			Assert.Equal(Common.ENEMY_DEAD_FALLING, e.state);
		}
		// Running into an enemy level with the hero, unpowered, costs the run.
		Enemy last = Place(30, 0);
		last.m_centre.y = h.m_centre.y;
		h.state = 1;
		g.powerNumber = 1;
		h.startContactEnemy(ref last, Common.ENEMYFIXTURE, 0, b2Vec2.Zero, b2Vec2.Zero);
		Assert.True(h.state == 8 && last.heroDeadByThisEnemy);
	}

	[Fact]
	public void BulletsBreakBarriersOnlyInKidsModeAndKnivesMissSlidingOrPoweredHeroes()
	{
		Clear();
		GameController g = GameController.gameInstance;
		Hero h = g.hero;
		try {
			foreach (int kids in new[] { 0, 1 }) {
				Game.kidsModeEnabled = kids;
				// A fresh barrier and bullet are made for each mode, so a barrier broken in one
				// pass cannot affect the other. The bullet must be used up in both modes.
				GameObjectVelrinor barrier = new BarrierLower(ref g.m_world, new b2Vec2(h.m_centre.x + 300, 24), new b2Vec2(12, 4), 111, 35);
				bullet shot = new bullet(ref g.m_world, new b2Vec2(h.m_centre.x + 290, 38), true, 0, 0);
				shot.startContact(ref barrier);
				Assert.True(shot.destroyed);
				Assert.Equal(kids == 1, barrier.destroyed);
			}
		}
		finally {
			Game.kidsModeEnabled = 0;
		}
		// A knife passes over a sliding hero, past a jumping hero's body, and off a powered one.
		foreach ((int state, int fixture, int power) c in new[] { (3, 1, 1), (2, 0, 1), (1, 1, 5) }) {
			Knife knife = new Knife(ref g.m_world, new b2Vec2(h.m_centre.x + 200, 200), false, 0, 1);
			h.state = c.state;
			g.powerNumber = c.power;
			// The contact handler is called directly with the fixture index of the case. Fixture 0
			// stands for the jumping hero's body, and 1 is used for the other two cases.
			h.startContactBullet(ref knife, c.fixture);
			Assert.False(knife.destroyed || h.state == 8);
		}
	}
}
