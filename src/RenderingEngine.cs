namespace NinjaMission {
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Owns the drawing materials and the UI objects of the scene, drives the game each frame and
	/// turns mouse drags and arrow keys into the controller's finger calls. Its public methods
	/// are the handlers of the menu buttons.
	/// </summary>
	public class RenderingEngine : MonoBehaviour
	{
		public static RenderingEngine rdrEngine;
		/// <summary>
		/// Read by GameController's static initialiser, so it must keep its value from the start.
		/// </summary>
		public static bool frameRate60 = true;
		public static bool mobileTrue = false;
		public static float parentScaleX = 1;
		public static float parentScaleY = 1;

		public GameObject menuScreen, playScreen, pauseScreen;
		public GameObject missionTab, powerUpsTab, storeTab, settingTab, statsTab, pauseTab, gameOverTab;
		public GameObject storeScreentick1, storeScreentick2, storeScreentick3;
		public GameObject storeScreenSelect1, storeScreenSelect2, storeScreenSelect3;
		public GameObject removeAdsPanel, kidsModePanel;
		public Button homeScreenStartButton, homeScreenCloseButton;
		public Button homeScreenSettingSoundButtonOn, homeScreenSettingSoundButtonOff;
		public Button homeScreenSettingTutorialButtonOn, homeScreenSettingTutorialButtonOFF;
		public Button homeScreenSettingKidsButtonOn, homeScreenSettingKidsButtonOFF;
		public Transform storeTabButton, missionTabButton, powerUpsTabButton, settingTabButton, statsTabButton;
		public Transform pauseButton, accelButton, hornButton;
		public Text storeScreenTotalCoins, objectiveScreenMultiplier, powerScreenTotalCoins;
		public Text statsScreenBestScore, statsScreenCurrentCoin, statsScreenCurrentMultipler, statsScreenMaxRopeSwingsInAGame, statsScreenMaxCoinsInAGame;
		public Text statsScreenLongestDistance, statsScreenMaxEnemies, statsScreenTotalEnemies, statsScreenTotalCoinsCollected, statsScreenTotalGamesPlayed;
		public Text pauseScreenCurrentScore, pauseScreenCollectedCoin, pauseScreenCurrentDistance, pauseScreenEnemiesKilled, pauseScreenCurrentRopeSwings, pauseScreenNextMission;
		public Text gameOverScreentotalCoins, gameOverScreenCurrentScore, gameOverScreenCollectedCoin, gameOverScreenCurrentDistance;
		public Text gameOverScreenEnemiesKilled, gameOverScreenCurrentRopeSwings, gameOverScreenBestSCore;
		/// <summary>
		/// 0 lives, 1 score, 2-3 top banner, 4-5 bottom banner, 6-8 tutorial, 9-13 summary.
		/// </summary>
		public Text[] textCanvas = new Text[14];
		/// <summary>
		/// Level of power-up slots 1 to 8 on the power-ups tab.
		/// </summary>
		public Text[] powerUpsLevel = new Text[8];
		/// <summary>
		/// Material per setMaterialPass index 0 to 39; missing ones are made in Awake.
		/// </summary>
		public Material[] texture;
		public int saveMeUsed = 0;

		const int materialCount = 40;
		const int maxPowerUpLevel = 5;
		Material colourPass;
		float touchLastX, touchLastY;
		bool touching;

		void Awake() {
			rdrEngine = this;
			colourPass = new Material(Shader.Find("Hidden/Internal-Colored"));
			colourPass.name = "pass -1";
			texture = new Material[materialCount];
			for (int i = 0; i < materialCount; i++) {
				texture[i] = new Material(Shader.Find("Unlit/Transparent"));
				texture[i].name = "pass " + i;
				texture[i].SetTexture("_MainTex", Resources.Load<Texture>("herotex/sheet" + i));
			}
		}

		/// <summary>
		/// Steps a running game once per frame and feeds it the player's input. Nothing steps on
		/// the home screen, whose Render moves the hero itself, or while paused.
		/// </summary>
		void Update() {
			GameController game = GameController.gameInstance;
			if (game == null || Game.isHomeScreenVisible || GameController.gamePaused) {
				return;
			}
			if (!GameController.gameOver) {
				readInput(game);
			}
			game.Step(GameController.timestep);
		}

		/// <summary>
		/// OnFingerDown and OnFingerUp take the 480x320 y-up layout, OnFingerMove y-down screen
		/// pixels. A drag is passed on only once it covers 10 of the layout's 320 units, so a
		/// shaking finger makes no swipe. Arrow keys swipe the same way.
		/// </summary>
		void readInput(GameController game) {
			float x = Input.mousePosition.x;
			float y = Screen.height - Input.mousePosition.y;
			float layoutX = x * 480 / Screen.width;
			float layoutY = Input.mousePosition.y * 320 / Screen.height;
			if (Input.GetMouseButtonDown(0)) {
				touchLastX = x;
				touchLastY = y;
				touching = true;
				game.OnFingerDown(layoutX, layoutY);
			}
			if (touching && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))) {
				float min = Screen.height / 32f;
				if ((x - touchLastX) * (x - touchLastX) + (y - touchLastY) * (y - touchLastY) > min * min) {
					game.OnFingerMove(touchLastX, touchLastY, x, y);
					touchLastX = x;
					touchLastY = y;
				}
			}
			if (Input.GetMouseButtonUp(0) && touching) {
				touching = false;
				game.OnFingerUp(layoutX, layoutY);
			}
			float step = Screen.height / 8f;
			if (Input.GetKeyDown(KeyCode.UpArrow)) keySwipe(game, 0, -step);
			if (Input.GetKeyDown(KeyCode.DownArrow)) keySwipe(game, 0, step);
			if (Input.GetKeyDown(KeyCode.LeftArrow)) keySwipe(game, -step, 0);
			if (Input.GetKeyDown(KeyCode.RightArrow)) keySwipe(game, step, 0);
		}

		void keySwipe(GameController game, float dx, float dy) {
			float x = Screen.width / 2f;
			float y = Screen.height / 2f;
			game.OnFingerDown(240, 160);
			game.OnFingerMove(x, y, x + dx, y + dy);
		}

		/// <summary>
		/// -1 is the untextured vertex-colour pass; 0 to 39 are the texture sheets.
		/// </summary>
		public void setMaterialPass(int index) {
			(index < 0 ? colourPass : texture[index]).SetPass(0);
		}

		/// <summary>
		/// Loads the hero sheets for the chosen character, the home screen's or the run's, and
		/// records which set is loaded.
		/// </summary>
		public void switchHeroTextureData() {
			string sheet = "herotex/hero" + (Game.characterType + 1) + (Game.isHomeScreenVisible ? "home" : "play");
			texture[3].SetTexture("_MainTex", Resources.Load<Texture>(sheet));
			texture[10].SetTexture("_MainTex", Resources.Load<Texture>(sheet + "rope"));
			Game.textureLoadedForHomeScreen = Game.isHomeScreenVisible;
			Game.changeHeroTexture = false;
		}

		/// <summary>
		/// Requested every frame once a game is over, so it only sets the game-over tab.
		/// </summary>
		public void showGameOver() {
			setScreen(true, 7, GameScreens.Menu);
		}

		public void setPowerUpStatus(int slot) {
			powerUpsLevel[slot - 1].text = Common.powerUpsStatus[slot - 1].ToString();
		}

		/// <summary>
		/// Price of the next level of a power-up already at the given level.
		/// </summary>
		static int upgradePrice(int level) {
			return 1000 * (level + 1);
		}

		/// <summary>
		/// Any open tab also hides the mission banner behind it (showPopUpBackground).
		/// </summary>
		void setScreen(bool home, int tab, GameScreens screen) {
			Game.isHomeScreenVisible = home;
			Game.currentTab = tab;
			Game.currentScreen = screen;
			GameController.showPopUpBackground = tab != 0;
			// Panels fill in their figures only as they open, so the next pause or game over must
			// find them closed.
			if (!home) {
				pauseTab.SetActive(false);
				gameOverTab.SetActive(false);
			}
		}

		/// <summary>
		/// The hero's start position depends on the home flag, so every new game is a new
		/// controller. Its constructor also clears a pause left by the old one.
		/// </summary>
		void newGame(bool home) {
			setScreen(home, 0, home ? GameScreens.Menu : GameScreens.Play);
			GameController.gameInstance.destroy();
			GameController.CreateGameControllerInstance(0);
		}

		public void startGame() {
			newGame(false);
		}

		public void playAgain() {
			newGame(false);
		}

		public void goHome() {
			newGame(true);
		}

		/// <summary>
		/// Tabs 1 to 5: store, missions, power-ups, settings, stats.
		/// </summary>
		public void openTab(int tab) {
			setScreen(true, tab, GameScreens.Menu);
		}

		public void closeTab() {
			setScreen(true, 0, GameScreens.Menu);
		}

		public void pauseGame() {
			GameController.pause();
			setScreen(true, 6, GameScreens.Pause);
		}

		public void resumeGame() {
			GameController.pause();
			setScreen(false, 0, GameScreens.Play);
		}

		/// <summary>
		/// Revives the hero from the game-over tab and returns to the run.
		/// </summary>
		public void saveMe() {
			GameController.gameInstance.saveMeFn();
			setScreen(false, 0, GameScreens.Play);
		}

		/// <summary>
		/// The settings panel fills its On/Off buttons only when it opens, so each toggle swaps
		/// its own pair.
		/// </summary>
		public void toggleSound() {
			Game.musicMuted = Game.musicMuted == 1 ? 0 : 1;
			AudioManager.instance.updateMute();
			homeScreenSettingSoundButtonOn.gameObject.SetActive(Game.musicMuted == 1);
			homeScreenSettingSoundButtonOff.gameObject.SetActive(Game.musicMuted != 1);
		}

		public void toggleTutorial() {
			Game.tutorialOn = !Game.tutorialOn;
			homeScreenSettingTutorialButtonOn.gameObject.SetActive(Game.tutorialOn);
			homeScreenSettingTutorialButtonOFF.gameObject.SetActive(!Game.tutorialOn);
		}

		/// <summary>
		/// Kids mode is bought in the store (Game.kidsMode); until then the toggle stays off.
		/// </summary>
		public void toggleKidsMode() {
			if (Game.kidsMode == 0) {
				return;
			}
			Game.kidsModeEnabled = Game.kidsModeEnabled == 1 ? 0 : 1;
			homeScreenSettingKidsButtonOn.gameObject.SetActive(Game.kidsModeEnabled == 1);
			homeScreenSettingKidsButtonOFF.gameObject.SetActive(Game.kidsModeEnabled != 1);
		}

		/// <summary>
		/// Characters 1 to 3; the store moves its tick to the chosen one.
		/// </summary>
		public void selectCharacter(int n) {
			Game.characterType = n - 1;
			Game.changeHeroTexture = true;
		}

		/// <summary>
		/// Slots 1 to 8 rise to level 5, paid from the coin wallet; slot 2 buys a stored head
		/// start. An upgrade the wallet cannot pay changes nothing.
		/// </summary>
		public void upgradePowerUp(int slot) {
			int level = Common.powerUpsStatus[slot - 1];
			if (level >= maxPowerUpLevel || Game.totalJewelsLeft < upgradePrice(level)) {
				return;
			}
			Game.totalJewelsLeft -= upgradePrice(level);
			Common.powerUpsStatus[slot - 1]++;
			setPowerUpStatus(slot);
			powerScreenTotalCoins.text = Game.totalJewelsLeft.ToString();
		}
	}
}
