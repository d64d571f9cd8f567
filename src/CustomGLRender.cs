/*
 * Drives each frame's UI layout and immediate-mode drawing from Unity's post-render callback.
 * Start fixes the frame rate and creates the game controller. OnPostRender first applies pending
 * texture swaps and works out scales that cancel the UI root's scaling. It then shows or hides the
 * menu, play and pause panels to match Game.currentScreen, placing buttons from a 480 by 320
 * layout. Finally it draws the home screen or the game between a GL matrix push and pop.
 */
using UnityEngine;
using NinjaMission;

public class CustomGLRender : MonoBehaviour {
	
	public Material lineMaterial;
    Vector3 startVertex = new Vector3(0, 0, 0);
    Vector3 mousePos;
	
	public Texture heroCar;
	
	// Use this for initialization
	void Start () {
		// Application.targetFrameRate is ignored while VSync is on, so it is switched off first.
		QualitySettings.vSyncCount = 0;  // VSync must be disabled
    	Application.targetFrameRate = 60;
		GameController.CreateGameControllerInstance(0);
	}
	
	void CreateLineMaterial() {
        // The material is built only once; later calls keep the existing one.
        if (!lineMaterial) {
			Shader shader = Shader.Find("Hidden/Internal-Colored");
			lineMaterial = new Material(shader);
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			//Turn on alpha blending, turn off backface culling and depth writes
			lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
			lineMaterial.SetInt("_ZWrite", 0);
			lineMaterial.SetTexture("_MainTex", heroCar);
		}
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnPostRender() {
		// Hero texture data is reloaded when the loaded state no longer matches home-screen
		// visibility, or when a hero texture change is requested.
		if(Game.textureLoadedForHomeScreen != Game.isHomeScreenVisible || Game.changeHeroTexture) {
			RenderingEngine.rdrEngine.switchHeroTextureData();
		}
		// The mobile background swap runs once, because the flag it sets stops this branch on
		// later frames.
		if (!Game.changeMapTexture && RenderingEngine.mobileTrue) {
			RenderingEngine.rdrEngine.texture[2].SetTexture("_MainTex",Resources.Load<Texture>("herotex/bg3"));
			Game.changeMapTexture = true;
		}
		// Inverting the root's scale makes the localScale values below independent of how the root
		// canvas is scaled.
		RenderingEngine.parentScaleX = 1.0f/RenderingEngine.rdrEngine.missionTabButton.transform.root.transform.localScale.x;
        RenderingEngine.parentScaleY = 1.0f/RenderingEngine.rdrEngine.missionTabButton.transform.root.transform.localScale.y;
		
		switch (Game.currentScreen) {
			case GameScreens.Menu:
				// Buttons are positioned only on the frame this panel switches on, so later frames
				// keep that layout.
				if(!RenderingEngine.rdrEngine.menuScreen.activeSelf) {
					RenderingEngine.rdrEngine.menuScreen.SetActive(true);
					
					// Positions are given in 480 by 320 layout units and scaled to the real
					// screen; x 260 on a 960-wide screen becomes 520.
					RenderingEngine.rdrEngine.homeScreenStartButton.transform.position = new Vector3(260f * Screen.width / 480f, 100f * Screen.height/ 320f, 0);
					RenderingEngine.rdrEngine.homeScreenStartButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.8f * Screen.width / 480, RenderingEngine.parentScaleY * 0.8f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.storeTabButton.transform.position = new Vector3(457.5f * Screen.width / 480, 297.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.storeTabButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.missionTabButton.transform.position = new Vector3(457.5f * Screen.width / 480, 252.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.missionTabButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.powerUpsTabButton.transform.position = new Vector3(457.5f * Screen.width / 480, 207.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.powerUpsTabButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.settingTabButton.transform.position = new Vector3(457.5f * Screen.width / 480, 162.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.settingTabButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);

					RenderingEngine.rdrEngine.statsTabButton.transform.position = new Vector3(457.5f * Screen.width / 480, 117.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.statsTabButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);
				}
				if(RenderingEngine.rdrEngine.playScreen.activeSelf) {
					RenderingEngine.rdrEngine.playScreen.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.pauseScreen.activeSelf) {
					RenderingEngine.rdrEngine.pauseScreen.SetActive(false);
				}
				break;
				
			case GameScreens.Play:
				if(RenderingEngine.rdrEngine.menuScreen.activeSelf) {
					RenderingEngine.rdrEngine.menuScreen.SetActive(false);
				}
				if(!RenderingEngine.rdrEngine.playScreen.activeSelf) {
					RenderingEngine.rdrEngine.playScreen.SetActive(true);
										
					// The same 480 by 320 mapping places the play controls.
					RenderingEngine.rdrEngine.pauseButton.transform.position = new Vector3(462f * Screen.width / 480f, 297 * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.pauseButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 0.35f * Screen.width / 480, RenderingEngine.parentScaleY * 0.35f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.accelButton.transform.position = new Vector3(240f * Screen.width / 480f, 72.5f * Screen.height/ 320, 0);
					// The accelerate and horn buttons are stretched non-uniformly, 4.8 wide by
					// 1.45 and 1.75 tall in layout scale.
					RenderingEngine.rdrEngine.accelButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 4.8f * Screen.width / 480, RenderingEngine.parentScaleY * 1.45f * Screen.height/ 320, 1);
					
					RenderingEngine.rdrEngine.hornButton.transform.position = new Vector3(240f * Screen.width / 480f, 232.5f * Screen.height/ 320, 0);
					RenderingEngine.rdrEngine.hornButton.transform.localScale = new Vector3(RenderingEngine.parentScaleX * 4.8f * Screen.width / 480, RenderingEngine.parentScaleY * 1.75f * Screen.height/ 320, 1);
					
				}
				if(RenderingEngine.rdrEngine.pauseScreen.activeSelf) {
					RenderingEngine.rdrEngine.pauseScreen.SetActive(false);
				}
				break;
				
			case GameScreens.Pause:
				if(RenderingEngine.rdrEngine.menuScreen.activeSelf) {
					RenderingEngine.rdrEngine.menuScreen.SetActive(false);
				}
				if(RenderingEngine.rdrEngine.playScreen.activeSelf) {
					RenderingEngine.rdrEngine.playScreen.SetActive(false);
				}
				// Pausing hides the menu and play panels and only activates the pause panel,
				// without repositioning anything.
				if(!RenderingEngine.rdrEngine.pauseScreen.activeSelf) {
					RenderingEngine.rdrEngine.pauseScreen.SetActive(true);
				}
				break;
		}
		for (int i = 0; i < RenderingEngine.rdrEngine.textCanvas.Length; i++) {
			// A zero scale hides every text canvas each frame.
			RenderingEngine.rdrEngine.textCanvas[i].transform.localScale = Vector3.zero;
		}
		
		// Push and pop keep the matrices multiplied in by the objects' rendering from carrying
		// into the next frame.
		GL.PushMatrix ();
		// set the current material
		RenderingEngine.rdrEngine.setMaterialPass(-1);
		
		
        // render GL immediate mode here
		if(Game.isHomeScreenVisible) {
			// Only one of the home screen and the game is drawn in a frame.
			HomeNativeScreen.Render();
		}
		else {
		GameController.gameInstance.Render();
		
		}
        GL.PopMatrix ();
		
	}
	void Example()
    {
        startVertex = new Vector3(0, 0, 0);
    }
}
