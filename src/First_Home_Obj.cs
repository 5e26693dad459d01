/*
 * Answers a Stop message by finding the Player object and calling HomeRestored on its
 * Runner_Player.
 */
using UnityEngine;

public class First_Home_Obj : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}



	public void Stop()
	{
		
		GameObject Player = GameObject.Find("Player");
		Runner_Player RunnerPlayer = Player.GetComponent<Runner_Player>();
		RunnerPlayer.HomeRestored();

	}

}
