/*
 * A trigger that shows the second tutorial panel when the player enters, if a panel is assigned;
 * unlike Tutorial_1 it does not pause.
 */
using UnityEngine;

public class Tutorial_2 : MonoBehaviour {

    public Transform tutorial_2;
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && tutorial_2)
        {
            tutorial_2.gameObject.SetActive(true);
        }
    }
}
