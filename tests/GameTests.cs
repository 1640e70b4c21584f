/*
 * Plays the game end to end through Host.Start and Host.Command and checks active objects, the
 * prefs file and the console text. Before the host starts, each test writes its prefs to a fresh
 * temporary file, restores the Globals settings and captures console output. Menu adds ten seconds
 * so the splash hands over to the menu, and Play goes from the menu into a level. Engine, Globals
 * and service state are static and shared, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the console host, over saved prefs of its own.
public class GameTests {
	/// <summary>
	/// Collects everything printed. Printed empties it after each read.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	// Starts the game over these saved prefs, as the start command does.
	void Start(string prefs = "") {
		// GetTempFileName creates an empty file. Setting the path drops cached keys so these prefs
		// are read fresh.
		PlayerPrefs.path = Path.GetTempFileName();
		// Prefs are key=value lines, split at the first '='.
		File.WriteAllText(PlayerPrefs.path, prefs);
		// What earlier tests switched goes back to the defaults.
		Globals.gMusicVol = 0.5f;
		Globals.gSoundVol = 0.7f;
		Globals.bIsVibraionOn = true;
		Globals.IsAdDisabled = false;
		// Redirected before Host.Start so output from the first frames is captured.
		Console.SetOut(output);
		Host.Start();
	}

	void Menu(string prefs = "") {
		Start(prefs);
		// The splash test sees the menu about 9.1 s in, so 10 s is past it.
		Run("wait 10");
	}

	void Run(params string[] commands) {
		foreach (string c in commands) Host.Command(c);
	}

	/// <summary>
	/// Loading hands over within 0.2 s in PlayOpensTheSavedLevel, so one second is ample.
	/// </summary>
	void Play() { Run("click MenuController PlayGameBtnClick", "click MenuController ContinueObjectiveBtnClick", "wait 1"); }

	// What was printed since the last call.
	string Printed() {
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		// Engine.Send prints the exceptions that game methods throw instead of rethrowing them, so
		// any printed exception fails the test here.
		Assert.DoesNotContain("Exception", s);
		return s;
	}

	/// <summary>
	/// Needs the object and every ancestor active. A path such as "GenricPopup/yes" matches the end
	/// of the object's path.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static string Saved() { return File.ReadAllText(PlayerPrefs.path); }
	/// <summary>
	/// The z position of each active Car, in engine order. The inactive template is left out.
	/// </summary>
	static float[] Cars() { return Engine.All().Where(g => g.name == "Car" && g.activeInHierarchy).Select(g => g.transform.position.z).ToArray(); }
	/// <summary>
	/// Matches inactive objects too, unlike Find, so hidden popups can be reached.
	/// </summary>
	static T Part<T>(string name) where T : Component { return Engine.All().First(g => g.name == name).GetComponent<T>(); }

	[Fact]
	public void SplashShowsTwoPanelsThenTheMenu() {
		Start();
		Assert.True(Shown("myfacebook") && Shown("logo") && !Shown("game_name"));
		// About 4.2 s after start: logo has gone and game_name shows. By about 8.2 s neither
		// shows, and by 9.2 s the menu does.
		Run("wait 4.1");
		Assert.True(!Shown("logo") && Shown("game_name"));
		Run("wait 4");
		Assert.False(Shown("game_name") || Shown("MenuController"));
		Run("wait 1");
		Assert.True(Shown("MenuController"));
	}

	[Fact]
	public void SavedStatsAndCoinsAreLoadedAtStart() {
		Menu("TotalLevelCompleted=5\nRank=3\nRewardCoins=7\n");
		Assert.Equal(7, RewardCoins.RewardCoinsData);
		Play();
		// The level's 60-second timer, as PlayOpensTheSavedLevel checks, has run out by 62 s.
		Run("wait 62");
		Assert.Contains("TotalLevelCompleted=6", Saved());
		Assert.Contains("Rank=3", Saved());
		RewardCoins.MinusCoins(2);
		RewardCoins.IncreaseServivalModeScore(1);
		Assert.Equal(1, RewardCoins.GetServivalModeHighScore(1));
		Assert.Contains("RewardCoins=5", Saved());
		Assert.Contains("ServivalModeHighScore1=1", Saved());
	}

	[Fact]
	public void MenuSettingsShowSwitchAndAreHeard() {
		// A saved music value of 0 makes the music button read OFF.
		Menu("music=0\n");
		Assert.False(Shown("help") || Shown("settings") || Shown("objective"));
		Run("click MenuController HelpBtnClick");
		Assert.True(Shown("help"));
		Run("click MenuController HelpCloseBtnClick", "click MenuController SettingsBtnClick");
		Assert.True(!Shown("help") && Shown("settings"));
		Assert.Equal(new[] { "OFF", "ON", "ON" }, new[] { "music_btn/Text", "sound_btn/Text", "vibrate_btn/Text" }.Select(Text));
		Printed();
		Run("click MenuController MusicClick", "click MenuController SoundClick", "click MenuController VibrationClick");
		Assert.Equal(new[] { "ON", "OFF", "OFF" }, new[] { "music_btn/Text", "sound_btn/Text", "vibrate_btn/Text" }.Select(Text));
		// Music switched on saves 0.5, the ON volume in Globals; sound and vibration save 0.
		Assert.Contains("music=0.5\nsound=0\nvibration=0", Saved());
		// AudioSource prints only when the volume changes, and SoundManager sets it every frame.
		Assert.Contains("[music] music volume 0.5", Printed());
		Run("click MenuController SettingsCloseBtnClick");
		Assert.False(Shown("settings"));
		// The click sound now plays at volume 0.
		Assert.Contains("[sound] Button_Click at 0\n", Printed());
	}

	[Fact]
	public void PlayOpensTheSavedLevel() {
		Menu("CurrentLevelNumber=3\n");
		Run("click MenuController PlayGameBtnClick");
		Assert.Equal("LEVEL 3", Text("objective/title"));
		Run("click MenuController ObjectiveCloseBtnClick");
		Assert.False(Shown("objective"));
		Run("click MenuController PlayGameBtnClick", "click MenuController ContinueObjectiveBtnClick");
		Assert.True(Shown("Loading"));
		Run("wait 0.2");
		Assert.True(Shown("Generator") && Shown("InGameController"));
		Assert.Equal(new[] { "LEVEL 3", "LEVEL 3" }, new[] { Text("level_number_text"), Part<InGameController>("InGameController").collidePopup.transform.Find("title").GetComponent<Text>().text });
		Assert.False(Shown("WinPopup") || Shown("PausePopup") || Shown("CollidePopup") || Shown("TrafficBackedUpPopup"));
		Assert.StartsWith("Env", GameObject.Find("Plane").GetComponent<MeshRenderer>().material.name);
		Assert.Equal(60, Part<Timer>("Timer").Seconds);
		Assert.DoesNotContain("Fade", Printed());
		Run("wait 2");
		Assert.Contains("[animator] StartLevel: Fade", Printed());
	}

	[Fact]
	public void TheLastLevelWonCompletesAllAndPausingStopsTheTimer() {
		Menu("CurrentLevelNumber=35\n");
		Play();
		// Through 100 s of waiting the level's timer doesn't run out. After the later press, 58 s
		// still leaves the level short of its end, and 3 more reach it.
		Run("key Escape", "key Escape", "wait 100");
		Assert.True(Shown("PausePopup") && !Shown("WinPopup"));
		Run("key Escape", "wait 58");
		Assert.False(Shown("PausePopup") || Shown("WinPopup"));
		Printed();
		Run("wait 3");
		Assert.Equal("YOU HAVE COMPLETE ALL LEVEL.", Text("WinPopup/txt2"));
		Assert.Equal(35, ScoringSystem.Rank);
		Assert.Contains("CurrentLevelNumber=35", Saved());
		Assert.Contains("[sound] Transition at 0.7\n[ads] show default ad", Printed());
		// Next after the last level plays level 35 again.
		Run("click InGameController NextLevelClick", "wait 1");
		Assert.Equal("LEVEL 35", Text("level_number_text"));
		Run("click InGameController QuikMenuClick", "wait 1");
		Assert.True(Shown("MenuController"));
	}

	[Fact]
	public void RetryWidensTheSpawnIntervalAndNextLoadsTheNextLevel() {
		Menu("CurrentLevelNumber=2\n");
		Play();
		Run("wait 2.5");
		Assert.True(Shown("Car"));
		// After a retry no car appears within 3.5 s but one does a second later: the 3 s spawn
		// interval has grown.
		Run("click InGameController RetryClick", "wait 3.5");
		Assert.False(Shown("Car"));
		Run("wait 1");
		Assert.True(Shown("Car"));
		// After a restart still no car by 3.5 s, since CarGenerator's widening is static and keyed
		// by level and generator.
		Run("click InGameController RestartClick", "wait 3.5");
		Assert.False(Shown("Car"));
		Run("wait 60", "click InGameController NextLevelClick", "wait 1");
		Assert.Equal("LEVEL 3", Text("level_number_text"));
	}

	[Fact]
	public void SignalsQueueCarsPassesCountAndTheRoadEndRemoves() {
		Menu();
		Play();
		// At 5.5 s two cars exist; each stops on entering the signal.
		Run("wait 5.5", "enter SignalStopper Car", "enter SignalStopper Car#2", "wait 1");
		float[] stopped = Cars();
		// The road end removes the front car, leaving the one behind it.
		Run("wait 1", "enter RoadEnd Car");
		Assert.Equal(new[] { stopped[1] }, Cars());
		// With the signal toggled off, the enter prints "collider is off" and stops nothing.
		Run("enter PassingNotifier Car", "click SignalStopper ToggleStopper", "enter SignalStopper Car");
		Assert.Equal(1, ScoringSystem.TotalCarClear);
		string printed = Printed();
		Assert.Contains("[sound] Popup_Display at 0.7", printed);
		Assert.Contains("SignalStopper's collider is off", printed);
		Assert.True(Cars()[0] > stopped[1]);
		Collider signal = GameObject.Find("SignalStopper").GetComponent<Collider>();
		// Toggling again turns the collider back on. Reset leaves it on even after a toggle off.
		Run("click SignalStopper ToggleStopper");
		Assert.True(signal.enabled);
		Run("click SignalStopper ToggleStopper", "click SignalStopper Reset");
		Assert.True(signal.enabled);
	}

	[Fact]
	public void TouchingCarsCrashOnceAndVibrateOnlyWhenOn() {
		Menu("vibration=0\n");
		Play();
		// The reverse contact after Escape must not count a second accident.
		Run("wait 6", "enter Car Car#2", "key Escape", "enter Car#2 Car");
		Assert.True(Shown("CollidePopup") && Time.timeScale == 0);
		Assert.Equal(1, ScoringSystem.TotalAccidentCaused);
		Assert.DoesNotContain("[vibrate]", Printed());
		Run("click InGameController QuikMenuClick", "wait 1", "click MenuController VibrationClick");
		Play();
		Run("wait 6", "enter Car Car#2");
		Assert.Contains("[vibrate]", Printed());
	}

	[Fact]
	public void AQueueLongerThanTheLaneBacksUp() {
		Menu();
		Play();
		// By 18.5 s there are six cars, and five take places 0 to 4. The sixth gets place 5, and
		// since 5 >= laneCapacity 5, Car.Break reports a backup.
		Run("wait 18.5", "enter SignalStopper Car", "enter SignalStopper Car#2", "enter SignalStopper Car#3", "enter SignalStopper Car#4", "enter SignalStopper Car#5");
		Assert.False(Shown("TrafficBackedUpPopup"));
		Run("enter SignalStopper Car#6");
		Assert.True(Shown("TrafficBackedUpPopup"));
	}

	[Fact]
	public void TheCarReachingTheTargetWins() {
		Menu();
		Play();
		Target target = Part<Target>("Target");
		// With a target of 2, the first pass shows "1/2" and the second wins.
		target.MaxTarget = 2;
		Run("click Target OnCarPass");
		Assert.Equal("1/2", target.GetComponent<SpriteText>().Text);
		// The win popup is not there 0.1 s after the second pass but is by 0.3 s.
		Run("click Target OnCarPass", "wait 0.1");
		Assert.False(Shown("WinPopup"));
		Run("wait 0.2");
		Assert.True(Shown("WinPopup"));
	}

	[Fact]
	public void PurchasesAreUnpaidAndRestoreDisablesAdsOnlyWhenOwned() {
		Menu();
		// The purchase is unpaid, so no popup opens and ads stay on.
		Run("click MenuController NoAdsBtnClick");
		Assert.False(Shown("GenricPopup") || Globals.IsAdDisabled);
		Run("click MenuController RestoreBtnClick");
		Assert.Equal("YOUR PURCHASE HAS BEEN RESTORED.", Text("GenricPopup/message"));
		Assert.False(Globals.IsAdDisabled);
		// Cleared again below, because IAPSystem.Instance is shared by every test.
		IAPSystem.Instance.owned.Add(IAPSystem.kDisableAds);
		Run("click GenricPopup Close", "click MenuController RestoreBtnClick");
		IAPSystem.Instance.owned.Clear();
		Assert.True(Globals.IsAdDisabled);
	}

	[Fact]
	public void ResetAsksAndOnlyYesResets() {
		Menu("CurrentLevelNumber=4\n");
		Run("click MenuController ResetBtnClick");
		Assert.True(Shown("GenricPopup/yes") && !Shown("GenricPopup/ok"));
		Run("click GenricPopup No", "click MenuController ResetBtnClick");
		Assert.Contains("CurrentLevelNumber=4", Saved());
		Run("click GenricPopup Yes");
		Assert.Contains("CurrentLevelNumber=1", Saved());
		Assert.False(Shown("GenricPopup"));
	}

	[Fact]
	public void PopupsGiveBackTimeAndTopPopupTimesOut() {
		Menu();
		// Showing the popup stops game time; Close sets timeScale back to 1.
		GenricPopup.Instance.Show("T", "M", true);
		Assert.Equal(0, Time.timeScale);
		Run("click GenricPopup Close");
		Assert.Equal(1, Time.timeScale);
		Part<TopPopup>("TopPopup").ShowTopPopup("WAIT", false);
		// Game time stops here, but frames still advance realtimeSinceStartup, and the timeout
		// appears between 29 and 31 s of frames.
		Time.timeScale = 0;
		Run("wait 29");
		// The popup was shown with false, and its ok button stays hidden while waiting.
		Assert.True(Shown("msg_text") && !Shown("TopPopup/ok"));
		Run("wait 2");
		Assert.Equal("TRANSCATION TIME OUT.", GameObject.Find("msg_text").GetComponent<SpriteText>().Text);
		Run("click TopPopup OKClick");
		Assert.False(Shown("TopPopup"));
	}
}
