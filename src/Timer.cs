using UnityEngine;

public class Timer : MonoBehaviour {

	public static Timer instance;

	[SerializeField] private float roundTime = 60f;
	private float currentTime;
	private bool isRunning;

	void Awake () {
		instance = this;
	}

	//counts down only in the game, so an interrupted round keeps its time
	void Update () {
		if (!isRunning || UIManager.instance.currentState != UIManager.ScreenStates.Game)
			return;
		currentTime -= Time.deltaTime;
		//round's end
		if (currentTime <= 0f) {
			currentTime = 0f;
			isRunning = false;
			UIManager.instance.TogglePanel (UIManager.ScreenStates.Result);
		}
	}

	public void StartTimer () {
		currentTime = roundTime;
		isRunning = true;
	}

	public void ToggleTimer (bool running) {
		isRunning = running;
	}

	public float GetCurrentTime () {
		return currentTime;
	}
}
