/*
 * A shield pickup that gives the player a shield once, spawns an effect and hides its model.
 * Restore re-arms it.
 */
using UnityEngine;

public class Runner_Stuff_Shield : MonoBehaviour {

    public Transform destr_effect;

    public Transform shield;

    bool getted;

    /// <summary>
    /// Seconds of shield passed to the player, which replaces any time still left rather than
    /// extending it.
    /// </summary>
    float duration = 3f;

	void Start () {
	
	}
	
	void Update () {

	}

    void OnTriggerEnter(Collider other)
    {
        // The getted flag stops a second pickup before Restore clears it.
        if (other.name == "Player" && !getted)
        {
            other.gameObject.SendMessage("Shield", duration, SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;
        getted = true;
        shield.gameObject.SetActive(false);
    }

    void ObjStartEscape()
    {

    }

    public void Restore()
    {
        getted = false;
        shield.gameObject.SetActive(true);
    }

    public bool IsGetted()
    {
        return getted;
    }
}
