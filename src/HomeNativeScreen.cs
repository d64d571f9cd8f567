/*
 * Draws the menu screen and keeps the Unity UI panels in step with the static Game.currentTab
 * value. Render first paints the game scene as a backdrop, then the title quad, and, for any
 * nonzero tab, a pop-up frame, all through immediate-mode GL. It then shows the close button and
 * the one panel that matches the tab and hides the rest. Each panel is laid out and filled with
 * text from Game and GameController static state only when it goes from hidden to shown, so its
 * figures are read once per opening. Every GL quad is built the same way: pick a material pass,
 * store corners and texture coordinates in GameController, set a matrix, then draw between
 * GL.Begin and GL.End.
 */
namespace NinjaMission {
	using System;

	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Every working member is static and reads or writes shared state on Game, GameController and
	/// RenderingEngine.rdrEngine; the empty constructor and finalizer give an instance nothing to
	/// hold.
	/// </summary>
	public class HomeNativeScreen
	{
		public HomeNativeScreen() {} 

		~HomeNativeScreen() {}
		/// <summary>
		/// Drawing order sets the layering: the scene goes down first, then the title, then the
		/// pop-up frame. After that, the UI objects are toggled for the current tab.
		/// </summary>
		public static void Render () {

			RenderBackground();
			RenderTitle();

			// render tab pop up
			if(Game.currentTab != 0) {
				// This runs for every nonzero tab, including 6 and 7, so the pause and game-over
				// panels also sit on the frame.
				RenderPopUpBackground();
			}
				
			// The close button is shown only for tabs 1 to 5. Tabs 0, 6, 7 and any other value
			// hide it.
			if((Game.currentTab>0)&&(Game.currentTab<6)) {	
				// Testing activeSelf first means the position and scale are set only on the
				// hidden-to-shown change. While the button stays up, a later change of screen size
				// is not applied until it is hidden and shown again.
				if(!RenderingEngine.rdrEngine.homeScreenCloseButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenCloseButton.gameObject.SetActive(true);
					// Layout is written in a 480 by 320 reference space and scaled to the real
					// screen. X uses integer maths and truncates, while Y is float. On 1024 by
					// 768, x = 1024*56/480 = 119 (from 119.47) and y = 768*294/320 = 705.6.
					RenderingEngine.rdrEngine.homeScreenCloseButton.transform.position = new Vector3(Screen.width*56/480, Screen.height*294.0f/320, 0);
					// The 0.38 factor shrinks the button on top of the parent scale. Each axis
					// then grows with the screen's ratio to 480 and 320.
					RenderingEngine.rdrEngine.homeScreenCloseButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX*0.38f*Screen.width/480, RenderingEngine.parentScaleY*0.38f*Screen.height/320, 1);
				}
			}
			else {
				if(RenderingEngine.rdrEngine.homeScreenCloseButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenCloseButton.gameObject.SetActive(false);
				}
			}

