using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnim : MonoBehaviour
{
    public Animator anim;
    public Projectile[] projectiles;
    public int selectedProjectile;
    public Transform weaponLocation;

    public int playerType;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // While Status is 3, this Update leaves the animator untouched.
        if(anim.GetInteger("Status") == 3)
        {
            return;
        }
        
        // G takes priority over the up arrow. With neither key held, Status goes back to 0 every
        // frame.
        if (Input.GetKey(KeyCode.G))
        {
            anim.SetInteger("Status",2);
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            anim.SetInteger("Status", 1);
        }
        else
        {
            anim.SetInteger("Status", 0);
        }
    }


    public void StepSound()
    {
    }

    private void Shoot()
    {
        Projectile projectile = projectiles[selectedProjectile];
        Projectile projInstance = Instantiate(projectile, weaponLocation.position, new Quaternion());
        // The projectile carries the shooter's playerType.
        projInstance.playerType = playerType;
        // The push follows this character's facing, not the weapon's, and sets the projectile off
        // at its speed.
        projInstance.GetComponent<Rigidbody>().AddForce(transform.forward * projInstance.speed, ForceMode.VelocityChange);
    }

    IEnumerator Attack()
    {
        anim.SetInteger("Status", 2);
        FindObjectOfType<AudioManager>().Play("ShootDad");
        yield return new WaitForSeconds(0.3f);
        anim.SetInteger("Status", 0);
    }
}
