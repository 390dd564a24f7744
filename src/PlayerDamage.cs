using UnityEngine;

/// <summary>
/// Adds nothing to Damageable. It keeps the base contact damage and is destroyed when hit points
/// reach zero.
/// </summary>
public class PlayerDamage : Damageable
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
