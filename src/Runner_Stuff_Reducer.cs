/*
 * A single-use pickup: on player contact it sends a Reducer call with a 2-second duration and
 * destroys itself. It also destroys itself on the escape message.
 */
using UnityEngine;

public class Runner_Stuff_Reducer : MonoBehaviour {

    float duration = 2f;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            other.gameObject.SendMessage("Reducer", duration, SendMessageOptions.RequireReceiver);
            Destroy(gameObject);
        }
    }

    void ObjStartEscape() {
        Destroy(gameObject);
    }
}
