/*
 * Collision part of a turret: player contact or a missile hit hides the turret model and spawns a
 * destruction effect. Contact reports nothing to the player, and Restore shows the model again.
 */
using UnityEngine;

public class Runner_TurretsCollider : MonoBehaviour {

    public Transform destr_effect;

    public Transform turret;

    bool exploded;

    float duration = 3f;

    void Start ()
    {
        turret.gameObject.SetActive(true);
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !exploded)
        {
            Destr();
        }
    }

    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        // The effect copies the parent's local position and rotation within the grandparent, so it
        // appears where the whole turret stands rather than at this collider.
        new_effect.transform.parent = transform.parent.parent;
        new_effect.transform.localPosition = transform.parent.localPosition;
        new_effect.transform.localEulerAngles = transform.parent.localEulerAngles;
        exploded = true;
        turret.gameObject.SetActive(false);
    }

    public void MissileHit()
    {
        Destr();

    }

    void ObjStartEscape()
    {
    }

    public void Restore()
    {
        exploded = false;
        turret.gameObject.SetActive(true);
    }
}
