/* stand-in for the phone's native plugin, which UIManager imports from "__Internal" */
#include <stdio.h>

static int permission = 1;

int HasCameraPermissions (void) { return permission; }

/* the host's setter: the phone's camera permission */
void SetCameraPermissions (int allowed) { permission = allowed; }

void OpenSettings (void) {
	puts ("settings: the app's settings page opened");
	fflush (stdout);
}
