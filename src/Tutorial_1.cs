/*
 * A trigger that shows the first tutorial panel when the player enters and puts the game into
 * tutorial pause through Runner_Player.
 */
using UnityEngine;

public class Tutorial_1 : MonoBehaviour {

    public Transform tutorial_1;

    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
	    if (other.name == "Player" && tutorial_1)
        {
            tutorial_1.gameObject.SetActive(true);
            // Looks up the object named Player by name instead of using the collider that entered.
            GameObject player = GameObject.Find("Player");
            Runner_Player runner_player = player.GetComponent<Runner_Player>();
            runner_player.PauseOnTutorial();
        }
    }
}
