/*
 * A coin that sends its value to the player once and then hides. When every coin under the same
 * parent has been collected, an extra perfect effect is spawned. Both effects are parented to the
 * coin group's parent.
 */
using UnityEngine;

public class Runner_Stuff_Coin : MonoBehaviour {

    public Transform destr_effect;
    public Transform perfectEffect;

    public Transform coin;

    bool getted;

    /// <summary>
    /// Sent as a float; the player truncates it to an int.
    /// </summary>
    float value = 1f;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !getted)
        {
            other.gameObject.SendMessage("GetCoin", value, SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    void Destr()
    {
        // Set before the group check so this coin counts as collected in it.
        getted = true;

        coin.gameObject.SetActive(false);

        // The search from the parent includes this coin; a single uncollected sibling is enough to
        // skip the perfect effect.
        Runner_Stuff_Coin[] groupCoins = transform.parent.GetComponentsInChildren<Runner_Stuff_Coin>();
        bool allGetted = true;
        foreach (Runner_Stuff_Coin groupCoin in groupCoins)
        {
            if (!groupCoin.IsGetted())
            {
                allGetted = false;
            }
        }

        if (allGetted)
        {
            GameObject p_effect = (GameObject)Instantiate(perfectEffect.gameObject, transform.position, Quaternion.identity);
            p_effect.transform.parent = transform.parent.parent;
            p_effect.transform.position = transform.position;
        }

        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent.parent;
        new_effect.transform.position = transform.position;

    }

    void ObjStartEscape()
    {
        
    }

    public bool IsGetted()
    {
        return getted;
    }

    public void Restore()
    {
        getted = false;
        coin.gameObject.SetActive(true);
    }
}
