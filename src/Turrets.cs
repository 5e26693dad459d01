/*
 * A turret whose player contact or missile hit spawns a destruction effect in the grandparent and
 * destroys the whole parent object, so nothing is left to restore.
 */
using UnityEngine;

public class Turrets : MonoBehaviour {


    public Transform destr_effect;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" )
        {
            Destr();
        }
    }

    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent.parent;
        new_effect.transform.position = transform.position;

        // Destroying the parent also removes this object and every sibling under it.
        Destroy(transform.parent.gameObject);
    }

    public void MissileHit()
    {
        Destr();
    }
}
