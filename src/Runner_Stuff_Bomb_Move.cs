/*
 * A bomb that moves up and down between y_from and y_to at a fixed speed, starting at a random
 * height. Contact kills the player, and a tap or missile destroys it. It stays destroyed until
 * Restore re-arms it and picks a new random height.
 */
using UnityEngine;

public class Runner_Stuff_Bomb_Move : MonoBehaviour {


    public Transform destr_effect;

    public float y_from = -3f;
    public float y_to = 3f;

    float direction = 1f;

    public Transform bomb;

    /// <summary>
    /// Current direction of travel; Update reverses it near each limit.
    /// </summary>
    bool up = true;
    /// <summary>
    /// Vertical speed in units per second.
    /// </summary>
    float step = 3f;

    bool exploded;

	void Start () {
        float ran = Random.Range(y_from, y_to);
        transform.localPosition = new Vector3(transform.localPosition.x, ran, transform.localPosition.z);
	}
	
	void Update () {
        if (up)
        {
            float new_y = transform.localPosition.y + step * Time.deltaTime;
            transform.localPosition = new Vector3(transform.localPosition.x, new_y, transform.localPosition.z);
            // The 0.1 margin turns the bomb just before the limit: with y_to 3 it turns once y
            // reaches 2.9, though a long frame at 2.85 can carry it to 3.15.
            if (new_y >= y_to - 0.1f)
            {
                up = false; 
            }
        }
        else
        {
            float new_y = transform.localPosition.y - step * Time.deltaTime;
            transform.localPosition = new Vector3(transform.localPosition.x, new_y, transform.localPosition.z);
            if (new_y <= y_from + 0.1f)
            {
                up = true;
            }   
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !exploded)
        {
            other.gameObject.SendMessage("BombDeath", SendMessageOptions.RequireReceiver);
            Destr();
        }
    }

    public bool MissileHit()
    {
        if (!exploded)
        {
            Destr();
            return true;
        }
        return false;
    }

    void Destr()
    {
        // The spawn position is overwritten on the next lines, so the effect ends up at the bomb's
        // local position within its parent.
        GameObject new_effect = (GameObject)Instantiate(destr_effect.gameObject, transform.localPosition, Quaternion.identity);
        new_effect.transform.parent = transform.parent;
        new_effect.transform.localPosition = transform.localPosition;
        exploded = true;
        tag = "NotTappable";
        bomb.gameObject.SetActive(false);
    }

    void ObjStartEscape()
    {

    }

    public void Tapped()
    {
        if (!exploded)
        {
            Destr();
        }
    }

    public void Restore()
    {
        exploded = false;
        tag = "Tappable";
        bomb.gameObject.SetActive(true);
        // Re-randomises the starting height on each restore, as Start does.
        float ran = Random.Range(y_from, y_to);
        transform.localPosition = new Vector3(transform.localPosition.x, ran, transform.localPosition.z);
    }
}
