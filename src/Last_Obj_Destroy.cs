using UnityEngine;

public class Last_Obj_Destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	/// <summary>
	/// Destroys the whole parent block rather than pooling it.
	/// </summary>
	void ObjStartEscape()
	{
		
		Destroy(this.gameObject.transform.parent.gameObject);
		GameObject.Find("Master").SendMessage("NewBlock");
		
	}

}
