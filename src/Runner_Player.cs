/*
 * Drives the player's tank in a side-scrolling runner: a constant vertical force set by the
 * gravity methods pulls it up or down, and a spring force in Update holds it near a horizontal
 * anchor. Obstacle and pickup scripts call its public methods by message, and it passes speed,
 * coin, missile and pause calls on to the shared Master_Runner. Death, shield and zeppelin state
 * live in flags that the gravity and damage methods check first. After a death, Update waits five
 * seconds and then asks the master to restore home. HomeRestored and Restart then put the tank
 * back at a fixed start point with downward gravity.
 */
using UnityEngine;

public class Runner_Player : MonoBehaviour {

    /// <summary>
    /// Magnitude of the vertical force; the gravity methods apply it with a sign and never change
    /// it.
    /// </summary>
    float gravity = 40f;
    /// <summary>
    /// Signed current direction: positive after GravityUp and negative after GravityDown, which
    /// ChangeGravity reads to decide which way to flip.
    /// </summary>
    float actual_Grav = 40f;

    /// <summary>
    /// Stiffness of the horizontal spring force applied in Update.
    /// </summary>
    float force_x_Mult = 3f;

    Transform tank;
    Transform subTank;
    Transform actualTank;
    float target_angle;
    
    float angle_rot_SmoothTime = 1f;
    float angle_rot_vel;

    float timer_reducer;
    float timer_reducer_vel;

    float timer_reducer_actual = 1f;
    float timer_reducer_target = 1f;
    float timer_reducer_speed = 3f;

    Transform cannonStart;

    Vector3 scale_target;

    Master_Runner master;

    public Transform explosionEffect;

    bool death;
    float counterToRestart;

    bool shield;
    float shield_duration;

    float timeToRestart = 5f;
    float timeToDefaultSpeed = 5f;

    ParticleSystem antiGPart;
    ParticleSystem tankSmoke;

    public GameObject shieldObj;

    public Transform zeppelin;
    Transform zeppelinSub;
    bool zeppelinActive;
    float zeppelinGravity = 20f;
    float zeppelinTimer;
    float zeppelinTime = 15f;
    public Transform zeppelinTransformationEffect;

    /// <summary>
    /// Anchors for the spring in Update: the tank settles at x equal to minus posActual, so -3
    /// while running and -4 while paused.
    /// </summary>
    float posRunning = 3f;
    float posPause = 4f;
    float posActual = 1f;

    /// <summary>
    /// While the zeppelin is active, a false value makes the next Update apply one frame of
    /// downward force and then set it back to true.
    /// </summary>
    bool zeppelinUp = true;

    bool playTouchIsReady;
	
    int tutorialCount = 2;
    bool pauseTutorial;

    bool restoringHome;
    /// <summary>
    /// Looks up children by fixed names, so Tank/SubTank, AntiG_Part, TankSmoke, CannonStart and an
    /// object named Master must exist. GravityDown comes last because it uses tank and antiGPart.
    /// Starting at posPause holds the tank at the paused anchor until PauseOff.
    /// </summary>
    void Start () {

        posActual = posPause;
        
        rigidbody.constantForce.force = new Vector3(0f, -gravity, 0f);
        tank = transform.FindChild("Tank");
        subTank = tank.FindChild("SubTank");
        master = GameObject.Find("Master").GetComponent<Master_Runner>();

        Transform ag = transform.FindChild("AntiG_Part");
        antiGPart = ag.GetComponentInChildren<ParticleSystem>();

        antiGPart.Stop();

        Transform smoke = subTank.FindChild("TankSmoke");
        tankSmoke = smoke.GetComponentInChildren<ParticleSystem>();

        tankSmoke.Stop();

        cannonStart = subTank.FindChild("CannonStart");

        GravityDown();
	}

