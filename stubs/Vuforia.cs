//stand-in for the Vuforia AR engine: the host says whether the phone's camera is on and Vuforia has started
namespace Vuforia {
	public class CameraDevice {
		public static CameraDevice Instance = new CameraDevice ();
		internal bool active;
		public bool IsActive () { return active; }
	}

	public class VuforiaBehaviour {
		public static VuforiaBehaviour Instance = new VuforiaBehaviour ();
		public bool HasStarted;
	}
}
