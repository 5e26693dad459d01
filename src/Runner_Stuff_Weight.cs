/*
 * A weight pickup that tells the player to switch to downward gravity once per arming. The player
 * ignores this in zeppelin form. The pickup then spawns an effect and hides its model until
 * Restore.
 */
using UnityEngine;

public class Runner_Stuff_Weight : MonoBehaviour {

    public Transform destr_effect;

    public Transform weight;

    bool getted;
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !getted)
        {
            other.gameObject.SendMessage("Weight", SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    /// <summary>
    /// The effect is placed at the pickup's local position within the same parent.
    /// </summary>
    void Destr()
    {
        GameObject new_effect = (GameObject) Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;
        getted = true;
        weight.gameObject.SetActive(false);
    }

    void ObjStartEscape()
    {
        
    }

    public void Restore()
    {
        getted = false;
        weight.gameObject.SetActive(true);
    }

    public bool IsGetted()
    {
        return getted;
    }
}
