/*
 * A component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class Text_Anim : MonoBehaviour {

    float timer;
    float duration = 3f;

	void Start () {
	
	}
	
	void Update () {
    }
}
