using UnityEngine;

/// <summary>
/// Carries no logic here.
/// </summary>
public class Runner_Home_Obj : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}
	
}
