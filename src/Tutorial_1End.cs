/*
 * A trigger that hides the first tutorial panel when the player enters, if a panel is assigned.
 */
using UnityEngine;

public class Tutorial_1End : MonoBehaviour {

    public Transform tutorial_1;

    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && tutorial_1)
        {
            tutorial_1.gameObject.SetActive(false);

        }
    }
}
