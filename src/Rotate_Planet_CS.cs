using UnityEngine;

/// <summary>
/// Spins constantly by planetRotation degrees per second.
/// </summary>
public class Rotate_Planet_CS : MonoBehaviour {
	
	public Vector3 planetRotation;
	
	private Transform _cacheTransform;
	
	// Use this for initialization
	void Start () {
		
		_cacheTransform = transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Guards against the frames before Start has cached the transform.
		if (_cacheTransform != null) {
			_cacheTransform.Rotate(planetRotation * Time.deltaTime);
		}
	}
	
}
