using UnityEngine;
using Vuforia;
using UnityEngine.UI;
using System.Collections;

public class UIManager : MonoBehaviour {
	
	
	public enum ScreenStates { Scan, Start, Countdown, Distance, TooClose, OutOfBounds, Game, Result, Exit, Permission, InternetConnection };
	private bool permission;
	public static UIManager instance;

	[SerializeField] private GameObject StartPanel;
	[SerializeField] private GameObject CountdownPanel;
	[SerializeField] private GameObject DistancePanel;
	[SerializeField] private GameObject InfoPanel;
	[SerializeField] private GameObject HeaderScan;
	[SerializeField] private GameObject HeaderReady;
	[SerializeField] private GameObject ResultsPanel;
    [SerializeField] private GameObject ExitModal;
	[SerializeField] private GameObject PermissionModal;
    [SerializeField] private GameObject InternetConnectionModal;

	[SerializeField] private Text LabelCountdown;
	[SerializeField] private SpawnBalls ballSpawner;
	[SerializeField] private Timer timer;

	[SerializeField] Text StreakLabel;

	public ScreenStates currentState; 
	private	ScreenStates	prevState;
	private bool isTracking = false;
	private bool isQuitting = false;
    private const string FIRST_PLAY = "FirstPlay";


	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern bool HasCameraPermissions();

	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void    OpenSettings();

	private int firstRun = 1;


