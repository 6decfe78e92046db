using UnityEngine;

public class ComputeCameraDistance : MonoBehaviour {

	public static ComputeCameraDistance instance;

	[SerializeField] private Transform arCamera;
	[SerializeField] private float minDistance = 0.5f;
	private bool isDistanceOkay = true;

	void Awake () {
		instance = this;
	}

	//runs while the board is shown, and tells the ui when the distance crosses the minimum
	void Update () {
		bool wasOkay = isDistanceOkay;
		if (GetIfDistanceIsOkay () == wasOkay)
			return;
		if (isDistanceOkay) {
			UIManager.instance.OnDistanceOkay ();
		} else {
			UIManager.instance.OnDistanceTooClose ();
		}
	}

	public bool GetIfDistanceIsOkay () {
		isDistanceOkay = Vector3.Distance (arCamera.position, transform.position) >= minDistance;
		return isDistanceOkay;
	}
}