			// render tab contents
			switch(Game.currentTab) {
			// Tab 0 is the bare menu: only the start button is shown and every panel is hidden.
			case 0:
				if(!RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(true);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			// Tab 1 shows storeTab, whose position and scale match tabs 2 to 5 below.
			case 1:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(!RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(true);
					// The panel is centred. X is 240.0f*width/480, done in float. Y is
					// height*160/320 in integer maths, so 1081 pixels gives 540, not 540.5.
					RenderingEngine.rdrEngine.storeTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					// The 340 in the numerator and the 340 in the denominator cancel, and so do
					// the two 320s. The scale comes out as the parent scale times width/480 and
					// height/320, so a 960 by 640 screen gives twice the parent scale on each
					// axis.
					RenderingEngine.rdrEngine.storeTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*340*Screen.width/(480*340), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					// The coin count is written only when the tab opens. If totalJewelsLeft
					// changes while the store is open, the label does not change from here.
					RenderingEngine.rdrEngine.storeScreenTotalCoins.text  = Game.totalJewelsLeft.ToString();
				}		
				// Unlike the setup above, this runs on every call while tab 1 is open. The chosen
				// character's slot shows its tick and hides its select object, and the other two
				// slots show select. A characterType outside 0 to 2 leaves all six objects as they
				// were.
				switch(Game.characterType) {
				case 0:
					if(!RenderingEngine.rdrEngine.storeScreentick1.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick1.SetActive(true);
					}
					if(RenderingEngine.rdrEngine.storeScreenSelect1.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect1.SetActive(false);
					}
					if(RenderingEngine.rdrEngine.storeScreentick2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick2.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect2.SetActive(true);
					}
					if(RenderingEngine.rdrEngine.storeScreentick3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick3.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect3.SetActive(true);
					}
					break;
				case 1:
					if(RenderingEngine.rdrEngine.storeScreentick1.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick1.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect1.activeSelf) {	
						RenderingEngine.rdrEngine.storeScreenSelect1.SetActive(true);
					}
					if(!RenderingEngine.rdrEngine.storeScreentick2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick2.SetActive(true);
					}
					if(RenderingEngine.rdrEngine.storeScreenSelect2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect2.SetActive(false);
					}
					if(RenderingEngine.rdrEngine.storeScreentick3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick3.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect3.SetActive(true);
					}
					break;
				case 2:
					if(RenderingEngine.rdrEngine.storeScreentick1.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick1.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect1.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect1.SetActive(true);
					}
					if(RenderingEngine.rdrEngine.storeScreentick2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick2.SetActive(false);
					}
					if(!RenderingEngine.rdrEngine.storeScreenSelect2.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect2.SetActive(true);
					}
					if(!RenderingEngine.rdrEngine.storeScreentick3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreentick3.SetActive(true);
					}
					if(RenderingEngine.rdrEngine.storeScreenSelect3.activeSelf) {
						RenderingEngine.rdrEngine.storeScreenSelect3.SetActive(false);
					}
					break;
				}
				// These panels are hidden here once their flag is nonzero, and nothing in this
				// method shows them again.
				if ((Game.adsRemoved != 0) && (RenderingEngine.rdrEngine.removeAdsPanel.activeSelf)) {					
					RenderingEngine.rdrEngine.removeAdsPanel.SetActive(false);
				}
				if ((Game.kidsMode != 0) && (RenderingEngine.rdrEngine.kidsModePanel.activeSelf)) {					
					RenderingEngine.rdrEngine.kidsModePanel.SetActive(false);
				}
				// Tabs 4 to 7 are hidden on every call. If they were left active, two panels would
				// overlap on the frame.
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			// Tab 2 opens missionTab, with the same layout as the store.
			case 2:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(!RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(true);
					RenderingEngine.rdrEngine.missionTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					RenderingEngine.rdrEngine.missionTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*340*Screen.width/(480*340), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					// The multiplier label is set once on opening, from
					// GameController.multiplierGame.
					RenderingEngine.rdrEngine.objectiveScreenMultiplier.text = GameController.multiplierGame.ToString();
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			case 3:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				// Tab 3 opens powerUpsTab with the shared layout.
				if(!RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(true);
					RenderingEngine.rdrEngine.powerUpsTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					RenderingEngine.rdrEngine.powerUpsTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*340*Screen.width/(480*340), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					RenderingEngine.rdrEngine.powerScreenTotalCoins.text = Game.totalJewelsLeft.ToString();
					// The loop covers indices 1 to 8 inclusive, not 0 to 7. Each call hands one
					// index to rdrEngine.setPowerUpStatus, and only when the tab first opens.
					for(int i=1; i<=8; i++) {
						RenderingEngine.rdrEngine.setPowerUpStatus(i);
					}
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			case 4:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				// Tab 4 opens settingTab. Each switch below has an On and an Off object, and
				// exactly one of each pair is made active.
				if(!RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(true);
					RenderingEngine.rdrEngine.settingTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					RenderingEngine.rdrEngine.settingTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*340*Screen.width/(480*340), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);					
					// Only the value 1 in musicMuted shows the On-named sound object. Any other
					// value shows the Off-named one.
					if (Game.musicMuted == 1) {
						RenderingEngine.rdrEngine.homeScreenSettingSoundButtonOn.gameObject.SetActive(true);
						RenderingEngine.rdrEngine.homeScreenSettingSoundButtonOff.gameObject.SetActive(false);
					} else {
						RenderingEngine.rdrEngine.homeScreenSettingSoundButtonOff.gameObject.SetActive(true);
						RenderingEngine.rdrEngine.homeScreenSettingSoundButtonOn.gameObject.SetActive(false);
					}
					// Unlike the two int flags around it, tutorialOn is a bool.
					if (Game.tutorialOn) {
						RenderingEngine.rdrEngine.homeScreenSettingTutorialButtonOn.gameObject.SetActive(true);
						RenderingEngine.rdrEngine.homeScreenSettingTutorialButtonOFF.gameObject.SetActive(false);
					} else {						
						RenderingEngine.rdrEngine.homeScreenSettingTutorialButtonOFF.gameObject.SetActive(true);
						RenderingEngine.rdrEngine.homeScreenSettingTutorialButtonOn.gameObject.SetActive(false);
					}
					// As with sound, only kidsModeEnabled == 1 counts as on, and any other value
					// shows the Off object.
					if (Game.kidsModeEnabled == 1) {
						RenderingEngine.rdrEngine.homeScreenSettingKidsButtonOn.gameObject.SetActive(true);
						RenderingEngine.rdrEngine.homeScreenSettingKidsButtonOFF.gameObject.SetActive(false);
					} else {						
						RenderingEngine.rdrEngine.homeScreenSettingKidsButtonOn.gameObject.SetActive(false);
						RenderingEngine.rdrEngine.homeScreenSettingKidsButtonOFF.gameObject.SetActive(true);
					}
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			case 5:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				// Tab 5 opens statsTab and fills every stat label once from Game's stored records
				// and GameController.multiplierGame.
				if(!RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(true);
					RenderingEngine.rdrEngine.statsTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					RenderingEngine.rdrEngine.statsTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*340*Screen.width/(480*340), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					RenderingEngine.rdrEngine.statsScreenBestScore.text  = Game.bestScore.ToString();
					RenderingEngine.rdrEngine.statsScreenCurrentCoin.text  = Game.totalJewelsLeft.ToString();
					RenderingEngine.rdrEngine.statsScreenCurrentMultipler.text  = GameController.multiplierGame.ToString();
					RenderingEngine.rdrEngine.statsScreenMaxRopeSwingsInAGame.text  = Game.bestRopeSwings.ToString();
					RenderingEngine.rdrEngine.statsScreenMaxCoinsInAGame.text  = Game.bestJewelGame.ToString();
					RenderingEngine.rdrEngine.statsScreenLongestDistance.text  = Game.bestDistanceGame.ToString();
					RenderingEngine.rdrEngine.statsScreenMaxEnemies.text = Game.bestEnemiesKilledInAGame.ToString();
					RenderingEngine.rdrEngine.statsScreenTotalEnemies.text = Game.totalOverallEnemiesKilled.ToString();
					RenderingEngine.rdrEngine.statsScreenTotalCoinsCollected.text = Game.lifetimeJewels.ToString();
					RenderingEngine.rdrEngine.statsScreenTotalGamesPlayed.text = Game.gamesPlayed.ToString();
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			// Tab 6 hides tabs 0 to 5 and shows pauseTab, which reads live figures from
			// GameController.gameInstance.
			case 6:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(!RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(true);
					RenderingEngine.rdrEngine.pauseTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					// The 405s cancel just as the 340s do elsewhere, so this panel gets the same
					// screen-ratio scale as the others.
					RenderingEngine.rdrEngine.pauseTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*405*Screen.width/(480*405), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					RenderingEngine.rdrEngine.pauseScreenCurrentScore.text = GameController.gameInstance.pointsScored.ToString();
					RenderingEngine.rdrEngine.pauseScreenCollectedCoin.text  = GameController.gameInstance.jewelsTaken.ToString();
					// The cast binds to m_centre.x before the division, so this is integer
					// division. For example, x = 1234.7 becomes 1234, then 1234/10 = 123.
					RenderingEngine.rdrEngine.pauseScreenCurrentDistance.text = ((int)GameController.gameInstance.hero.m_centre.x/10).ToString();
					// The enemy total adds eight counters, one Big and one Small for each of the
					// sliding, jumping, gun and rest groups.
					RenderingEngine.rdrEngine.pauseScreenEnemiesKilled.text = (GameController.gameInstance.enemiesKilledSlidingBig+GameController.gameInstance.enemiesKilledJumpingBig+GameController.gameInstance.enemiesKilledGunBig+GameController.gameInstance.restOfEnemiesBig+GameController.gameInstance.enemiesKilledSlidingSmall+GameController.gameInstance.enemiesKilledJumpingSmall+GameController.gameInstance.enemiesKilledGunSmall+GameController.gameInstance.restOfEnemiesSmall).ToString();
					RenderingEngine.rdrEngine.pauseScreenCurrentRopeSwings.text  = GameController.gameInstance.ropesTouched.ToString();

					int i;
					// This scans for the first objective still false. It stops at index i, or runs
					// out at 45 when all 45 entries are true.
					for(i=0;i<45;i++) {
						if (GameController.objectiveArray[i]==false) break;
					}
					// i equals 45 only when no false entry was found, so a fixed message is shown
					// instead of an objective.
					if(i == 45) {
						RenderingEngine.rdrEngine.pauseScreenNextMission.text  = "Congratulations!! You Have Mastered This Version";
					}
					else {
						// Otherwise the two text columns of row i are joined with a space. For
						// example, if objectives 0 to 2 are true and 3 is false, row 3 is shown.
						RenderingEngine.rdrEngine.pauseScreenNextMission.text  = GameController.objectiveText[i, 0] + " " + GameController.objectiveText[i, 1];
					}
				}
				if(RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(false);
				}
				break;
			// Tab 7 hides tabs 0 to 6 and opens gameOverTab. Its labels mix this run's figures
			// from gameInstance with Game totals such as coins and best score.
			case 7:
				if(RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.activeSelf) {
					RenderingEngine.rdrEngine.homeScreenStartButton.gameObject.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.missionTab.activeSelf) {
					RenderingEngine.rdrEngine.missionTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.powerUpsTab.activeSelf) {
					RenderingEngine.rdrEngine.powerUpsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.storeTab.activeSelf) {
					RenderingEngine.rdrEngine.storeTab.SetActive(false);
				}		
				if(RenderingEngine.rdrEngine.settingTab.activeSelf) {
					RenderingEngine.rdrEngine.settingTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.statsTab.activeSelf) {
					RenderingEngine.rdrEngine.statsTab.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseTab.activeSelf) {
					RenderingEngine.rdrEngine.pauseTab.SetActive(false);
				}
				if(!RenderingEngine.rdrEngine.gameOverTab.activeSelf) {	
					RenderingEngine.rdrEngine.gameOverTab.SetActive(true);
					RenderingEngine.rdrEngine.gameOverTab.transform.position = new Vector3(240.0f*Screen.width/480, Screen.height*160/320, 0);
					RenderingEngine.rdrEngine.gameOverTab.transform.localScale = new Vector3(RenderingEngine.parentScaleX*405*Screen.width/(480*405), RenderingEngine.parentScaleY*320*Screen.height/(320*320), 1);
					RenderingEngine.rdrEngine.gameOverScreentotalCoins.text = Game.totalJewelsLeft.ToString();
					RenderingEngine.rdrEngine.gameOverScreenCurrentScore.text = GameController.gameInstance.pointsScored.ToString();
					RenderingEngine.rdrEngine.gameOverScreenCollectedCoin.text  = GameController.gameInstance.jewelsTaken.ToString();
					// Distance is truncated the same way as on the pause panel: integer x divided
					// by 10.
					RenderingEngine.rdrEngine.gameOverScreenCurrentDistance.text = ((int)GameController.gameInstance.hero.m_centre.x/10).ToString();
					RenderingEngine.rdrEngine.gameOverScreenEnemiesKilled.text = (GameController.gameInstance.enemiesKilledSlidingBig+GameController.gameInstance.enemiesKilledJumpingBig+GameController.gameInstance.enemiesKilledGunBig+GameController.gameInstance.restOfEnemiesBig+GameController.gameInstance.enemiesKilledSlidingSmall+GameController.gameInstance.enemiesKilledJumpingSmall+GameController.gameInstance.enemiesKilledGunSmall+GameController.gameInstance.restOfEnemiesSmall).ToString();
					RenderingEngine.rdrEngine.gameOverScreenCurrentRopeSwings.text  = GameController.gameInstance.ropesTouched.ToString();
					RenderingEngine.rdrEngine.gameOverScreenBestSCore.text = Game.bestScore.ToString();
				}
				break;
			}
		}
		/// <summary>
		/// The menu backdrop is the game scene itself, drawn by GameController.gameInstance.Render.
		/// </summary>
		public static void RenderBackground () {
			GameController.gameInstance.Render();
		}
		/// <summary>
		/// Uses material pass 14 for a quad 260 wide and 100 tall, spanning x 125 to 385 and y 160
		/// to 260, at z -2.5. Its centre sits at x 255.
		/// </summary>
		public static void RenderTitle() {
			RenderingEngine.rdrEngine.setMaterialPass(14);
			// The corners go bottom-left, bottom-right, top-left, top-right. That is the order a
			// triangle strip needs for four points to make two triangles that cover the rectangle.
			GameController.setVerticess(125.0f, 160.0f, -2.5f, 385.0f, 160.0f, -2.5f, 125.0f, 260.0f, -2.5f, 385.0f, 260.0f, -2.5f);

			float width = 512.0f;
			float height = 512.0f;

			// Texture V runs from (512-333)/512 = 179/512, about 0.35, up to 1. So the quad takes
			// the full width of a 512-pixel texture, but only its top 333 rows.
			GameController.setTexCoords(0.0f/width, (height-333.0f)/height, 
				(512.0f)/width, (height-333.0f)/height, 
				0.0f/width, (height)/height, 
				512.0f/width, height/height);

			// GameController.rotation is shared, so it is reset to zero here so that no rotation
			// left over from other drawing reaches this quad. With zero translation and unit
			// scale, the matrix is the identity.
			GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
			Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, GameController.rotation, new Vector3(1,1,1));
			GL.MultMatrix(matrix);
			// GameController.globalGLDraw runs between GL.Begin and GL.End, so the vertices it
			// issues form this strip.
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();
		}
		/// <summary>
		/// Draws the pop-up frame. A textured 340 by 320 panel uses pass 19, and two 400-wide bars
		/// above and below it use pass 17.
		/// </summary>
		public static void RenderPopUpBackground() {
			RenderingEngine.rdrEngine.setMaterialPass(19);
			GameController.setVerticess(0.0f, 0.0f, 0.0f, 340.0f, 0.0f, 0.0f, 0.0f, 320.0f, 0.0f, 340.0f, 320.0f, 0.0f);
			// Texture coordinates 0 to 1 map the whole pass-19 texture onto the panel.
			GameController.setTexCoords(0, 0, 1, 0, 0, 1, 1, 1);

			GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
			// Shifting the 340-wide panel right by 70 spans x 70 to 410, centred on 240, the
			// middle of the 480-wide reference space.
			Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(70, 0, 0), GameController.rotation, new Vector3(1,1,1));
			GL.MultMatrix(matrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();

			// No setTexCoords call comes before either bar, so both draw with the coordinates last
			// passed for the panel.
			RenderingEngine.rdrEngine.setMaterialPass(17);
			GameController.setVerticess(0.0f, 0.0f, 0.0f, 400.0f, 0.0f, 0.0f, 0.0f, 15.0f, 0.0f, 400.0f, 15.0f, 0.0f);

			GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
			// The lower bar is 400 wide and 15 tall. Moved by (40, -5), it spans x 40 to 440,
			// which is also centred on 240, and y -5 to 10.
			matrix = Matrix4x4.TRS(new Vector3(40, -5, 0), GameController.rotation, new Vector3(1,1,1));
			GL.MultMatrix(matrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();

			// The upper bar is 16 tall rather than 15. Moved by (40, 306), it spans y 306 to 322,
			// going 2 units past the 320 reference height.
			GameController.setVerticess(0.0f, 0.0f, 0.0f, 400.0f, 0.0f, 0.0f, 0.0f, 16.0f, 0.0f, 400.0f, 16.0f, 0.0f);

			GameController.rotation.eulerAngles = new Vector3(0, 0, 0);
			matrix = Matrix4x4.TRS(new Vector3(40, 306, 0), GameController.rotation, new Vector3(1,1,1));
			GL.MultMatrix(matrix);
			GL.Begin(GL.TRIANGLE_STRIP);
			GL.Color(Color.white);
			GameController.globalGLDraw();
			GL.End();
		}
	}
}
