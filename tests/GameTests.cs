/*
 * Plays the game end to end through Host. The constructor relaunches the app for every test,
 * giving a new scene, empty prefs and an active camera. Each test types command lines and checks
 * the one-line summary Host.Run returns. The asserts depend on Screen's field order and on the
 * panel order set in Build, so changing either breaks them.
 */
using UnityEngine;
using Xunit;

//each test launches the app afresh through the start, typing its lines
public class GameTests {

	/// <summary>
	/// A full round start: 2.5 s clears the 2 s splash, and "found" shows the board at distance 1,
	/// above the 0.5 minimum. The 3.2 s wait covers the countdown (1 + 2.2 s in
	/// StartButtonCountsDownThenPlays), ending in Game with time 60.
	/// </summary>
	static readonly string[] Round = { "wait 2.5", "found", "click Start", "wait 3.2" };

	public GameTests () {
		Host.Launch ("Android");
	}

	/// <summary>
	/// Returns only the screen after the last line, or null when given none.
	/// </summary>
	static string Run (params string[] lines) {
		string screen = null;
		foreach (string line in lines)
			screen = Host.Run (line);
		return screen;
	}

	[Fact]
	public void LaunchShowsSplashThenScan () {
		// One frame in, the splash is still showing, and FirstPlay has been stored as 0.
		Assert.StartsWith ("state=Scan panels=Splash,InfoPanel,HeaderScan ", Run ("wait 0.1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("FirstPlay"));
		// The splash hides at frame 20, so after 2.1 s it is gone while the music keeps playing.
		Assert.Contains ("panels=InfoPanel,HeaderScan countdown= streak= time=0 ball=no timescale=1 audio=BGM:playing,", Run ("wait 2"));
	}

	[Fact]
	public void RefusedCameraShowsPermissionUntilAllowed () {
		// With the camera refused before the first frame, no FirstPlay key is written until the
		// camera is allowed.
		Assert.StartsWith ("state=Permission panels=Splash,PermissionModal ", Run ("camera off", "wait 0.3"));
		Assert.False (PlayerPrefs.HasKey ("FirstPlay"));
		Assert.StartsWith ("state=Scan panels=Splash,InfoPanel,HeaderScan ", Run ("camera on", "wait 0.3"));
		Assert.Equal (0, PlayerPrefs.GetInt ("FirstPlay"));
	}

	[Fact]
	public void CameraLostWhileRunningReloadsToScan () {
		Assert.StartsWith ("state=Permission ", Run ("wait 2.5", "found", "camera off", "wait 0.1"));
		Assert.StartsWith ("state=Scan panels=Splash,InfoPanel,HeaderScan ", Run ("camera on", "wait 0.2"));
	}

	[Fact]
	public void IPhoneAsksTheNativePlugin () {
		Host.Launch ("IPhonePlayer");
		Assert.StartsWith ("state=Permission ", Run ("camera off", "wait 0.3"));
		Assert.StartsWith ("state=Scan ", Run ("camera on", "wait 0.3"));
	}

	[Fact]
	public void SettingsButtonOpensSettings () {
		Host.Launch ("IPhonePlayer");
		Assert.StartsWith ("state=Permission panels=Splash,PermissionModal ", Run ("camera off", "wait 0.3", "click Settings"));
	}

	[Fact]
	public void FoundMarkerShowsBoardAtAGoodDistance () {
		Assert.StartsWith ("state=Start panels=StartPanel,InfoPanel,HeaderReady ", Run ("wait 2.5", "found"));
		Assert.True (UIManager.instance.board.activeSelf);
		// At z 0.2 the distance is below 0.5, so finding the marker gives TooClose instead of
		// Start.
		Assert.StartsWith ("state=TooClose panels=DistancePanel,InfoPanel ", Run ("lost", "distance 0.2", "found"));
	}

	[Fact]
	public void DistanceChangesWhileShown () {
		Assert.StartsWith ("state=TooClose ", Run ("wait 2.5", "found", "distance 0.2", "wait 0.1"));
		Assert.StartsWith ("state=Start ", Run ("distance 1", "wait 0.1"));
		Run (Round);
		//too close keeps the ball's effects
		GameObject effect = ((GameObject[])Host.Field (BallChanger.instance, "particleEffects").GetValue (BallChanger.instance))[0];
		effect.SetActive (true);
		Assert.Contains ("ball=no", Run ("distance 0.2", "wait 0.1"));
		Assert.True (effect.activeSelf);
		// Back at distance 1, play resumes; the timer has barely moved, so it still rounds up to
		// 60.
		Assert.Contains ("state=Game panels=InfoPanel countdown=1 streak= time=60 ball=yes", Run ("distance 1", "wait 0.1"));
	}

	[Fact]
	public void LostMarkerHidesBoardAndBall () {
		Assert.StartsWith ("state=Scan ", Run ("wait 0.1", "lost"));
		Run (Round);
		Assert.Contains ("state=OutOfBounds panels=InfoPanel,HeaderScan countdown=1 streak= time=60 ball=no", Run ("lost"));
		Assert.False (UIManager.instance.board.activeSelf);
	}

	[Fact]
	public void StartButtonCountsDownThenPlays () {
		Assert.Contains ("countdown=3 streak= time=0 ball=no timescale=1 audio=BGM:paused,CheerLoop:stopped,Countdown:playing,Game_Start:stopped", Run ("wait 2.5", "found", "click Start"));
		Assert.Contains ("countdown=2 ", Run ("wait 1"));
		Assert.Contains ("state=Game panels=InfoPanel countdown=1 streak= time=60 ball=yes timescale=1 audio=BGM:paused,CheerLoop:stopped,Countdown:playing,Game_Start:playing", Run ("wait 2.2"));
	}

	[Fact]
	public void RoundEndsWithResults () {
		Run (Round);
		// Sixty seconds is 600 frames; the timer stops at 0, prints time=0 and brings back the
		// music.
		Assert.Contains ("state=Result panels=InfoPanel,ResultsPanel countdown=1 streak= time=0 ball=no timescale=1 audio=BGM:playing", Run ("wait 60"));
		Assert.StartsWith ("state=Result panels=InfoPanel,ResultsPanel ", Run ("lost", "found"));
	}

	[Fact]
	public void InterruptedRoundKeepsItsTime () {
		Run (Round);
		Assert.Contains ("time=50 ", Run ("wait 10"));
		// Timer.Update skips every state but Game, so the 5 s spent lost leave 50 seconds.
		Assert.Contains ("state=Game panels=InfoPanel countdown=1 streak= time=50 ball=yes", Run ("lost", "wait 5", "found"));
	}

	[Fact]
	public void TryAgainGoesToStartOrScan () {
		Run (Round);
		Assert.StartsWith ("state=Start ", Run ("wait 60", "click TryAgain"));
		Assert.StartsWith ("state=Scan ", Run ("lost", "click TryAgain"));
	}

	[Fact]
	public void QuitOrEscapeOpensExitOverTheScreen () {
		Assert.StartsWith ("state=Scan ", Run ("wait 0.1", "press escape"));
		// With timescale 0, Time.deltaTime is 0.1 × 0, so coroutine waits stop and the countdown
		// holds at 3.
		Assert.Contains ("state=Exit panels=CountdownPanel,InfoPanel,HeaderReady,ExitModal countdown=3 streak= time=0 ball=no timescale=0", Run ("wait 2.5", "found", "click Start", "click Quit"));
		// Cancel goes to Start rather than resuming the countdown, and the next 3.2 s wait leaves
		// it there.
		Assert.StartsWith ("state=Start ", Run ("wait 5", "click Cancel"));
		Assert.StartsWith ("state=Start ", Run ("wait 3.2"));
		Run ("click Start", "wait 3.2");
		// During play, Escape opens Exit at timescale 0 with the ball gone; pressing it again
		// restores both.
		Assert.Contains ("state=Exit panels=InfoPanel,ExitModal countdown=1 streak= time=60 ball=no timescale=0", Run ("press escape"));
		Assert.Contains ("state=Game panels=InfoPanel countdown=1 streak= time=60 ball=yes timescale=1", Run ("press escape"));
		Assert.StartsWith ("state=Result panels=InfoPanel,ResultsPanel ", Run ("wait 60", "click Quit", "click Cancel"));
	}

	[Fact]
	public void ExitButtonQuits () {
		// Screen adds " quit" only after Application.quitting has fired.
		Assert.EndsWith (" quit", Run ("wait 2.5", "click Quit", "click Exit"));
	}

	[Fact]
	public void SpaceGoesToScanOnlyWithTheCamera () {
		Assert.StartsWith ("state=Scan ", Run ("wait 2.5", "found", "press space"));
		Assert.StartsWith ("state=Permission ", Run ("camera off", "wait 0.1", "press space", "press escape"));
	}

	[Fact]
	public void FacebookLoginFailsToTheConnectionModal () {
		// The login stub always returns an error, so this expects the connection modal over the
		// Start screen.
		Assert.StartsWith ("state=InternetConnection panels=StartPanel,InfoPanel,HeaderReady,InternetConnectionModal ", Run ("wait 2.5", "found", "click FBLogin"));
	}

	[Fact]
	public void StreakMessageShowsThenClears () {
		Assert.Contains (" streak=Swish! ", Run ("wait 0.1", "streak Swish!"));
		Assert.Contains (" streak=Swish! ", Run ("wait 0.9"));
		// The message lasts through 1.0 s after it is set and is gone by 1.1 s.
		Assert.Contains (" streak= ", Run ("wait 0.1"));
	}
}
