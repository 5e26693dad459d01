/*
 * A fire block that reports every player contact and spawns an effect each time. It has no once
 * flag and is never hidden, so each new contact triggers it again.
 */
using UnityEngine;

public class Runner_Stuff_FireBlock : MonoBehaviour {

    public Transform destr_effect;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" )
        {
            other.gameObject.SendMessage("FireBlockDeath", SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;

    }

    void ObjStartEscape()
    {

    }

}
