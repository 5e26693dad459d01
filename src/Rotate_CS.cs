/*
 * Turns this object about its local Y axis while rotate is set, starting from start_angle. Once
 * rotate is cleared, it spins at -400 degrees per second until the angle is within 6 degrees of
 * start_angle, then snaps to start_angle. Rotate changes the flag only when rotate_lock is off.
 */
using UnityEngine;

public class Rotate_CS : MonoBehaviour {

	public float rotation_speed = -25f;
	private float restore_rot_speed = -400f;

	public bool rotate = false;

	public float start_angle = 60f;
	
	private Transform _cacheTransform;
	private Vector3 gearRotation;

	private float step = 6f;
	private bool restore = false;

	public bool rotate_lock = false;
	
	// Use this for initialization
	void Start () {
		
		transform.localEulerAngles = new Vector3(0, start_angle, 0);
		
		gearRotation = new Vector3(0, rotation_speed, 0);
		_cacheTransform = transform;
		

	}
	
	// Update is called once per frame
	void Update () {

		if (rotate) {			
			// Marks that the angle has moved, so the return spin runs after rotation stops.
			restore = true;
			gearRotation = new Vector3(0, rotation_speed, 0);			
			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;
		} else if (restore) {
			gearRotation = new Vector3(0, restore_rot_speed, 0);			
			_cacheTransform.localEulerAngles = _cacheTransform.localEulerAngles + gearRotation * Time.deltaTime;			
			// With start_angle 60, the snap happens once Y lies between 54 and 66; Euler Y is read
			// back in the 0 to 360 range.
			if (_cacheTransform.localEulerAngles.y < (start_angle + step)  && _cacheTransform.localEulerAngles.y > (start_angle - step)) {
				gearRotation = new Vector3(0, rotation_speed, 0);
				_cacheTransform.localEulerAngles = new Vector3(_cacheTransform.localEulerAngles.x, start_angle, _cacheTransform.localEulerAngles.z);
				restore = false;
			}
		}

	}

	public void Rotate(bool rec_rotate) {
		if (!rotate_lock) rotate = rec_rotate;
	}


}
