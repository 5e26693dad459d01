/*
 * A bomb obstacle that kills the player on contact and can also be destroyed by a tap or a
 * missile. The exploded flag makes a bomb go off at most once until Restore re-arms it.
 */
using UnityEngine;

public class Runner_Stuff_Bomb : MonoBehaviour {

    public Transform destr_effect;

    public Transform bomb;

    bool exploded;
    
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !exploded)
        {
            other.gameObject.SendMessage("BombDeath", SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    /// <summary>
    /// Spawns the effect at the bomb's local position within its parent, then retags the object
    /// NotTappable and hides the model.
    /// </summary>
    void Destr()
    {
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.position, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;
        exploded = true;
        tag = "NotTappable";
        bomb.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only for the hit that destroys the bomb, so the caller can tell whether it
    /// destroyed anything.
    /// </summary>
    public bool MissileHit()
    {
        if (!exploded)
        {
            Destr();
            return true;
        }
        return false;
    }

    public void Tapped()
    {
        if (!exploded)
        {
            Destr();
        }
    }

    public void Restore() {
        exploded = false;
        tag = "Tappable";
        bomb.gameObject.SetActive(true);
    }

}