    void Update()
    {
        if (death)
        {
            // While dead, the death speed is reapplied every frame until the five-second timer
            // expires.
            master.SetSpeedDeath();
            counterToRestart += Time.deltaTime;
            if (counterToRestart > timeToRestart)
            {
                counterToRestart = 0f;
                death = false;
                // Only starts the home restore; the position reset happens in HomeRestored.
                RestorePlayerHomePos();
            }
        }

        // Spring toward x = -posActual: with posActual 3 and the tank at x -5, force_x is (-5 + 3)
        // * 3 = -6, so a force of +6 pushes it right; at x -3 the force is zero.
        float force_x = (transform.position.x + posActual) * force_x_Mult;
        rigidbody.AddForce(new Vector3(-force_x, 0f, 0f));


        float angle = Mathf.SmoothDamp(tank.localRotation.z, target_angle, ref angle_rot_vel, angle_rot_SmoothTime);
        // Snaps the sub-tank's z rotation straight to the target of 0 or 180 each frame.
        subTank.localRotation = Quaternion.Euler(0f, 0f, target_angle);

        if (shield)
        {
            // Counts down in frame time; at zero the shield ends and its visual is hidden.
            shield_duration -= Time.deltaTime;
            if (shield_duration <= 0f)
            {
                shield_duration = 0f;
                shield = false;
                shieldObj.SetActive(false);
            }
        }


        if (zeppelinActive)
        {
            // Upward force is held while zeppelinUp is true, so the zeppelin rises unless
            // TouchDown pulls it down.
            if (zeppelinUp)
            {
                rigidbody.constantForce.force = new Vector3(0f, zeppelinGravity, 0f);
            }
            else
            {
                // Each TouchDown yields only one frame of downward force because the flag is
                // restored at once, so touches must repeat to keep sinking.
                zeppelinUp = true;
                rigidbody.constantForce.force = new Vector3(0f, -zeppelinGravity, 0f);
            }
        }

    }

    /// <summary>
    /// Ignored in zeppelin form, whose force Update sets. Otherwise it flips the force upward,
    /// starts the anti-gravity particles and sets the 180 degree target.
    /// </summary>
    public void GravityUp()
    {
        if (!zeppelinActive)
        {
            actual_Grav = gravity;
            antiGPart.Play();
            rigidbody.constantForce.force = new Vector3(0f, gravity, 0f);
            tank.localRotation = new Quaternion(tank.localRotation.x, 180, tank.localRotation.z, tank.localRotation.w);
            target_angle = 180f;
        }
    }

    /// <summary>
    /// Ignored in zeppelin form. Otherwise it flips the force downward, stops the anti-gravity
    /// particles and sets the 0 degree target.
    /// </summary>
    public void GravityDown()
    {
        if (!zeppelinActive)
        {
            actual_Grav = -gravity;
            antiGPart.Stop();
            rigidbody.constantForce.force = new Vector3(0f, -gravity, 0f);
            tank.localRotation = new Quaternion(tank.localRotation.x, 0f, tank.localRotation.z, tank.localRotation.w);
            target_angle = 0f;
        }
    }

    /// <summary>
    /// Has an effect only in zeppelin form; see how Update handles zeppelinUp.
    /// </summary>
    public void TouchDown() {
        if (zeppelinActive) {
            zeppelinUp = false;
        }
    }

    /// <summary>
    /// Fires one missile and spends one from the master's count. Does nothing while restoring home,
    /// while dead, or when the count is zero.
    /// </summary>
    public void SlideHor()
    {
        if (!restoringHome && !death && master.MissilesNum() > 0)
        {
            master.RemoveMissiles(1);
            GameObject missile_object = (GameObject)Instantiate(missile, new Vector3(0f, 0f, 0f), Quaternion.identity);
            // Parenting to the cannon and zeroing the local position places the missile at the
            // muzzle; unparenting afterward stops it from moving with the tank.
            missile_object.transform.parent = cannonStart;
            missile_object.transform.localPosition = new Vector3(0f, 0f, 0f);
            missile_object.transform.parent = null;
            missile_object.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
            missile_object.SetActive(true);
        }
    }

