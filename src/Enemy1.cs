/*
 * Drives an enemy with a NavMeshAgent that heads for the house by default and switches to a player
 * that enters its trigger closer than its current target. Each frame it falls back to the house
 * when the target is inactive or a player has moved beyond following distance, hits the target
 * when in range, and then waits attacking_Time in a coroutine before can_Attack allows another
 * hit. The static waveEnemies set, shared with the level manager, holds the living wave members,
 * and death removes this enemy so the manager can see the wave is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy1 : Damageable
{
    private NavMeshAgent agent;
    public static HashSet<GameObject> waveEnemies;
    public int enemyType;

    public GameObject current_Target;
    public static GameObject house;
    public float attacking_Time;
    public bool can_Attack;
    public float house_attacking_Distance;
    public float player_attacking_Distance;
    public float following_Distance;
    public HashSet<GameObject> detectedEnemies;
    HashSet<GameObject> inTouch = new HashSet<GameObject>();

    // Start is called before the first frame update
    void Awake()
    {
        detectedEnemies = new HashSet<GameObject>();
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {


        // A house target is never dropped for being far away, and only an inactive target or a
        // player beyond following_Distance sends the enemy back to the house.
        if (current_Target.activeSelf == false || (Vector3.Distance(current_Target.transform.position, transform.position) > following_Distance && !current_Target.CompareTag("house")))
        {
            agent.isStopped = false;
            UpdateTarget(house);
        }

        if (can_Attack)
        {
            if (current_Target.CompareTag("house") && Vector3.Distance(current_Target.transform.position, transform.position) < house_attacking_Distance)
            {
                current_Target.GetComponent<Damageable>().DoHit(damage);
                can_Attack = false;

                // can_Attack stays false until RefreshAttack resets it, so hits come at most once
                // per attacking_Time seconds.
                StartCoroutine(RefreshAttack());

            }
            else if (current_Target.CompareTag("player") && Vector3.Distance(current_Target.transform.position, transform.position) < player_attacking_Distance)
            {
                current_Target.GetComponent<Damageable>().DoHit(damage);
                can_Attack = false;

                StartCoroutine(RefreshAttack());

            }
            else if (current_Target.CompareTag("player"))
            {
                Vector3 target_Vector = current_Target.transform.position - this.transform.position;
                // When a player becomes the target the agent is stopped, so here the enemy is
                // stepped straight toward the player by 0.1 units each frame.
                agent.Move(Vector3.Normalize(target_Vector)  * 0.1f);
            }
        }
    }

    IEnumerator RefreshAttack()
    {
        yield return new WaitForSeconds(attacking_Time);
        can_Attack = true;
    }

    IEnumerator FollowCurrentTarget(float updating_Time)
    {
        yield return new WaitForSeconds(updating_Time);
        UpdateTarget(current_Target);
    }

    public void UpdateTarget(GameObject new_Target)
    {
        current_Target = new_Target;
        agent.SetDestination(new_Target.transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only an object closer than the current target can take over, and anything farther is
        // only recorded in detectedEnemies.
        if (Vector3.Distance(other.transform.position, transform.position) < Vector3.Distance(current_Target.transform.position, transform.position))
        {
            if (other.gameObject.CompareTag("player"))
            {
                current_Target = other.gameObject;
                agent.isStopped = true;
            }
            else if (other.gameObject.CompareTag("house"))
            {
                UpdateTarget(other.gameObject);
            }
        }
        else
        {
            detectedEnemies.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (detectedEnemies.Contains(other.gameObject))
        {
            detectedEnemies.Remove(other.gameObject);
        }

    }

    void Start()
    {
    }



    public override void NotifyDeath()
    {
        print("Eliminando enemigo del hashset" + waveEnemies.Count);
        waveEnemies.Remove(this.gameObject);
    }


    public override void addInTouch(GameObject o)
    {
        if (o.tag == "player" || o.tag == "house")
        {
            inTouch.Add(o);
        }
        
    }

    public override void removeInTouch(GameObject o)
    {
        if(o.tag == "player" || o.tag == "house")
        {
            inTouch.Remove(o);
        }
    }


}
