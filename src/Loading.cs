/*
 * Counts down ten seconds of frame time, then loads the Runner_1 scene.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	private float counter = 10f;

	// Use this for initialization
	void Start (){
			

	}

	void Update (){

		counter = counter - Time.deltaTime;

		if (counter <= 0) {
						Application.LoadLevel("Runner_1");
				}

	}


}
