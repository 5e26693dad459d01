using UnityEngine;

public class Last_Home_Obj : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	/// <summary>
	/// The parent is detached, stopped and deactivated rather than destroyed.
	/// </summary>
	void ObjStartEscape()
	{
		this.transform.parent.parent = null;
		this.transform.parent.rigidbody.velocity = new Vector3 (0, 0, 0);
		this.transform.parent.gameObject.SetActive (false);
		GameObject.Find("Master").SendMessage("NewBlock");
		

	}

}
