/*
 * Shared signals that the Facebook login code listens to and dispatches.
 */
using Common.Signal;

namespace Garneto {
	public static class S88Signals {
		public static readonly Signal FACEBOOK_LOGIN_REQUESTED = new Signal ();
		public static readonly Signal ON_FACEBOOK_LOGIN_FAILED = new Signal ();
	}
}
