/*
 * Base class for anything with hit points. DoHit subtracts damage and, at zero or below, calls the
 * NotifyDeath hook and then Die, both of which subclasses override. The trigger handler hits any
 * player or house it touches with this object's own damage value and passes every contact to the
 * overridable in-touch hooks.
 */
using UnityEngine;

public class Damageable : MonoBehaviour
{
    public int hitPoints;
    public int damage;
    public int maxHealth;

    public void HealAll()
    {
        hitPoints = maxHealth;
    }
    public void DoHit(int damage)
    {

        hitPoints -= damage;
        // Ten hit points hit for 10 reach 0 and count as death, and hit points can go negative.
        if (hitPoints <= 0)
        {
            NotifyDeath();
            Die();
            Debug.Log("Destroy "+ this.tag);
        }

    }

    public virtual void Die()
    {
        Destroy(gameObject);
    }

    public virtual void NotifyDeath()
    { }

    public virtual void addInTouch(GameObject o)
    {
    }

    public virtual void removeInTouch(GameObject o)
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "player" || other.tag == "house")
        {
            other.gameObject.GetComponent<Damageable>().DoHit(damage);
        }
        addInTouch(other.gameObject);



    }

    private void OnTriggerExit(Collider other)
    {
        removeInTouch(other.gameObject);
    }

    private void enemyBounce(GameObject go)
    {
        this.gameObject.GetComponent<Rigidbody>().AddForce(-transform.forward * 100);
    }

    private void playerBounce(GameObject go)
    {


        Vector3 direction = new Vector3(transform.position.x, 0, transform.position.z);
        go.GetComponent<Rigidbody>().velocity = direction * 100;
    }
}
