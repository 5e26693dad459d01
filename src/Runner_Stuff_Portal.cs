/*
 * One end of a portal pair: a player entering it is sent to the other portal's position. That
 * portal is first marked as a destination, so its own trigger ignores the arriving player.
 */
using UnityEngine;

public class Runner_Stuff_Portal : MonoBehaviour {

    public Transform otherPortal;
    bool destination;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !destination)
        {
            // Sent before the teleport so the destination's flag is already set when the player
            // appears inside it.
            otherPortal.gameObject.SendMessage("Destination");
            other.gameObject.SendMessage("Portal", otherPortal.position, SendMessageOptions.RequireReceiver);
        }
    }

    public void Destination()
    {
        Debug.Log("Dest");
        destination = true;
    }

    void Destr()
    {
        Destroy(gameObject);
    }

    void ObjStartEscape() {
        Destroy(gameObject);
    }
}
