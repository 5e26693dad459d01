// Replacement for the EasyTouch plug-in: turns the host's raw touches into the gestures the game listens to.
using UnityEngine;

public class Gesture {
	// The object under the finger when it went down.
	public GameObject pickObject;
}

public static class EasyTouch {

	public delegate void TouchHandler(Gesture gesture);

	public static event TouchHandler On_TouchDown;
	public static event TouchHandler On_TouchUp;
	public static event TouchHandler On_SwipeEnd;
	public static event TouchHandler On_SimpleTap;

	// A finger that moves further than this, in screen points, swipes.
	const float swipeThreshold = 30f;

	static Gesture current;
	static Vector3 downAt;

	public static void FingerDown(Vector3 screenPoint, GameObject picked) {
		current = new Gesture { pickObject = picked };
		downAt = screenPoint;
		if (On_TouchDown != null) On_TouchDown(current);
	}

	// A swipe past the threshold, else a tap; then the finger is up.
	public static void FingerUp(Vector3 screenPoint) {
		Gesture gesture = current ?? new Gesture();
		current = null;
		Vector3 moved = screenPoint - downAt;
		if (moved.x * moved.x + moved.y * moved.y > swipeThreshold * swipeThreshold) {
			if (On_SwipeEnd != null) On_SwipeEnd(gesture);
		} else if (On_SimpleTap != null) {
			On_SimpleTap(gesture);
		}
		if (On_TouchUp != null) On_TouchUp(gesture);
	}
}
