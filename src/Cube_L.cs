/*
 * Trigger that routes each entering collider by object name: the Player gets ObjExit, an object
 * named HomeFirst gets Stop, and any other object gets ObjStartEscape.
 */
using UnityEngine;

public class Cube_L : MonoBehaviour 
{

	void Start ()
	{

	}

	void Update () 
	{
	
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.name == "Player") {
						other.gameObject.SendMessage ("ObjExit", SendMessageOptions.DontRequireReceiver);
				} else if (other.name == "HomeFirst") {
						other.gameObject.SendMessage ("Stop", SendMessageOptions.DontRequireReceiver);
				} else {
						other.gameObject.SendMessage ("ObjStartEscape", SendMessageOptions.DontRequireReceiver);
				}
	}

	
}
