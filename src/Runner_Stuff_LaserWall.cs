/*
 * A laser wall that reports each player contact as a laser death and destroys its own object on
 * the escape message.
 */
using UnityEngine;

public class Runner_Stuff_LaserWall : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            other.gameObject.SendMessage("LaserDeath", SendMessageOptions.RequireReceiver);
        }
    }

    void ObjStartEscape() {
        Destroy(gameObject);
    }
}
