/*
 * A child object that destroys itself when it receives the escape message.
 */
using UnityEngine;

public class Runner_SubObj : MonoBehaviour {


    bool escape;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void ObjStartEscape()
    {
        Destroy(gameObject);
    }
}
