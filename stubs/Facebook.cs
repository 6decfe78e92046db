//stand-in for the Facebook sign-in: this machine reaches no Facebook server, so a login fails as it does offline
using System;
using System.Collections.Generic;

namespace Facebook.Unity {
	public class LoginResult {
		public string Error;
	}

	public static class FB {
		public static void LogInWithReadPermissions (IEnumerable<string> permissions, Action<LoginResult> callback) {
			callback (new LoginResult { Error = "no Internet connection" });
		}
	}
}
