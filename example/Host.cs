//the start: does the host's part, as the unity player and its scene file would, and no more
//builds the scene, drives frames of 0.1 s and turns typed lines into touches, keys and what the camera sees
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Shared static state: Build fills these fields each time a level loads, and Run and Screen read
/// them between frames, so they always refer to the scene built last.
/// </summary>
public static class Host {

	static GameObject[] panels;
	static Text countdown, streak;
	static AudioSource[] sources;
	static UIManager ui;
	static Timer timer;
	static SpawnBalls spawner;
	static Transform phone;
	/// <summary>
	/// Kept across reloads, so Build places the rebuilt camera at the last distance typed rather
	/// than at 1.
	/// </summary>
	static float distance;
	static bool quit;

	[DllImport ("__Internal")]
	static extern void SetCameraPermissions (bool allowed);

	/// <summary>
	/// Build is registered as the stub's loader, so every MonoBehaviour.Load ends by calling it.
	/// Application.Quit raises quitting, which sets quit; that ends the input loop in Main and adds
	/// " quit" to the screen line.
	/// </summary>
	static Host () {
		Application.loadScene = Build;
		Application.quitting += () => quit = true;
	}

	static void Main (string[] args) {
		Launch (args.Length > 0 ? args[0] : "Android");
		string line;
		while (!quit && (line = Console.ReadLine ()) != null)
			Console.WriteLine (Run (line));
	}

	//a fresh launch of the app, with the camera allowed
	public static void Launch (string platform) {
		Application.platform = Enum.Parse<RuntimePlatform> (platform);
		// Prefs are wiped so each launch acts as a first run; the tests check that FirstPlay is
		// missing or 0.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		quit = false;
		distance = 1f;
		Camera (true);
		// Load destroys every object and coroutine left from an earlier launch before Build makes
		// the new scene.
		MonoBehaviour.Load (0);
	}

	//what the scene file holds, with the serialized fields set as the loader would
	static void Build (int level) {
		// Order matters: Splash must stay first, and each later name must equal a private
		// UIManager field. Screen lists the active panels in this same order.
		panels = "Splash StartPanel CountdownPanel DistancePanel InfoPanel HeaderScan HeaderReady ResultsPanel ExitModal PermissionModal InternetConnectionModal".Split (' ').Select (name => new GameObject (name)).ToArray ();
		foreach (GameObject panel in panels)
			panel.SetActive (false);
		countdown = new Text ();
		streak = new Text ();
		// One source per AudioType value, so an index here equals the enum value, just as
		// AudioManager indexes its sources.
		sources = Enum.GetValues<AudioType> ().Select (type => new AudioSource ()).ToArray ();
		phone = new GameObject ("ARCamera").transform;
		// The board stays at the origin, so this z value is the distance that
		// ComputeCameraDistance compares with its 0.5 minimum.
		phone.position = new Vector3 (0f, 0f, distance);
		GameObject board = new GameObject ("Board");
		// Inactive objects get no Update in the stub frame, so the distance check only runs once
		// the board is shown.
		board.SetActive (false);
		Set (board.AddComponent<ComputeCameraDistance> (), "arCamera", phone);
		board.AddComponent<GoalTrigger> ();

		GameObject managers = new GameObject ("Managers");
		Set (managers.AddComponent<AudioManager> (), "sources", sources);
		timer = managers.AddComponent<Timer> ();
		spawner = managers.AddComponent<SpawnBalls> ();
		Set (spawner, "ballPrefab", new GameObject ("Ball"));
		Set (managers.AddComponent<BallChanger> (), "particleEffects", new[] { new GameObject ("FireEffect") });
		Set (managers.AddComponent<ScoreTracker> (), "LabelScore", new Text ());
		Set (managers.AddComponent<Garneto.SplashRoot> (), "splashPanel", panels[0]);
		managers.AddComponent<Garneto.FacebookLogin> ();

		ui = new GameObject ("Canvas").AddComponent<UIManager> ();
		// Splash is skipped because SplashRoot owns it. A name with no matching field makes Field
		// return null, and Set then throws.
		foreach (GameObject panel in panels.Skip (1))
			Set (ui, panel.name, panel);
		Set (ui, "LabelCountdown", countdown);
		Set (ui, "StreakLabel", streak);
		Set (ui, "ballSpawner", spawner);
		Set (ui, "timer", timer);
		ui.board = board;
		//the music plays on awake
		sources[(int)AudioType.BGM].Play ();
	}

	//a serialized or private field of a script
	public static FieldInfo Field (object target, string name) {
		// Public fields are not found here, which is why board is assigned directly.
		return target.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic);
	}

	static void Set (object target, string field, object value) {
		Field (target, field).SetValue (target, value);
	}

	static void Camera (bool on) {
		CameraDevice.Instance.active = on;
		VuforiaBehaviour.Instance.HasStarted = on;
		SetCameraPermissions (on);
	}

	//one typed line, then what the screen shows
	public static string Run (string line) {
		// A limit of 2 keeps the rest whole: "streak Swish! x" gives the argument "Swish! x".
		string[] words = line.Split (' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "wait":
			// Seconds become 0.1 s frames: "wait 2.5" runs 25 frames. Math.Round rounds halves to
			// even, so "wait 0.25" runs 2 frames.
			for (int frame = (int)Math.Round (float.Parse (argument, CultureInfo.InvariantCulture) * 10); frame > 0; frame--)
				MonoBehaviour.Frame (0.1f);
			break;
		case "found":
			UIManager.instance.OnTargetDetected ();
			break;
		case "lost":
			UIManager.instance.OnLostTarget ();
			break;
		case "distance":
			distance = float.Parse (argument, CultureInfo.InvariantCulture);
			phone.position = new Vector3 (0f, 0f, distance);
			break;
		case "camera":
			Camera (argument == "on");
			break;
		case "press":
			// The key counts as down for exactly one frame, and parsing ignores case, so "escape"
			// matches Escape.
			Input.down = Enum.Parse<KeyCode> (argument, true);
			MonoBehaviour.Frame (0.1f);
			Input.down = KeyCode.None;
			break;
		// "click Start" calls the public UIManager.OnClickStart with no arguments. A name with no
		// such method falls through to default.
		case "click" when typeof (UIManager).GetMethod ("OnClick" + argument) is MethodInfo click:
			click.Invoke (ui, null);
			break;
		case "streak":
			UIManager.instance.StreakMessage (argument);
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
		return Screen ();
	}

	static string Screen () {
		// Only active panels are listed, joined in creation order.
		string shown = string.Join (",", panels.Where (panel => panel.activeSelf).Select (panel => panel.name));
		// The cast makes the stub's == apply, so a destroyed ball reads as no ball.
		bool ball = (GameObject)Field (spawner, "currentBall").GetValue (spawner) != null;
		string audio = string.Join (",", sources.Select ((source, type) => (AudioType)type + ":" + (source.isPlaying ? "playing" : source.paused ? "paused" : "stopped")));
		// The time is rounded up, so 59.95 prints as 60. The invariant culture makes the timescale
		// print as 1 or 0.
		return string.Format (CultureInfo.InvariantCulture, "state={0} panels={1} countdown={2} streak={3} time={4} ball={5} timescale={6} audio={7}{8}",
			ui.currentState, shown, countdown.text, streak.text, Math.Ceiling (timer.GetCurrentTime ()), ball ? "yes" : "no", Time.timeScale, audio, quit ? " quit" : "");
	}
}
