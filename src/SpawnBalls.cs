/*
 * Tracks the latest ball: StartSpawning clones the prefab into currentBall, and DestroyCurrentBall
 * destroys that clone.
 */
using UnityEngine;

public class SpawnBalls : MonoBehaviour {

	[SerializeField] private GameObject ballPrefab;
	private GameObject currentBall;

	//puts a ball in play
	public void StartSpawning () {
		currentBall = Instantiate (ballPrefab);
	}

	public void DestroyCurrentBall () {
		Destroy (currentBall);
	}
}
