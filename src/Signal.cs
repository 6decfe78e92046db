/*
 * A multicast listener list. Add and Remove combine delegates, and Dispatch calls them in the
 * order they were added, passing null by default and doing nothing when none remain.
 */
using System;

namespace Common.Signal {
	public class Signal {

		private Action<ISignalParameters> listeners;

		public void AddListener (Action<ISignalParameters> listener) {
			listeners += listener;
		}

		public void RemoveListener (Action<ISignalParameters> listener) {
			listeners -= listener;
		}

		public void Dispatch (ISignalParameters parameters = null) {
			if (listeners != null)
				listeners (parameters);
		}
	}
}
