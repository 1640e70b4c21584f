// The console host: does the engine's part. It lays out each scene that the scripts load, loads Logo,
// runs the frames and passes the typed commands to the game, then prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for the engine's player loop. Every frame it runs is 1/30 second of real time, and
/// game time advances by that much times Time.timeScale.
/// </summary>
public static class Host {
	const float Fps = 30;

	// The argument, if any, is the file of the saved prefs.
	public static void Main(string[] args) {
		// Setting the path drops any cached keys, so the next PlayerPrefs read loads from this
		// file.
		if (args.Length > 0) PlayerPrefs.path = args[0];
		Start();
		Show();
		string line;
		// ReadLine returns null at the end of input, which ends the loop. The screen is printed
		// again after every command, even an unknown one.
		while ((line = Console.ReadLine()) != null) {
			Command(line);
			Show();
		}
	}

	public static void Start() {
		Engine.Reset();
		// The builder must be in place before any load is processed, because Engine.Frame calls it
		// at the end of the frame for each queued scene.
		SceneManager.builder = Build;
		// This only queues the load, so no object of the scene exists until the first frame ends.
		SceneManager.LoadScene("Logo");
		// The first frame loads the scene, the second starts it.
		Engine.Frame(1 / Fps);
		Engine.Frame(1 / Fps);
	}

