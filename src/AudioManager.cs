/*
 * Plays, pauses, resumes or stops one AudioSource per AudioType. Every method indexes the
 * serialized array by the enum's value, so the array must follow AudioType's order.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager instance;

	//one source for each AudioType, in its order
	[SerializeField] private AudioSource[] sources;

	void Awake () {
		instance = this;
	}

	public void PlayAudio (AudioType type) {
		sources[(int)type].Play ();
	}

	public void PauseAudio (AudioType type) {
		sources[(int)type].Pause ();
	}

	public void UnPauseAudio (AudioType type) {
		sources[(int)type].UnPause ();
	}

	public void StopAudio (AudioType type) {
		sources[(int)type].Stop ();
	}
}