    /// <summary>
    /// Flips according to the sign of actual_Grav: at -40 it calls GravityUp, which sets it to 40.
    /// </summary>
    public void ChangeGravity()
    {
        if (!zeppelinActive)
        {
            if (actual_Grav < 0f)
            {
                actual_Grav = gravity;
                GravityUp();
            }
            else
            {
                actual_Grav = -gravity;
                GravityDown();
            }
        }

        
    }

    public GameObject missile;

    /// <summary>
    /// Scales the duration by 8 over the negated master speed: with duration 2 and a speed of -8,
    /// timer_reducer is 2 * 8 / 8 = 2.
    /// </summary>
    public void Reducer(float duration)
    {
        timer_reducer = duration * 8f/  (-master.GetSpeed());
    }

    /// <summary>
    /// Forces downward gravity unless the tank is in zeppelin form.
    /// </summary>
    public void Weight()
    {
        
        if (!zeppelinActive)
        {
            GravityDown();
        }
        else
        {

        }
        
    }

    public void LaserDeath()
    {
        DestroyWithExplosion();
    }

    public void BombDeath()
    {
        DestroyWithExplosion();
    }

    /// <summary>
    /// With a shield, the hit flips gravity upward instead of killing the tank. Without one,
    /// DestroyWithExplosion decides, including the zeppelin case.
    /// </summary>
    public void FireBlockDeath()
    {
        if (!shield)
        {
            DestroyWithExplosion();
        }
        else
        {
            if (!zeppelinActive)
            {
                GravityUp();
            }
            else
            {

            }
        }
        
    }

    /// <summary>
    /// The float is truncated toward zero, so a value of 1.9 adds 1 coin.
    /// </summary>
    public void GetCoin(float value)
    {
        master.AddCoins((int)value);
    }

    /// <summary>
    /// Replaces any remaining shield time rather than adding to it: a 3-second pickup with 8
    /// seconds left leaves 3.
    /// </summary>
    public void Shield(float duration)
    {
        shield = true;
        shield_duration = duration;
        shieldObj.SetActive(true);
    }

    /// <summary>
    /// Teleports and then flips gravity, so a portal reverses direction unless the tank is in
    /// zeppelin form.
    /// </summary>
    public void Portal(Vector3 newPos)
    {
        transform.position = newPos;
        ChangeGravity();
    }

    /// <summary>
    /// GravityDown runs before zeppelinActive is set because it is ignored once the flag is true.
    /// The found child is moved under the player and the sub-tank is hidden, so the zeppelin model
    /// replaces the tank.
    /// </summary>
    public void GetZeppelin()
    {
        if (!zeppelinActive)
        {
            GravityDown();
            zeppelinActive = true;
            zeppelinSub = zeppelin.FindChild("Zeppelin");

            if (zeppelinSub)
            {
                zeppelinSub.parent = transform;
                zeppelinSub.localPosition = new Vector3(0f, 0f, 0f);
                subTank.gameObject.SetActive(false);
                master.SetZeppelin(true);
            }
        }
    }

    /// <summary>
    /// Clears the flag before GravityDown so that call is not ignored. It returns the model to its
    /// holder, shows the tank, replays audio, spawns the transformation effect and grants a
    /// 10-second shield.
    /// </summary>
    void ZeppelinDeactivate()
    {
        zeppelinActive = false;
        zeppelinSub.parent = zeppelin;
        zeppelin.gameObject.SetActive(false);
        subTank.gameObject.SetActive(true);
        GravityDown();
        master.SetZeppelin(false);
        AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Play();
        }
        GameObject zEffect = (GameObject)Instantiate(zeppelinTransformationEffect.gameObject, transform.position, Quaternion.identity);
        zEffect.transform.parent = transform.parent;
        zEffect.transform.localPosition = transform.localPosition;

