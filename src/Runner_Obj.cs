using UnityEngine;

public class Runner_Obj : MonoBehaviour {

	public Transform[] stuff;

	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}

	/// <summary>
	/// The pool calls this on every reuse, so child objects are reset the same way as by Restore.
	/// </summary>
	void OnSpawned() {
		foreach (Transform st in stuff) {
			// Without DontRequireReceiver, a child with no Restore method logs an error.
			st.SendMessage("Restore");
		}
	}

	public void Restore() {
		foreach (Transform st in stuff) {
			st.SendMessage("Restore");
		}
	}
	
}
