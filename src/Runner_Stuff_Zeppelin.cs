/*
 * A pickup that turns the player into zeppelin form once per arming, then spawns an effect and
 * hides its model until Restore re-arms it.
 */
using UnityEngine;

public class Runner_Stuff_Zeppelin : MonoBehaviour {

    public Transform destr_effect;

    public Transform zeppelin;

    bool getted;
    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !getted)
        {
            // The player ignores this while already in zeppelin form, but the pickup is still used
            // up.
            other.gameObject.SendMessage("GetZeppelin", SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;
        getted = true;
        zeppelin.gameObject.SetActive(false);
    }

    void ObjStartEscape()
    {

    }

    public void Restore()
    {
        getted = false;
        zeppelin.gameObject.SetActive(true);
    }

    public bool IsGetted()
    {
        return getted;
    }
}
