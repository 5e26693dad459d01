using UnityEngine;

public class Last_Obj : MonoBehaviour {

	public string poolName ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}




	/// <summary>
	/// Returns the parent block to its named PoolManager pool for reuse.
	/// </summary>
	void ObjStartEscape()
	{
		PathologicalGames.PoolManager.Pools [poolName].Despawn (this.transform.parent);
		GameObject.Find("Master").SendMessage("NewBlock");


		
	}



}
