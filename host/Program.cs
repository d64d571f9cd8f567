using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using NinjaMission;

/// <summary>
/// Starts NinjaMission the way Unity would: builds the scene's objects, binds the buttons, calls
/// Awake and Start, then runs frames driven by commands read one a line.
/// </summary>
public static class Program
{
	internal const string Usage = "commands: frames N | swipe up|down|left|right | key up|down|left|right | tap X Y | click NAME | name NAME | show | quit";

	public static int Main(string[] args)
	{
		TextReader input = Console.In;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--scores") VelrinorBoard.baseUrl = args[i + 1];
			else if (args[i] == "--script") input = new StreamReader(args[i + 1]);
		}
		Scene scene = Scene.Build();
		string line;
		while ((line = input.ReadLine()) != null) {
			if (line.Trim() == "quit") break;
			string reply = scene.Command(line);
			if (reply.Length > 0) Console.WriteLine(reply);
		}
		return 0;
	}
}

/// <summary>
/// The scene Unity would load: the camera with CustomGLRender, the managers and every UI object
/// their fields name, laid under one canvas.
/// </summary>
public class Scene
{
	public RenderingEngine engine;
	/// <summary>Exceptions the game threw in its callbacks, logged as Unity would.</summary>
	public int errors;
	CustomGLRender camera;
	ScreenHandler screens;
	readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
	readonly Queue<Action> input = new Queue<Action>();
	GameObject canvas;
	readonly List<GameObject> ui = new List<GameObject>();

	// Which parent each UI object of RenderingEngine hangs under; the rest go on the canvas.
	static readonly string[][] parents = {
		new[] { "menuScreen", "storeTab", "missionTab", "powerUpsTab", "settingTab", "statsTab", "gameOverTab", "homeScreenCloseButton", "homeScreenStartButton", "storeTabButton", "missionTabButton", "powerUpsTabButton", "settingTabButton", "statsTabButton" },
		new[] { "playScreen", "pauseButton", "accelButton", "hornButton" },
		new[] { "pauseScreen", "pauseTab" },
		new[] { "storeTab", "storeScreen", "removeAdsPanel", "kidsModePanel" },
		new[] { "missionTab", "objectiveScreen" },
		new[] { "powerUpsTab", "powerScreen", "powerUpsLevel" },
		new[] { "settingTab", "homeScreenSetting" },
		new[] { "statsTab", "statsScreen" },
		new[] { "pauseTab", "pauseScreenCurrent", "pauseScreenCollected", "pauseScreenEnemies", "pauseScreenNext" },
		new[] { "gameOverTab", "gameOverScreen", "userMessageLabel" },
	};

	public static Scene Build()
	{
		// A new scene replaces whatever an earlier one left in this process.
		foreach (GameObject o in GameObject.all.ToList()) UnityEngine.Object.Destroy(o);
		VelrinorBoard.instance = null;
		Scene s = new Scene();
		s.canvas = new GameObject("Canvas");
		s.camera = s.Add<CustomGLRender>("Main Camera");
		s.engine = s.Add<RenderingEngine>("RenderingEngine");
		s.Add<AudioManager>("AudioManager");
		s.screens = s.Add<ScreenHandler>("ScreenHandler");
		s.screens.leaderboardScreen.gameObject.SetActive(false);
		s.Add<VelrinorBoard>("VelrinorBoard");
		foreach (GameObject o in s.ui) s.Place(o);
		s.BindButtons();
		foreach (MonoBehaviour b in s.behaviours.ToList()) s.Send(b, "Awake");
		foreach (MonoBehaviour b in s.behaviours.ToList()) s.Send(b, "Start");
		return s;
	}

	T Add<T>(string name) where T : MonoBehaviour
	{
		T c = new GameObject(name).AddComponent<T>();
		behaviours.Add(c);
		Fill(c);
		return c;
	}

