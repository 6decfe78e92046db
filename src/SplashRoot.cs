/*
 * From Start, a coroutine shows the splash panel for duration seconds, then hides it and sets the
 * public end flag. With the stub's 0.1 s frames and the default 2 s, the panel hides at the 20th
 * frame.
 */
using UnityEngine;
using System.Collections;

namespace Garneto {
	public class SplashRoot : MonoBehaviour {

		public static SplashRoot instance;
		public bool end;

		[SerializeField] private GameObject splashPanel;
		[SerializeField] private float duration = 2f;

		void Awake () {
			instance = this;
		}

		void Start () {
			StartCoroutine (ShowSplash ());
		}

		IEnumerator ShowSplash () {
			splashPanel.SetActive (true);
			yield return new WaitForSeconds (duration);
			splashPanel.SetActive (false);
			end = true;
		}
	}
}
