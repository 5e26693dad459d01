using UnityEngine;

public class Bombs_Tutorial : MonoBehaviour {

	public Transform destr_effect ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sent via SendMessage when a touched object is tagged Tappable.
	/// </summary>
	public void Tapped()
	{
		Transform home = this.transform.parent ;
		int bombsLeft = home.GetComponentsInChildren<Bombs_Tutorial>().Length ;

		// The count still includes this bomb (and not the effects left beside it), so one or fewer
		// means it is the last; tapping it ends the tutorial pause.
		if (bombsLeft <= 1) {
			GameObject Player = GameObject.Find("Player");
			Runner_Player RunnerPlayer = Player.GetComponent<Runner_Player>();
			RunnerPlayer.PauseOff();
		}

		Destr ();

	}

	void OnTriggerEnter(Collider other) {
		
		if (other.name == "Player") {
			other.gameObject.SendMessage ("BombDeath", SendMessageOptions.DontRequireReceiver);
			Destr ();
		}

	}

	void Destr()
	{
		
		// The effect takes this bomb's parent and local position before the bomb is destroyed.
		GameObject destr_eff = (GameObject)Instantiate (destr_effect.gameObject, this.transform.position, Quaternion.identity);
		destr_eff.transform.parent = this.transform.parent ;
		destr_eff.transform.localPosition = this.transform.localPosition ;

		Destroy (this.gameObject);

	}

}
