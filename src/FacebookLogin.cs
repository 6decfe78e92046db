/*
 * While the component is enabled, each FACEBOOK_LOGIN_REQUESTED dispatch starts a read-permission
 * login. A result carrying an error is logged and dispatches ON_FACEBOOK_LOGIN_FAILED; a login
 * without an error dispatches nothing.
 */
using UnityEngine;
using Common.Signal;
using Facebook.Unity;

namespace Garneto {
	public class FacebookLogin : MonoBehaviour {

		void OnEnable () {
			S88Signals.FACEBOOK_LOGIN_REQUESTED.AddListener (OnLoginRequested);
		}

		void OnDisable () {
			S88Signals.FACEBOOK_LOGIN_REQUESTED.RemoveListener (OnLoginRequested);
		}

		void OnLoginRequested (ISignalParameters parameters) {
			FB.LogInWithReadPermissions (new[] { "public_profile" }, OnLogin);
		}

		void OnLogin (LoginResult result) {
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.Log ("FACEBOOK LOGIN FAILED: " + result.Error);
				S88Signals.ON_FACEBOOK_LOGIN_FAILED.Dispatch ();
			}
		}
	}
}
