using UnityEngine;
using UnityEngine.UI;

public class Shooting : MonoBehaviour
{
    /// <summary>
    /// The firing player type comes from each prefab's own playerType field.
    /// </summary>
    public Projectile[] projectiles;
    public int selectedProjectile;
    public Transform weaponLocation;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
}