	// Creates the object behind every public UI field the scene would have assigned.
	void Fill(Component owner)
	{
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.FieldType.IsArray && typeof(Component).IsAssignableFrom(f.FieldType.GetElementType())) {
				Array items = (Array)f.GetValue(owner);
				for (int i = 0; items != null && i < items.Length; i++)
					if (items.GetValue(i) == null) items.SetValue(Make(f.Name + i, f.FieldType.GetElementType(), owner), i);
			}
			else if (f.GetValue(owner) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				f.SetValue(owner, Make(f.Name, f.FieldType, owner));
		}
	}

	object Make(string name, Type type, Component owner)
	{
		GameObject go = new GameObject(name);
		if (owner is RenderingEngine || owner is ScreenHandler) ui.Add(go);
		else go.transform.SetParent(owner.transform);
		// Panels and buttons the game switches on itself start hidden, as in the scene; the store's
		// two offers are only ever hidden by the game.
		if (owner is RenderingEngine && (type == typeof(GameObject) || type == typeof(Button)) && !name.EndsWith("Panel")) go.SetActive(false);
		if (type == typeof(GameObject)) return go;
		if (type == typeof(Transform)) return go.transform;
		Component c = go.AddComponent(type);
		if (c is MonoBehaviour) { behaviours.Add((MonoBehaviour)c); Fill(c); }
		return c;
	}

	void Place(GameObject go)
	{
		Transform parent = canvas.transform;
		foreach (string[] group in parents) {
			if (group[0] == go.name) break;
			if (group.Skip(1).Any(prefix => go.name.StartsWith(prefix))) {
				parent = ui.First(o => o.name == group[0]).transform;
				break;
			}
		}
		go.transform.SetParent(parent);
	}

	void Button(string name, string parent, UnityEngine.Events.UnityAction handler)
	{
		GameObject go = GameObject.all.FirstOrDefault(o => o.name == name);
		if (go == null) {
			go = new GameObject(name);
			go.transform.SetParent(GameObject.all.First(o => o.name == parent).transform);
		}
		Button b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
		b.onClick.AddListener(handler);
		buttons[name] = b;
	}

	// The scene's onClick bindings.
	void BindButtons()
	{
		RenderingEngine e = engine;
		Button("homeScreenStartButton", "menuScreen", e.startGame);
		string[] tabs = { "storeTabButton", "missionTabButton", "powerUpsTabButton", "settingTabButton", "statsTabButton" };
		for (int i = 0; i < tabs.Length; i++) { int tab = i + 1; Button(tabs[i], "menuScreen", () => e.openTab(tab)); }
		Button("homeScreenCloseButton", "Canvas", e.closeTab);
		Button("pauseButton", "playScreen", e.pauseGame);
		Button("resumeButton", "pauseTab", e.resumeGame);
		Button("saveMeButton", "gameOverTab", e.saveMe);
		Button("playAgainButton", "gameOverTab", e.playAgain);
		Button("homeButton", "gameOverTab", e.goHome);
		foreach (string n in new[] { "homeScreenSettingSoundButtonOn", "homeScreenSettingSoundButtonOff" }) Button(n, "settingTab", e.toggleSound);
		foreach (string n in new[] { "homeScreenSettingTutorialButtonOn", "homeScreenSettingTutorialButtonOFF" }) Button(n, "settingTab", e.toggleTutorial);
		foreach (string n in new[] { "homeScreenSettingKidsButtonOn", "homeScreenSettingKidsButtonOFF" }) Button(n, "settingTab", e.toggleKidsMode);
		for (int i = 1; i <= 3; i++) { int n = i; Button("storeScreenSelect" + n, "storeTab", () => e.selectCharacter(n)); }
		for (int i = 1; i <= 8; i++) { int n = i; Button("upgradeButton" + n, "powerUpsTab", () => e.upgradePowerUp(n)); }
		Button("leaderboardButton", "menuScreen", screens.openLeaderboard);
		Button("nextPageButton", "leaderboardScreen", screens.nextLeaderboardPage);
		Button("previousPageButton", "leaderboardScreen", screens.previousLeaderboardPage);
		Button("closeLeaderboardButton", "leaderboardScreen", screens.closeLeaderboard);
	}

	void Send(MonoBehaviour b, string message)
	{
		MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null || !b || !b.gameObject.activeInHierarchy) return;
		// As in Unity, an exception in one callback is logged and the frame goes on.
		try { m.Invoke(b, null); }
		catch (TargetInvocationException e) { errors++; Console.Error.WriteLine(e.InnerException); }
	}

	/// <summary>One frame: input, Update on every behaviour, coroutines, then the camera's OnPostRender.</summary>
	public void Frame()
	{
		if (input.Count > 0) input.Dequeue()();
		else { Input.SetMouse(Input.mousePosition, false, false, false); Input.SetKeys(); }
		GL.BeginFrame();
		foreach (MonoBehaviour b in behaviours.ToList()) Send(b, "Update");
		Coroutines.Step();
		Send(camera, "OnPostRender");
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n; i++) Frame();
	}

	static Vector3 ToScreen(float x, float y)
	{
		return new Vector3(x * Screen.width / 480f, y * Screen.height / 320f, 0);
	}

	/// <summary>A drag of 60 layout units from the left of the screen, as a finger would swipe.</summary>
	public void Swipe(string dir)
	{
		float dx = dir == "left" ? -20 : dir == "right" ? 20 : 0, dy = dir == "up" ? 20 : dir == "down" ? -20 : 0;
		Drag((dx, dy), (dx, dy), (dx, dy));
	}

	/// <summary>A touch at (100, 160) moved by each (dx, dy) in turn, one a frame, then lifted; layout units, y up.</summary>
	public void Drag(params (float x, float y)[] moves)
	{
		float x = 100, y = 160;
		Vector3 start = ToScreen(x, y);
		input.Enqueue(() => Input.SetMouse(start, true, true, false));
		foreach ((float x, float y) move in moves) {
			x += move.x;
			y += move.y;
			Vector3 at = ToScreen(x, y);
			input.Enqueue(() => Input.SetMouse(at, false, true, false));
		}
		Vector3 end = ToScreen(x, y);
		input.Enqueue(() => Input.SetMouse(end, false, false, true));
		Frames(moves.Length + 2);
	}

	public void Key(string dir)
	{
		KeyCode k = dir == "up" ? KeyCode.UpArrow : dir == "down" ? KeyCode.DownArrow : dir == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow;
		input.Enqueue(() => Input.SetKeys(k));
		Frames(1);
	}

	public void Tap(float x, float y)
	{
		input.Enqueue(() => Input.SetMouse(ToScreen(x, y), true, true, false));
		input.Enqueue(() => Input.SetMouse(ToScreen(x, y), false, false, true));
		Frames(2);
	}

	/// <summary>Clicks a button by its object name, if a player could see it.</summary>
	public bool Click(string name)
	{
		Button b;
		if (!buttons.TryGetValue(name, out b) || !b.gameObject.activeInHierarchy) return false;
		b.onClick.Invoke();
		return true;
	}

	/// <summary>What a player sees: the active UI objects, the visible texts and the quads drawn per material.</summary>
	public string Show()
	{
		List<string> lines = new List<string>();
		List<GameObject> ui = GameObject.all.Where(o => o != canvas && o.activeInHierarchy && o.transform.root == canvas.transform).ToList();
		lines.Add("active: " + string.Join(" ", ui.Where(o => o.GetComponent<Text>() == null).Select(o => o.name)));
		foreach (GameObject o in ui) {
			Text t = o.GetComponent<Text>();
			if (t != null && !string.IsNullOrEmpty(t.text) && o.transform.localScale.x != 0) lines.Add("text " + o.name + ": " + t.text.Replace("\n", " / "));
		}
		lines.Add("drawn: " + string.Join(" ", GL.frameQuads.GroupBy(q => q.material).OrderBy(g => g.Key).Select(g => g.Key.Replace("pass ", "#") + "=" + g.Count())));
		return string.Join("\n", lines);
	}

	public string Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int n;
		float x, y;
		if (w.Length == 0) return "";
		if (w[0] == "frames" && w.Length == 2 && int.TryParse(w[1], out n)) Frames(n);
		else if ((w[0] == "swipe" || w[0] == "key") && w.Length == 2 && new[] { "up", "down", "left", "right" }.Contains(w[1])) {
			if (w[0] == "swipe") Swipe(w[1]); else Key(w[1]);
		}
		else if (w[0] == "tap" && w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y)) Tap(x, y);
		else if (w[0] == "click" && w.Length == 2) return Click(w[1]) ? "" : "no visible button " + w[1];
		else if (w[0] == "name" && w.Length >= 2) VelrinorBoard.instance.updateNameEmailId(line.Trim().Substring(4).Trim(), VelrinorBoard.EmailId);
		else if (w[0] == "show" && w.Length == 1) return Show();
		else return Program.Usage;
		return "";
	}
}