	// wait SECONDS | click OBJECT METHOD | key NAME | enter TRIGGER OTHER; an object is NAME or NAME#N,
	// the Nth active one of that name.
	public static void Command(string line) {
		// Dropping empty entries makes extra spaces harmless. An empty line gives no words and is
		// reported as an unknown command.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		float seconds;
		// The invariant culture makes the decimal point a dot whatever the machine's locale.
		if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			// Runs frames until the accumulated time reaches the request. For wait 0.05, frames
			// run at t=0 and t≈0.033, so there are two; wait 0 or a negative wait runs none. This
			// branch returns before the per-command frame and key clearing below.
			for (float t = 0; t < seconds; t += 1 / Fps) Engine.Frame(1 / Fps);
			return;
		}
		// An object that isn't found is reported, but the command still falls through to its one
		// frame.
		if (w.Length == 3 && w[0] == "click") {
			GameObject target = Find(w[1]);
			// Calls every component's parameterless method of that name. If none has one, the
			// object prints a no-receiver line.
			if (target != null) target.SendMessage(w[2]);
		}
		else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out key)) Input.held.Add(key);
		else if (w.Length == 3 && w[0] == "enter") {
			// Both names are looked up before checking, so each missing object gets its own
			// message. A missing object skips the frame.
			GameObject trigger = Find(w[1]), other = Find(w[2]);
			if (trigger == null || other == null) return;
			// Searches the object, then its descendants depth first, because a Car keeps its
			// collider on the child "body".
			Collider collider = trigger.GetComponentInChildren<Collider>(), entering = other.GetComponentInChildren<Collider>();
			// If both colliders are missing, only the trigger is named. Otherwise an enabled
			// collider's object and each of its ancestors receive OnTriggerEnter with the entering
			// collider, so the Car above "body" gets it.
			if (collider == null || entering == null) Console.WriteLine("no collider on " + (collider == null ? w[1] : w[2]));
			else if (collider.enabled) collider.gameObject.SendMessageUpwards("OnTriggerEnter", entering);
			else Console.WriteLine(w[1] + "'s collider is off");
		}
		else {
			// Returns without a frame, so game time does not move.
			Console.WriteLine("unknown command: " + line);
			return;
		}
		// The frame makes the command take effect. Clearing afterwards means a key is held for
		// that one frame only, so two "key Escape" commands are two separate presses.
		Engine.Frame(1 / Fps);
		Input.held.Clear();
	}

	/// <summary>
	/// "Car#2" splits into Car and 2 and picks the second active Car in engine order: roots in
	/// creation order, each visited depth first.
	/// </summary>
	static GameObject Find(string name) {
		string[] p = name.Split('#');
		// Only objects active in the hierarchy count, so an inactive template such as the
		// Generator's Car is skipped.
		GameObject[] found = Engine.All().Where(o => o.activeInHierarchy && o.name == p[0]).ToArray();
		int n = 1;
		// n starts at 1, so a plain name takes the first match. TryParse sets n to 0 when it
		// fails, so "Car#x", "Car#0" or an index past the count yields null.
		GameObject g = (p.Length == 1 || int.TryParse(p[1], out n)) && n >= 1 && n <= found.Length ? found[n - 1] : null;
		if (g == null) Console.WriteLine("no active object " + name);
		return g;
	}

	// Every active object, with its text, material or place on the road.
	static void Show() {
		// "(stopped)" marks a timeScale of 0, while game time stands still.
		Console.WriteLine("-- time " + Time.time.ToString("0.0") + (Time.timeScale == 0 ? " (stopped)" : ""));
		foreach (GameObject g in Engine.All().Where(o => o.activeInHierarchy)) {
			string line = g.name;
			// Two spaces of indent per ancestor. Since objects come depth first, each one prints
			// under its parent.
			for (Transform t = g.transform.parent; t != null; t = t.parent) line = "  " + line;
			Text text = g.GetComponent<Text>();
			SpriteText sprite = g.GetComponent<SpriteText>();
			MeshRenderer renderer = g.GetComponent<MeshRenderer>();
			if (text != null) line += " \"" + text.text + "\"";
			if (sprite != null) line += " \"" + sprite.Text + "\"";
			// The material can still be null, as it is on the Plane as built here.
			if (renderer != null && renderer.material != null) line += " [" + renderer.material.name + "]";
			if (g.GetComponent<Car>() != null) line += " at " + g.transform.position.z.ToString("0.0");
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// AddComponent sends Awake at once, so Awake runs before the caller assigns fields such as
	/// popup.title. Start, a frame later, sees them.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component, new() {
		GameObject g = new GameObject(name);
		// The new object first joins the roots; SetParent moves it from there.
		if (parent != null) g.transform.SetParent(parent);
		return g.AddComponent<T>();
	}

	static Text Label(string name, Transform parent) { return Make<Text>(name, parent); }

	// A popup or panel: hidden, with an Animator and a "title".
	static GameObject Panel(string name, Transform parent = null) {
		// A panel starts inactive, so Find and Show skip it and its title until the game activates
		// it.
		Animator a = Make<Animator>(name, parent);
		Label("title", a.transform);
		a.gameObject.SetActive(false);
		return a.gameObject;
	}

	/// <summary>
	/// Runs at the end of a frame, after a Single load has destroyed every root that isn't marked
	/// kept.
	/// </summary>
	static void Build(string scene) {
		int level;
		if (scene == "Logo") {
			UIPanelManager panels = Make<UIPanelManager>("Panels");
			// UIPanelManager.BringIn uses child indexes, so logo is panel 0 and game_name is panel
			// 1.
			Panel("logo", panels.transform);
			Panel("game_name", panels.transform);
			Make<Logo>("Logo").panelManager = panels;
			GenricPopup popup = Make<GenricPopup>("GenricPopup");
			popup.title = Label("title", popup.transform);
			popup.message = Label("message", popup.transform);
			popup.ok = Make<Button>("ok", popup.transform);
			popup.yes = Make<Button>("yes", popup.transform);
			popup.no = Make<Button>("no", popup.transform);
			TopPopup top = Make<TopPopup>("TopPopup");
			Make<SpriteText>("msg_text", top.transform);
			Make<Button>("ok", top.transform);
		}
		else if (scene == "Menu") {
			MakeSoundManager();
			MenuController menu = Make<MenuController>("MenuController");
			menu.continueBtn = Make<Button>("continue_btn", menu.transform);
			menu.helpMenu = Panel("help", menu.transform);
			menu.settingMenu = Panel("settings", menu.transform);
			menu.objectiveMenu = Panel("objective", menu.transform);
			// Each button gets a child named "Text", readable by a path such as "music_btn/Text".
			foreach (string button in new[] { "music_btn", "sound_btn", "vibrate_btn" })
				Label("Text", Make<Button>(button, menu.settingMenu.transform).transform);
		}
		else if (scene == "Loading") Make<LoadLevel>("Loading");
		else if (scene == "MainLevel") {
			MakeSoundManager();
			Make<InputController>("InputController");
			// Has no material until the game assigns one.
			Make<MeshRenderer>("Plane");
			InGameController game = Make<InGameController>("InGameController");
			game.pausePopup = Panel("PausePopup");
			game.winPopup = Panel("WinPopup");
			Label("txt1", game.winPopup.transform);
			Label("txt2", game.winPopup.transform);
			game.collidePopup = Panel("CollidePopup");
			game.trafficBackedUpPopup = Panel("TrafficBackedUpPopup");
			// An Animator like the panels, but left active.
			game.startLevel = Make<Animator>("StartLevel").gameObject;
			Label("level_number_text", game.startLevel.transform);
			game.timer = Make<Timer>("Timer");
			game.timer.gameObject.AddComponent<Text>();
			Make<Target>("Target").gameObject.AddComponent<SpriteText>();
		}
		else if (scene.StartsWith("Level") && int.TryParse(scene.Substring(5), out level) && level >= 1 && level <= 35) {
			// Only Level1 to Level35 reach this branch. "Level0", "Level36" or "LevelX" is
			// reported as unknown.
			CarGenerator generator = Make<CarGenerator>("Generator");
			// The tag lets FindGameObjectsWithTag("Generator") return it.
			generator.gameObject.tag = "Generator";
			// This template stays inactive under the generator. Instantiate copies it to the root
			// with its "body" child and clears started, so each copy gets its own Start.
			generator.car = Make<Car>("Car", generator.transform).gameObject;
			Make<Collider>("body", generator.car.transform);
			generator.car.SetActive(false);
			Make<SignalStopper>("SignalStopper").gameObject.AddComponent<Collider>();
			Make<PassingNotifier>("PassingNotifier").gameObject.AddComponent<Collider>();
			Make<RoadEndIndicator>("RoadEnd").gameObject.AddComponent<Collider>();
		}
		else Console.WriteLine("unknown scene " + scene);
	}

	static void MakeSoundManager() {
		SoundManager sm = Make<SoundManager>("SoundManager");
		sm.music = Make<AudioSource>("music", sm.transform);
		sm.effects = Make<AudioSource>("effects", sm.transform);
		// One clip per eSound name, in the enum's order, so (int)sound picks the matching clip.
		// Its name is what PlayOneShot prints, as in "[sound] Button_Click at 0.7".
		sm.clips = Enum.GetNames(typeof(eSound)).Select(n => new AudioClip { name = n }).ToArray();
	}
}