        Shield(10f);
    }

    /// <summary>
    /// A shield blocks every outcome. Without one, a hit in zeppelin form costs only the zeppelin,
    /// a hit while paused does nothing, and any other hit kills the tank.
    /// </summary>
    public void DestroyWithExplosion()
    {
        if (!shield)
        {
            if (!master.IsPause() && !zeppelinActive)
            {
                death = true;

                AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();

                for (int i = 0; i < audioSources.Length; i++)
                {
                    audioSources[i].Stop();
                }

                GameObject effect = (GameObject)Instantiate(explosionEffect.gameObject, transform.position, Quaternion.identity);
                effect.transform.parent = transform.parent;
                effect.transform.localPosition = transform.localPosition;

                master.SetDeath();
                // Moves the tank below the play area and makes it kinematic so physics forces stop
                // moving it until it is restored.
                transform.position = new Vector3(0f, -20f, 0f);
                rigidbody.isKinematic = true;
            }
            else
            {
                if (zeppelinActive)
                {
                    ZeppelinDeactivate();
                }
            }
        }
    }

    public void MissileHit()
    {
        DestroyWithExplosion();
    }

    /// <summary>
    /// Clears the death and restore flags and leaves zeppelin form without the effect or shield. It
    /// puts the tank at (-5, -2.5, 0) with downward gravity and a 5-second shield, and switches to
    /// the running anchor.
    /// </summary>
    public void Restart()
    {
        restoringHome = false;
        death = false;
        counterToRestart = 0f;
        master.SetSpeedDefault();
        if (zeppelinActive)
        {
            // Cleared here so the GravityDown below is not ignored.
            zeppelinActive = false;
            zeppelinSub.parent = zeppelin;
            zeppelin.gameObject.SetActive(false);
            subTank.gameObject.SetActive(true);
            master.SetZeppelin(false);
        }
        AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();
        
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Play();
        }

        rigidbody.isKinematic = false;
        transform.position = new Vector3(-5f, -2.5f, 0f);
        GravityDown();
        Shield(5f);
        posActual = posRunning;
    }

    public void RestorePlayerHome()
    {
        AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Play();
        }
    }

    /// <summary>
    /// restoringHome blocks missile fire until HomeRestored or Restart clears it.
    /// </summary>
    public void RestorePlayerHomePos() {
        restoringHome = true;
        master.RestoreHome();
    }

    /// <summary>
    /// Resets the tank like Restart, but it pauses the master instead of setting default speed and
    /// gives no shield. The 3.5 anchor makes the tank rest at x -3.5.
    /// </summary>
    public void HomeRestored()
    {
        restoringHome = false;
        master.HomeRestored();
        master.PauseOn();
        pauseTutorial = false;

        if (zeppelinActive)
        {
            zeppelinActive = false;
            zeppelinSub.parent = zeppelin;
            zeppelin.gameObject.SetActive(false);
            subTank.gameObject.SetActive(true);
        }

        rigidbody.isKinematic = false;
        transform.position = new Vector3(-5f, -2.5f, 0f);
        GravityDown();
        posActual = 3.5f;
        AudioSource[] audioSources = transform.GetComponentsInChildren<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Play();
        }
    }

    /// <summary>
    /// Resumes the smoke if it has stopped and switches to the running anchor, so the spring pulls
    /// the tank to x -3.
    /// </summary>
    public void PauseOff()
    {
        pauseTutorial = false;

        if (tankSmoke.isStopped)
        {
            tankSmoke.Play();
        }
        posActual = posRunning;
        master.PauseOff();
    }

    public bool IsReady()
    {
        return master.IsReady();
    }

    public void PauseOnTutorial()
    {
        pauseTutorial = true;
        playTouchIsReady = true;
        master.PauseOn();
    }

    public bool IsPlayTouchReady()
    {
        return playTouchIsReady;
    }

    public bool IsPause()
    {
        return master.IsPause();
    }

    public bool isPauseTutorial()
    {
        return pauseTutorial;
    }

    /// <summary>
    /// Clears the shield first so it cannot block DestroyWithExplosion; the paused and zeppelin
    /// cases still apply.
    /// </summary>
    public void ObjExit()
    {
        shield = false;
        shield_duration = 0f;
        DestroyWithExplosion();
    }
}
