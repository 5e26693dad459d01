/*
 * Moves the shield's Sphere_1 child one unit along local x and spins it about its own x axis at 20
 * degrees per second.
 */
using UnityEngine;

public class Shield_Effect : MonoBehaviour {

    Transform sphere_1;
    Transform sphere_2;
    float speed_1 = 20f;

	void Start () {
        sphere_1 = transform.FindChild("Sphere_1");
        sphere_1.localPosition = new Vector3(1f, 0f, 0f);
        sphere_2 = transform.FindChild("Sphere_2");
	}
	
	void Update () {
        sphere_1.Rotate(new Vector3(speed_1 * Time.deltaTime, 0f, 0f));
    }
}
