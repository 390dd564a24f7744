/*
 * A damageable house whose death reports defeat to the level manager.
 */
using UnityEngine;
public class House : Damageable
{
    public NivelManager manager;
    public override void NotifyDeath()
    {
        manager.Defeat();
    }
}
