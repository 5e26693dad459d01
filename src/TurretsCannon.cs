using UnityEngine;

/// <summary>
/// Fires a missile every fireTime seconds. It spawns the missile at the cannon, moves it under the
/// grandparent so it does not follow the cannon, and turns it to face 270 degrees about y.
/// </summary>
public class TurretsCannon : MonoBehaviour {

    public GameObject missile;

    float timer;
    public float fireTime = 4f;

	void Start () {
	    
	}
	
	void Update () {
        timer += Time.deltaTime;
        if (timer >= fireTime)
        {
            // Resetting to zero drops any overshoot: with fireTime 4, a shot at 4.03 makes the
            // next one come a full 4 seconds later.
            timer = 0f;
            GameObject missile_object = (GameObject)Instantiate(missile, new Vector3(0f, 0f, 0f), Quaternion.identity);
            missile_object.transform.parent = transform;
            missile_object.transform.localPosition = new Vector3(0f, 0f, 0f);
            missile_object.transform.parent = transform.parent.parent;
            missile_object.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
            missile_object.SetActive(true);
        }
    }
}
