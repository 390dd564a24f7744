/*
 * Runs a level by spawning enemy waves, tracking which playable characters are still usable,
 * swapping the active character and camera target, and showing hit points every frame.
 * WaitForNextWave chains the waves: it waits until the shared Enemy1.waveEnemies set is empty,
 * spawns the next count from wavesCount, and calls Win after the last wave. Start must run first
 * because it creates the waves set and the locked set that the other calls read. Players lock
 * themselves on death and ask ForceCharacterSwap for the first unlocked character, while House
 * calls Defeat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/**
 * Clase encargada de coordinar la implementación del nivel
 * en el juego. Contiene referencias a las barras de vida del jugador
 * y de la casa, control de la creación de los enemigos y la selección
 * de personaje.
 */
public class NivelManager : MonoBehaviour
{
    public GameObject[] startPoints;
    public GameObject[] enemies;
    //Establece el target que seguirán los enemigos en el caso de que este
    //no sea la casa
    public GameObject target;

    //Atributos para visualizar los puntos de vida en la interfaz
    public Text txtHitPoints;
    public Text txtHitPointsHouse;
    public Damageable player;
    public Damageable house;

    //Parte de la creación del personaje
    public ThirdPersonCharacter[] characters;

    public ThirdPersonCharacter returning_Character;
    public ThirdPersonCharacter active_Character;

    public Transform spawn_Position;
    public float arriving_Distance;

    public Image weapon_Image;

    private int actualWave;
    public int[] wavesCount;

    public CameraMovement camera;


    //Parte de condición de fallo
    public HashSet<ThirdPersonCharacter> locked_Characters;
    public Animator defeat_Animator;

    public const int DEFEAT_STATE = 2;
    public const int WIN_STATE = 1;

    IEnumerator SwapCharacterWhenReturn(int character_To_Swap)
    {
        // WaitUntil polls ReturnedCharacter every frame, so the swap happens only once
        // returning_Character is within arriving_Distance of the spawn point.
        yield return new WaitUntil(ReturnedCharacter);
        active_Character = characters[character_To_Swap];
        active_Character.gameObject.SetActive(true);
        active_Character.transform.position = spawn_Position.position;
    }
    public bool ReturnedCharacter()
    {
        return Vector3.Distance(returning_Character.transform.position, spawn_Position.transform.position) < arriving_Distance;
    }

    public void ChangeCharacter(int player_Number)
    {
        // A locked character can't be chosen, and the current character then stays active.
        if (CharacterLocked(characters[player_Number]))
        {
            return;
        }
        active_Character.gameObject.SetActive(false);
        active_Character = characters[player_Number];
        active_Character.gameObject.SetActive(true);
        weapon_Image.sprite = active_Character.weapon_Sprite;
        // The camera follows whichever character is active, so it moves with each swap.
        camera.setTarget(active_Character.transform);
    }

    // Start is called before the first frame update
    void Start()
    {
        Enemy1.house = target;

        locked_Characters = new HashSet<ThirdPersonCharacter>();

        // Character 0 starts active, and the others are initialized and hidden until keys 1 to 4
        // select indices 0 to 3.
        active_Character = characters[0];
        for (int i = 1; i < characters.Length; i++)
        {
            characters[i].Initialize();
            characters[i].gameObject.SetActive(false);
        }


        // The set starts empty, so the first WaitUntil passes at once and the first wave spawns.
        Enemy1.waveEnemies = new HashSet<GameObject>();
        StartCoroutine(WaitForNextWave());

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ChangeCharacter(0);

        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ChangeCharacter(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ChangeCharacter(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ChangeCharacter(3);
        }
        UpdateUI();
    }

    //Coroutine para esperar a la creación de enemigos,
    //Creará las oleadas acorde a los requisitos
    IEnumerator WaitForNextWave()
    {
        yield return new WaitUntil(WaveFinished);
        if (actualWave < wavesCount.Length)
        {
            // With wavesCount {3, 5}, waves of 3 and then 5 enemies spawn, each after the previous
            // set has emptied, and the third check finds actualWave at 2 and calls Win.
            CreateWave(wavesCount[actualWave++]);
            StartCoroutine(WaitForNextWave());
        }
        else
        {
            Win();
        }
    }



    /**
     * Función utilizada para comprobar si terminó la oleada.
     */
    public bool WaveFinished()
    {
        // Enemies leave this set in Enemy1.NotifyDeath, so the count drops only as wave members
        // die.
        return Enemy1.waveEnemies.Count == 0;
    }

    private void UpdateUI()
    {
        if (active_Character != null)
        {
            // Hit points are read from the active character's Damageable every frame, so the text
            // follows character swaps.
            txtHitPoints.text = "Jugador: " + active_Character.gameObject.GetComponent<Damageable>().hitPoints;
            txtHitPointsHouse.text = "Casa: " + house.hitPoints;
        }

    }

    private void CreateWave(int count)
    {
        print("Inciando oleada num " + actualWave  + ":"+ count);
        if (actualWave > wavesCount.Length)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            CreateEnemy();
        }
        
    }

    public void Defeat()
    {
        // Hides every active Enemy1 in the scene rather than destroying it, then signals defeat to
        // the result animator.
        Enemy1[] enemies = FindObjectsOfType<Enemy1>();
        print(enemies.Length);
        foreach(Enemy1 enemy in enemies)
        {
            enemy.gameObject.SetActive(false);
        }

        // The animator's State integer uses 2 for defeat and 1 for win.
        defeat_Animator.SetInteger("State", DEFEAT_STATE);
    }

    public void Win()
    {
        defeat_Animator.SetInteger ("State", WIN_STATE);
    }


    public void LockCharacter(ThirdPersonCharacter tpc)
    {
        locked_Characters.Add(tpc);
    }

    public void UnlockCharacter(ThirdPersonCharacter tpc)
    {
        locked_Characters.Remove(tpc);
    }

    public bool CharacterLocked(ThirdPersonCharacter to_Check)
    {
        return locked_Characters.Contains(to_Check);
    }

    public void ReplenishCharacter(Player p)
    {
        // After a fixed 25-second delay, HealAll restores the player to maxHealth.
        StartCoroutine(ReplenishAfterTime(p, 25));
    }

    private IEnumerator ReplenishAfterTime(Player p, float time)
    {
        yield return new WaitForSeconds(time);
        p.HealAll();
    }

    public void ForceCharacterSwap()
    {
        for(int i = 0; i < characters.Length; i++)
        {
            // Picks the lowest-index unlocked character, and if all are locked only the log runs.
            if (!(locked_Characters.Contains(characters[i])))
            {
                ChangeCharacter(i);
                return;
            }
        }

        Debug.Log("No more characters left, game over.");




    }


    //Función para crear enemigos.
    private void CreateEnemy()
    {
        int start_Point_Number_Random = Random.Range(0, startPoints.Length);
        Debug.Log("Start point " + start_Point_Number_Random);
        Debug.Log("Start point lem " + startPoints.Length);
        GameObject start_Point = startPoints[start_Point_Number_Random];
        int enemy_Number_Random = Random.Range(0, enemies.Length);
        // The spawn point and the enemy prefab are both picked at random, and integer Random.Range
        // excludes its upper bound.
        GameObject enemy = Instantiate(enemies[enemy_Number_Random], start_Point.transform.position, new Quaternion());
        enemy.GetComponent<Enemy1>().UpdateTarget(house.gameObject);
        // Registering the enemy in waveEnemies keeps WaveFinished false until the enemy dies.
        Enemy1.waveEnemies.Add(enemy);
    }
}
