/*
 * Turns off every serialized particle effect, either directly or through Reset. Awake publishes
 * the instance.
 */
using UnityEngine;

public class BallChanger : MonoBehaviour {

	public static BallChanger instance;

	[SerializeField] private GameObject[] particleEffects;

	void Awake () {
		instance = this;
	}

	public void HideParticleEffects () {
		foreach (GameObject effect in particleEffects)
			effect.SetActive (false);
	}

	//back to a plain ball
	public void Reset () {
		HideParticleEffects ();
	}
}
