/*
 * Holds the score; ResetScores zeroes it and writes "0" to the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker : MonoBehaviour {

	public static ScoreTracker instance;

	[SerializeField] private Text LabelScore;
	private int score;

	void Awake () {
		instance = this;
	}

	public void ResetScores () {
		score = 0;
		LabelScore.text = score.ToString ();
	}
}
