/*
 * Handles a shot that removes itself after maxTimeLive seconds or when it hits terrain. When it
 * hits an object tagged "enemy", it scales its damage by shooter type and enemy type before
 * applying it. OnCollisionEnter reads the enemy's type from its Enemy1 component, getRealDamage
 * picks a per-player table by playerType, and that table multiplies damage by a factor for the
 * enemy type and floors the result. An unknown player type or enemy type falls through to the
 * unscaled damage.
 */
using UnityEngine;
using UnityEngine.UI;


public class Projectile : MonoBehaviour
{
   
    /// <summary>
    /// Base damage before scaling; because scaled results are floored, small values can drop to
    /// zero, for example 1 * 0.2 floors to 0.
    /// </summary>
    public int damage = 1;
    public float maxTimeLive = 100;
    public float speed = 0.1f;
    /// <summary>
    /// Matched against the PLAYER_TYPE_ constants to choose a damage table; any other value keeps
    /// the full base damage.
    /// </summary>
    public int playerType;
    private Vector3 direccion;
    //data
    private const int ENEMY_TYPE_DISLIKE = 1;
    private const int ENEMY_TYPE_COCO = 2;
    private const int ENEMY_TYPE_CUENTAS = 3;
    private const int ENEMY_TYPE_LABIOS = 4;



    //data
    private const int PLAYER_TYPE_DAD = 1;
    private const int PLAYER_TYPE_MOM = 2;
    private const int PLAYER_TYPE_GIRL = 3;
    private const int PLAYER_TYPE_KID = 4;
    void Start()
    {
        // Lifetime timer in seconds, so the projectile is removed even if it never collides with
        // anything.
        Destroy(gameObject, maxTimeLive);//destroy in max time alive
    }

    // Update is called once per frame
    void Update()
    {
        
    }//end update
    
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("enemy"))
        {
            
            // The enemyType read from this component selects which factor of the damage table
            // applies.
            Enemy1 enemyComp = other.gameObject.GetComponent<Enemy1>();
            int realDamage = getRealDamage(enemyComp.enemyType,playerType);

            Debug.Log("Real damage:"+realDamage +" enemy:"+enemyComp.enemyType+" player: "+playerType);
            enemyComp.DoHit(realDamage);

            // The projectile is removed once it has applied its hit to an enemy.
            Destroy(gameObject);
        }
        if (other.gameObject.CompareTag("Terrain"))
        {
            Destroy(gameObject);
        }
    }//fin on collision
    /// <summary>
    /// Dispatches on playerType only; the enemy type is then resolved inside the chosen per-player
    /// table.
    /// </summary>
    private int getRealDamage(int enemyType,int playerType)
    {
     
        switch (playerType)
        {
            case PLAYER_TYPE_DAD:
                return getDadRealDamage(enemyType);
            case PLAYER_TYPE_MOM:
                return getMomRealDamage(enemyType);
            case PLAYER_TYPE_GIRL:
               return getGirlRealDamage(enemyType);
            
            case PLAYER_TYPE_KID:
               return getKidRealDamage(enemyType);
            
            default:
                return damage;
        }
        
    }
   /// <summary>
   /// Dad table uses factors 0.2, 0.6, 1.0 and 0.8 for enemy types 1 to 4; with damage 10 against
   /// type 4 this gives floor(8.0) = 8.
   /// </summary>
   private int getDadRealDamage(int enemyType){
        switch (enemyType)
    {
        case ENEMY_TYPE_DISLIKE:
            return Mathf.FloorToInt(damage * 0.2f);
            //cuernos
            
        case ENEMY_TYPE_COCO:
            return Mathf.FloorToInt(damage * 0.6f);
            // olla

            
            
        case ENEMY_TYPE_CUENTAS:
            return Mathf.FloorToInt(damage * 1.0f);
            //cuentas
             
        case ENEMY_TYPE_LABIOS:
             return Mathf.FloorToInt(damage * 0.8f);
            //labios
             
        default:
             return damage;
    }
    }
   /// <summary>
   /// Mom table differs from the dad table only for enemy type 4, with factor 0.1, so damage 10
   /// gives floor(1.0) = 1.
   /// </summary>
   private int getMomRealDamage(int enemyType){
        switch (enemyType)
    {
        case ENEMY_TYPE_DISLIKE:
            return Mathf.FloorToInt(damage * 0.2f);
            //cuernos
            
        case ENEMY_TYPE_COCO:
            return Mathf.FloorToInt(damage * 0.6f);
            // olla

            
            
        case ENEMY_TYPE_CUENTAS:
            return Mathf.FloorToInt(damage * 1.0f);
            //cuentas
             
        case ENEMY_TYPE_LABIOS:
             return Mathf.FloorToInt(damage * 0.1f);
            //labios
             
        default:
             return damage;
    }
    }

    /// <summary>
    /// Uses the same factors as the mom table for every enemy type.
    /// </summary>
    private int getGirlRealDamage(int enemyType){
        switch (enemyType)
    {
        case ENEMY_TYPE_DISLIKE:
            return Mathf.FloorToInt(damage * 0.2f);
            //cuernos
            
        case ENEMY_TYPE_COCO:
            return Mathf.FloorToInt(damage * 0.6f);
            // olla

            
            
        case ENEMY_TYPE_CUENTAS:
            return Mathf.FloorToInt(damage * 1.0f);
            //cuentas
             
        case ENEMY_TYPE_LABIOS:
             return Mathf.FloorToInt(damage * 0.1f);
             
        default:
             return damage;
    }
    }
    /// <summary>
    /// Uses the same factors as the mom and girl tables.
    /// </summary>
    private int getKidRealDamage(int enemyType){
        switch (enemyType)
    {
        case ENEMY_TYPE_DISLIKE:
            return Mathf.FloorToInt(damage * 0.2f);
            //cuernos
            
        case ENEMY_TYPE_COCO:
            return Mathf.FloorToInt(damage * 0.6f);
            // olla

            
            
        case ENEMY_TYPE_CUENTAS:
            return Mathf.FloorToInt(damage * 1.0f);
            //cuentas
             
        case ENEMY_TYPE_LABIOS:
             return Mathf.FloorToInt(damage * 0.1f);
            //labios
             
        default:
             return damage;
    }
    }
}//end class projectile
