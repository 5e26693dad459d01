/*
 * Spins the object each frame by wheelRotation × direction × rotationMult degrees per second.
 * Master_Runner sets rotationMult to minus the track speed, so -3.5 gives 3.5, and a pause gives
 * 0, which stops the wheel.
 */
using UnityEngine;

public class Rotate_Wheels_CS : MonoBehaviour {
	
	public Vector3 wheelRotation;
	public float direction;
	
	private Transform _cacheTransform;

	public float rotationMult;
	
	private float rotSpeed = 0;

	// Use this for initialization
	void Start () {
		
		_cacheTransform = transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (_cacheTransform != null) {
			_cacheTransform.Rotate(wheelRotation * direction * rotationMult * Time.deltaTime);
		}
	}

	public void SetSpeedMult(float val) {
		rotationMult = val;
	}
	
}
