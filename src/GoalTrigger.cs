using UnityEngine;

public class GoalTrigger : MonoBehaviour {

	public static GoalTrigger instance;

	//the crowd's cheer starts once a round
	private bool isCheering;

	void Awake () {
		instance = this;
	}

	public void ResetCheeringSwitch () {
		isCheering = false;
	}
}
