using UnityEngine;

/// <summary>
/// Missile fired by the player (y angle 90, to the right) or by a turret (270, to the left; enemy set).
/// The player's hits bombs and turrets, a turret's hits the Player; everything else is passed.
/// </summary>
public class Runner_Missile : MonoBehaviour {

    public float speed = 10f;
    public bool enemy;

	void Update () {
        float direction = transform.localEulerAngles.y < 180f ? 1f : -1f;
        transform.position = transform.position + new Vector3(direction * speed * Time.deltaTime, 0f, 0f);
	}

    /// <summary>
    /// A bomb that has already gone off answers false and does not stop the missile.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        bool hit = false;
        if (enemy)
        {
            if (other.name == "Player")
            {
                other.gameObject.SendMessage("MissileHit");
                hit = true;
            }
        }
        else if (other.GetComponent<Runner_Stuff_Bomb>())
        {
            hit = other.GetComponent<Runner_Stuff_Bomb>().MissileHit();
        }
        else if (other.GetComponent<Runner_Stuff_Bomb_Move>())
        {
            hit = other.GetComponent<Runner_Stuff_Bomb_Move>().MissileHit();
        }
        else if (other.GetComponent<Turrets>() || other.GetComponent<Runner_TurretsCollider>())
        {
            other.gameObject.SendMessage("MissileHit");
            hit = true;
        }

        if (hit)
        {
            Destroy(gameObject);
        }
    }

    void ObjStartEscape()
    {
        Destroy(gameObject);
    }
}