	//This function checks for permission everytime the function is called
	public static void CheckPermission(){
		// On any platform other than iPhone and Android, this does nothing, so no panel is shown.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			instance.permission = HasCameraPermissions();
			if (!instance.permission){
				Debug.Log ("APP DOESNT HAS PERMISSION");
				instance.TogglePanel (ScreenStates.Permission);
			}
			else {
				Debug.Log ("APP HAS PERMISSION");
				instance.firstRun = 0;
				// Saving 0 under FirstPlay makes later launches call CheckPermission once instead
				// of polling.
				PlayerPrefs.SetInt (FIRST_PLAY, instance.firstRun);
				instance.TogglePanel (ScreenStates.Scan);
			}
		} 
		else if (Application.platform == RuntimePlatform.Android) {
			// On Android, an active camera with a started Vuforia is treated as granted
			// permission.
			instance.permission = (CameraDevice.Instance.IsActive () && VuforiaBehaviour.Instance.HasStarted);
			if (!instance.permission) {
				Debug.Log ("APP DOESNT HAS PERMISSION");
				instance.TogglePanel (ScreenStates.Permission);
			} 
			else {
				Debug.Log ("APP HAS PERMISSION");
				instance.firstRun = 0;
				PlayerPrefs.SetInt (FIRST_PLAY, instance.firstRun);
				instance.TogglePanel (ScreenStates.Scan);
			}
		}
	}

	//This is when the first time the app is opened
	//if is the first time running the app, a coroutine
	//of checking the permission per frame is called to check if permission is given or not
	IEnumerator RecheckPermission () {
		// CheckPermission sets firstRun to 0 once permission is seen, which ends this per-frame
		// loop. Until then, the permission panel is toggled again every frame.
		while (instance.firstRun == 1) {
			CheckPermission ();
			yield return null;
		}
	}

	//When you decline the permission of the app, the button opens 
	//the application settings where the user can re-enable the camera of the app
	public static void OpenDeviceSettings() {
		// In the macOS editor, the native plugin is not called.
		if (Application.platform != RuntimePlatform.OSXEditor)
			OpenSettings ();
	}

	//Singleton UI manager. checks if currently started scene is different or not
	//If different destroys the object to prevent duplicates
	//Checks if it is the first run or not
	void Start () {
		// The check is done in Start, so other scripts must not reach instance during their Awake.
		// A destroyed duplicate still runs the rest of this method in the same call.
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}

		if (PlayerPrefs.HasKey (FIRST_PLAY)) {
			firstRun = PlayerPrefs.GetInt (FIRST_PLAY);
		}
		 
        if (firstRun == 1) {
			StartCoroutine (RecheckPermission ());
		} 
		else {
			CheckPermission ();
		}
    }

	//signal is for when facebook login fails, it directs it to the internet connection panel
	void OnEnable(){
		// Listeners are added in OnEnable and removed in OnDisable, so a re-enable adds it again.
		Garneto.S88Signals.ON_FACEBOOK_LOGIN_FAILED.AddListener (OnFacebookLoginFailed);
	}

	void OnDisable(){
		Garneto.S88Signals.ON_FACEBOOK_LOGIN_FAILED.RemoveListener (OnFacebookLoginFailed);
	}

	void OnFacebookLoginFailed(Common.Signal.ISignalParameters parameters){
		TogglePanel (ScreenStates.InternetConnection);
	}



	//Update has some debug functions to test the app in the editor
	//If you want to test the exit screen of the app in the using the escape key, 
	// you can call the splash root instance if end or not. since in the editor, scene one cannot be changed
	// since scene 1 is for the visible splash screen, so you can bypass by adding the second condition to the if.
	// if you want to test it using fresh launch, fast forward the splash screen,
	//  then press space to simulate app on open
	void Update () {
		 
		// Camera availability is polled every frame; any change is handled once, because
		// permission is updated to the new value right away. Losing the camera shows the
		// permission modal, and regaining it reloads scene 0 so Vuforia and this controller start
		// over.
		if (permission != (CameraDevice.Instance.IsActive () && VuforiaBehaviour.Instance.HasStarted)) {
			permission = (CameraDevice.Instance.IsActive () && VuforiaBehaviour.Instance.HasStarted);
			if (!permission){
				TogglePanel (ScreenStates.Permission);
			}	
			else{
				Application.LoadLevel (0);
			}
		}
		// Without camera permission, the Escape and Space keys are ignored.
		if (!permission)
			return;

		if (Input.GetKeyDown (KeyCode.Escape) && Garneto.SplashRoot.instance.end) {
			if (currentState != ScreenStates.Exit) {
				TogglePanel (ScreenStates.Exit);
			}
			else{
				OnClickCancel();

			}
		}
		if (Input.GetKeyDown (KeyCode.Space)) {
			instance.firstRun = 0;
			instance.TogglePanel (ScreenStates.Scan);
		}

	}

	//handles panel states
	public void TogglePanel(ScreenStates panel) {

		// prevState keeps only one step. OnClickCancel relies on it being the state shown before
		// Exit.
		prevState = currentState;
		currentState = panel;

		AudioManager.instance.UnPauseAudio (AudioType.BGM);

		if (panel != ScreenStates.TooClose &&
			panel != ScreenStates.Scan &&
			panel != ScreenStates.Result) {
			BallChanger.instance.HideParticleEffects ();
		}

		// Exit and InternetConnection are overlay modals. They keep the current panels on screen,
		// and Exit then freezes time below.
		if (panel != ScreenStates.Exit && panel != ScreenStates.InternetConnection) {
			Time.timeScale = 1f;
			ClearScreen ();
		}


		switch (panel) {
		case ScreenStates.Scan:
			ScoreTracker.instance.ResetScores();
			HeaderScan.SetActive(true);
			InfoPanel.SetActive(true);
			break;
		case ScreenStates.Start:
			ScoreTracker.instance.ResetScores();
			StartPanel.SetActive(true);
			HeaderReady.SetActive(true);
			InfoPanel.SetActive(true);
			break;
		case ScreenStates.Countdown:
			ScoreTracker.instance.ResetScores();
			AudioManager.instance.PauseAudio (AudioType.BGM);
			AudioManager.instance.StopAudio (AudioType.CheerLoop);
			CountdownPanel.SetActive(true);
			HeaderReady.SetActive(true);
			InfoPanel.SetActive(true);
			// The coroutine is started by name so that StopCoroutine("Countdown") in the Distance,
			// TooClose, OutOfBounds, Result and Exit states can stop it.
			StartCoroutine("Countdown");
			break;
		case ScreenStates.Distance:
			AudioManager.instance.UnPauseAudio (AudioType.BGM);
			AudioManager.instance.PauseAudio (AudioType.CheerLoop);
			DistancePanel.SetActive(true);
			InfoPanel.SetActive(true);
			StopCoroutine("Countdown");
			ballSpawner.DestroyCurrentBall();
			break;
		case ScreenStates.TooClose:
			AudioManager.instance.UnPauseAudio (AudioType.BGM);
			AudioManager.instance.PauseAudio (AudioType.CheerLoop);
			DistancePanel.SetActive(true);
			InfoPanel.SetActive(true);
			StopCoroutine("Countdown");
			ballSpawner.DestroyCurrentBall();
			break;
		case ScreenStates.OutOfBounds:
			AudioManager.instance.UnPauseAudio (AudioType.BGM);
			AudioManager.instance.PauseAudio (AudioType.CheerLoop);
			HeaderScan.SetActive(true);
			InfoPanel.SetActive(true);
			StopCoroutine("Countdown");
			ballSpawner.DestroyCurrentBall();
			break;
		case ScreenStates.Game:
			AudioManager.instance.PauseAudio (AudioType.BGM);
			AudioManager.instance.UnPauseAudio (AudioType.CheerLoop);
			ballSpawner.StartSpawning();
			InfoPanel.SetActive(true);
			// onGameStart keeps a round going across tracking loss. It only returns to false when
			// Result is shown, and it decides whether a resume goes to Game or to Start.
			onGameStart = true;
			break;
		case ScreenStates.Result:
			StopCoroutine("Countdown");
			ballSpawner.DestroyCurrentBall();
			InfoPanel.SetActive(true);
			ResultsPanel.SetActive(true);
			onGameStart = false;
			AudioManager.instance.UnPauseAudio (AudioType.BGM);
			AudioManager.instance.StopAudio (AudioType.CheerLoop);
			GoalTrigger.instance.ResetCheeringSwitch ();
			BallChanger.instance.Reset ();
			break;
        case ScreenStates.Exit:
			StopCoroutine("Countdown");
			ballSpawner.DestroyCurrentBall();
			// Time.timeScale of 0 freezes physics and WaitForSeconds while the exit modal is open.
			// OnClickCancel, or any other panel except InternetConnection, sets it back to 1.
			Time.timeScale = 0f;
			InfoPanel.SetActive(true);
			ResultsPanel.SetActive(false);
			ExitModal.SetActive (true);
			break;
		case ScreenStates.Permission:
			PermissionModal.SetActive (true);
			break;
        case ScreenStates.InternetConnection:
            InternetConnectionModal.SetActive(true);
            break;
		}	

	}


	//clears off the current screen
	private void ClearScreen () {
		StartPanel.SetActive(false);
		CountdownPanel.SetActive(false);
		DistancePanel.SetActive(false);
		InfoPanel.SetActive(false);
		HeaderScan.SetActive(false);
		HeaderReady.SetActive(false);
		ResultsPanel.SetActive(false);
        ExitModal.SetActive(false);
		PermissionModal.SetActive (false);
        InternetConnectionModal.SetActive(false);
    }


	//Countdown 3 2 1 
	IEnumerator Countdown() 
	{
		LabelCountdown.text = "3";
		AudioManager.instance.PlayAudio (AudioType.Countdown);
		yield return new WaitForSeconds(1f);
		LabelCountdown.text = "2";
		AudioManager.instance.PlayAudio (AudioType.Countdown);
		yield return new WaitForSeconds(1f);
		LabelCountdown.text = "1";
		AudioManager.instance.PlayAudio (AudioType.Countdown);
		yield return new WaitForSeconds(1f);
			// A timer that has run out is started fresh. Otherwise the paused timer continues, so
			// a round interrupted after its countdown resumes with the time it had left.
			if (timer.GetCurrentTime () <= 0f) {
				timer.StartTimer ();
			} else {
				Timer.instance.ToggleTimer (true);
			}
			// The state becomes Game before the start sound plays, so ball spawning begins with
			// the sound.
			TogglePanel (ScreenStates.Game);
			AudioManager.instance.PlayAudio (AudioType.Game_Start);
	}

	//this function is for the streak. The point effect is in a different script
	public void StreakMessage(string msg)
	{
		StreakLabel.text = msg;
		StopCoroutine("FadeStreakMessage");
		StartCoroutine("FadeStreakMessage");
	}

	IEnumerator FadeStreakMessage ()
	{
		// The label fades over 1 second and then its text is cleared. Alpha is set back to 1
		// almost at once, so the next message appears fully opaque. A new message within that
		// second stops the earlier coroutine, so only its own fade clears it.
		StreakLabel.CrossFadeAlpha (0, 1f, false);
		yield return new WaitForSeconds(1f);
		StreakLabel.text = string.Empty;
		StreakLabel.CrossFadeAlpha(1f, 0.001f, false);
	}


	//is not tracking anymore, board is off
	public void OnLostTarget() {
		isTracking = false;
		board.SetActive (false);
		// The board is hidden before this check, so it is hidden even in the states that keep
		// their panel.
		if (currentState == ScreenStates.Scan || currentState == ScreenStates.Exit || currentState == ScreenStates.Result || instance.currentState == ScreenStates.Permission)
			return;
		AudioManager.instance.UnPauseAudio (AudioType.BGM);
		ballSpawner.DestroyCurrentBall();
		OnOutOfBounds();
	}

	// is tracking, enable board and see if distance is okay
	public void OnTargetDetected() {
		isTracking = true;
		if (currentState == ScreenStates.Exit || instance.currentState == ScreenStates.Permission)
			return;

		board.SetActive (true);
		// In Result, the board is shown again, but the results panel stays up.
		if (currentState == ScreenStates.Result)
			return;

		// The distance check decides between TooClose and the normal flow each time the target is
		// found.
		if (!ComputeCameraDistance.instance.GetIfDistanceIsOkay()) {
			TogglePanel(ScreenStates.TooClose);
		} else {
			if (onGameStart) {
				TogglePanel(ScreenStates.Game);
			} else {
				TogglePanel(ScreenStates.Start);
			}
		}
	}


	void OnGUI()
	{
	}


	//function if too close to the marker
	public void OnDistanceTooClose() {//distance too close
		if (currentState == ScreenStates.Result || 
			currentState == ScreenStates.Exit ||
			instance.currentState == ScreenStates.Permission)
			return;
		TogglePanel(ScreenStates.TooClose);
		AudioManager.instance.UnPauseAudio (AudioType.BGM);
		ballSpawner.DestroyCurrentBall();
	}


	//for when we are tracking the marker but lost the marker temporarily
	public void OnOutOfBounds() {
		if (currentState == ScreenStates.Result || 
			currentState == ScreenStates.Exit ||
			instance.currentState == ScreenStates.Permission)
			return;
		TogglePanel(ScreenStates.OutOfBounds);
	}

	//calls the ontarget detected function when we have the correct distance
	public void OnDistanceOkay() {
		OnTargetDetected();
	}


	//the following are functions for the different buttons
	public void OnClickStart() {
		TogglePanel(ScreenStates.Countdown);
	}
	public void OnClickTryAgain() {

		// A retry without a visible marker starts again from scanning. The Start and Scan screens
		// both reset the scores.
		if (!isTracking) {
			TogglePanel(ScreenStates.Scan);
		} else {
			TogglePanel(ScreenStates.Start);
		}
	}
	public void OnClickQuit() {
		TogglePanel(ScreenStates.Exit);
	}
	/// <summary>
	/// Cancel closes the exit modal and returns to a state that fits the tracking and round status.
	/// A running round goes back to Game while tracked; otherwise to OutOfBounds, and after
	/// tracking returns, OnTargetDetected moves it back to Game.
	/// </summary>
	public void OnClickCancel() {
		Time.timeScale = 1f;
		if (isTracking) {
			// Only Result is restored directly from prevState. Other earlier states are rebuilt
			// from isTracking and onGameStart.
			if (prevState == ScreenStates.Result) {
				TogglePanel (prevState);
			}
			else if (onGameStart) {
				TogglePanel (ScreenStates.Game);
			}
			else {
				TogglePanel (ScreenStates.Start);
			}
		} 
		else {
			if (onGameStart) {
				TogglePanel (ScreenStates.OutOfBounds);
			}
			else {
				TogglePanel (ScreenStates.Scan);
			}
			
		}
	}


	//exit
	public void OnClickExit() {
		Application.Quit ();
	}

	//button that triggers the open app settings
	public void OnClickSettings() {
		OpenDeviceSettings ();
	}

	public void OnClickFBLogin(){
		Garneto.S88Signals.FACEBOOK_LOGIN_REQUESTED.Dispatch();
	}

	public GameObject board;

	private bool onGameStart = false;

}
