/*
 * Drives game scripts frame by frame through Engine.Frame, with a chosen time step and held keys,
 * and checks what they do to animators, audio sources, the camera, scenes, enemy targets,
 * projectiles and hit points. Each test builds only the objects it needs, mostly through Body and
 * Enemy. The tests share static state such as Enemy1.house, Enemy1.waveEnemies, Console.Out and
 * Application.quitting, which is why the assembly attribute turns off parallel runs. NextHit and
 * Output turn frame timing and console text into values the asserts can check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts run by the stand-in's frames, each test with the few objects that it needs.
/// </summary>
public class ScriptTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this reset clears the objects left over from
    /// the previous test.
    /// </summary>
    public ScriptTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs, puts the old writer back once
    /// the action returns, and gives back everything that was written.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        action();
        Console.SetOut(console);
        return written.ToString();
    }

    /// <summary>
    /// The name and tag are both set to tag, and the body sits at (x, 0, 0). Contact therefore
    /// depends only on x distance against the summed radii. For example, bodies at 19 and 20 with
    /// radii 0.5 and 1 are 1 apart, which is under 1.5, so they touch.
    /// </summary>
    static T Body<T>(string tag, float x, float radius, bool isTrigger = false) where T : Component, new()
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = new Vector3(x, 0, 0);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        (sphere.radius, sphere.isTrigger) = (radius, isTrigger);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds an enemy at the origin with radius 0.5 and 100 of 100 hit points, aimed at its own
    /// object.
    /// </summary>
    static Enemy1 Enemy(int type)
    {
        Enemy1 enemy = Body<Enemy1>("enemy", 0, 0.5f);
        (enemy.enemyType, enemy.hitPoints, enemy.maxHealth, enemy.current_Target) = (type, 100, 100, enemy.gameObject);
        return enemy;
    }

    [Fact]
    public void AnimationStatusFollowsKeysAndAttack()
    {
        var audio = new GameObject("audio").AddComponent<AudioManager>();
        audio.sounds = new[] { new Sound { name = "ShootDad" } };
        PlayerAnim character = new GameObject("dad").AddComponent<PlayerAnim>();
        Animator anim = character.gameObject.AddComponent<Animator>();
        // G held together with UpArrow gives status 2, UpArrow alone gives 1, and no key gives 0.
        Engine.Frame(0.25f, KeyCode.G, KeyCode.UpArrow);
        Assert.Equal(2, anim.GetInteger("Status"));
        Engine.Frame(0.25f, KeyCode.UpArrow);
        Assert.Equal(1, anim.GetInteger("Status"));
        Engine.Frame(0.25f);
        Assert.Equal(0, anim.GetInteger("Status"));
        // A status of 3 set by hand survives a frame in which G is held.
        anim.SetInteger("Status", 3);
        Engine.Frame(0.25f, KeyCode.G);
        Assert.Equal(3, anim.GetInteger("Status"));

        anim.SetInteger("Status", 0);
        // The Attack message sets status 2 and plays the sound named ShootDad. The status then
        // holds through one 0.25 s frame and is 0 after the second.
        character.gameObject.SendMessage("Attack");
        Assert.Equal(2, anim.GetInteger("Status"));
        Assert.True(audio.sounds[0].source.isPlaying);
        Engine.Frame(0.25f, KeyCode.G);
        Assert.Equal(2, anim.GetInteger("Status"));
        Engine.Frame(0.25f, KeyCode.G);
        Assert.Equal(0, anim.GetInteger("Status"));
    }

    [Fact]
    public void EverySoundGetsItsOwnSourceAndPlaysByName()
    {
        var audio = new GameObject("audio").AddComponent<AudioManager>();
        var clip = new AudioClip();
        audio.sounds = new[] { new Sound { name = "ShootDad", clip = clip, volumen = 0.5f, pitch = 2 }, new Sound { name = "Step" } };
        // Sources are read only after one frame has run.
        Engine.Frame(0.02f);
        AudioSource source = audio.sounds[0].source;
        // Each source sits on the manager's own object and takes the clip, the volumen of 0.5 and
        // the pitch of 2 from its Sound.
        Assert.Equal((audio.gameObject, clip, 0.5f, 2f), (source.gameObject, source.clip, source.volume, source.pitch));
        Assert.NotSame(source, audio.sounds[1].source);
        audio.Play("ShootDad");
        Assert.True(source.isPlaying);
        Assert.False(audio.sounds[1].source.isPlaying);
    }

    [Fact]
    public void CameraFollowsItsTarget()
    {
        var target = new GameObject("target").transform;
        // The target faces +x, so the local offset (0, 0, -5) becomes the world position (-5, 0,
        // 0).
        target.rotation = Quaternion.LookRotation(Vector3.right);
        CameraMovement camera = new GameObject("camera").AddComponent<CameraMovement>();
        camera.setTarget(target);
        Level.Set(camera, "offsetPosition", new Vector3(0, 0, -5));
        Engine.Frame(0.02f);
        Assert.True(Vector3.Distance(new Vector3(-5, 0, 0), camera.transform.position) < 1e-4f);
        Assert.True(Vector3.Distance(Vector3.right, camera.transform.forward) < 1e-4f);

        // With a World offset space, the position is the target position plus the offset: (0, 0,
        // 10) + (0, 0, -5) = (0, 0, 5). With lookAt off, the camera copies the target's rotation.
        target.position = new Vector3(0, 0, 10);
        Level.Set(camera, "offsetPositionSpace", Space.World);
        Level.Set(camera, "lookAt", false);
        Engine.Frame(0.02f);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 5), camera.transform.position) < 1e-4f);
        Assert.Equal(target.rotation, camera.transform.rotation);

        // A null target makes the next frame write the warning to the console.
        camera.setTarget(null);
        Assert.Contains("Missing target ref !", Output(() => Engine.Frame(0.02f)));
    }

    [Fact]
    public void ScenesLoadByNameAndTheAppQuits()
    {
        EscenaManager scenes = new GameObject("scenes").AddComponent<EscenaManager>();
        // Loading Menu makes it the active scene, and the manager's object from the earlier scene
        // no longer exists.
        scenes.LoadScene("Menu");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(UnityEngine.Object.FindObjectOfType<EscenaManager>());
        bool quit = false;
        // exitApp counts as quitting only if Application.quitting fires.
        Application.quitting += () => quit = true;
        scenes.exitApp();
        Assert.True(quit);
    }

    [Fact]
    public void EnemyWalksToTheHouseTurnsOnCloserCharactersAndLeavesTheWaveWhenDead()
    {
        NivelManager level = Level.Build();
        // The level manager and every character except one are turned off, so only that character,
        // the house and the new enemy act.
        level.gameObject.SetActive(false);
        Array.ForEach(level.characters, c => c.gameObject.SetActive(false));
        GameObject character = level.characters[0].gameObject, house = level.target;
        character.SetActive(true);
        // The character at z = 10 and the enemy at z = 20 start 10 units apart.
        character.transform.position = new Vector3(0, 0, 10);
        Enemy1.house = house;
        Enemy1.waveEnemies = new HashSet<GameObject>();
        GameObject go = UnityEngine.Object.Instantiate(level.enemies[0], new Vector3(0, 0, 20), new Quaternion());
        Enemy1 enemy = go.GetComponent<Enemy1>();
        enemy.UpdateTarget(house);
        Enemy1.waveEnemies.Add(go);

        // Two hits leave the character at 90 and land 1 to 1.1 s apart, so hits come about once a
        // second.
        float first = NextHit(character), second = NextHit(character);
        Assert.Same(character, enemy.current_Target);
        Assert.Equal(90, character.GetComponent<Player>().hitPoints);
        Assert.InRange(second - first, 1f, 1.1f);
        // Moving the character away sends the enemy back to the house. Placing it one unit in
        // front brings the enemy back to it, and turning it off sends the enemy to the house
        // again.
        character.transform.position = new Vector3(0, 0, 30);
        Level.Play(level, 0.1f);
        Assert.Same(house, enemy.current_Target);
        character.transform.position = go.transform.position - new Vector3(0, 0, 1);
        Level.Play(level, 0.1f);
        Assert.Same(character, enemy.current_Target);
        character.SetActive(false);
        Level.Play(level, 0.1f);
        Assert.Same(house, enemy.current_Target);

        // Two hits leave the house at 40, and the enemy stands within its house attack distance.
        first = NextHit(house);
        second = NextHit(house);
        Assert.Equal(40, house.GetComponent<House>().hitPoints);
        Assert.InRange(second - first, 1f, 1.1f);
        Assert.True(Vector3.Distance(go.transform.position, house.transform.position) < enemy.house_attacking_Distance);
        // A hit equal to the remaining points kills the enemy and removes it from the wave set.
        enemy.DoHit(enemy.hitPoints);
        Assert.Empty(Enemy1.waveEnemies);
    }

    /// <summary>
    /// Runs frames until the next hit on the object, for at most ten seconds, and gives its time.
    /// </summary>
    static float NextHit(GameObject go)
    {
        // Stops at the first frame in which the points change, or after 500 frames. It returns
        // Time.time, so callers compare differences between calls rather than single values.
        int before = go.GetComponent<Damageable>().hitPoints;
        for (int frame = 0; frame < 500 && go.GetComponent<Damageable>().hitPoints == before; frame++)
        {
            Engine.Frame(Level.Step);
        }
        return Time.time;
    }

    [Fact]
    public void ShootSendsTheSelectedProjectileAlongTheCharactersFacing()
    {
        GameObject prefab = Engine.Prefab("projectile");
        Projectile made = prefab.AddComponent<Projectile>();
        (made.speed, made.maxTimeLive) = (50, 1);
        prefab.AddComponent<Rigidbody>();
        PlayerAnim character = new GameObject("girl").AddComponent<PlayerAnim>();
        character.transform.rotation = Quaternion.LookRotation(Vector3.right);
        (character.projectiles, character.selectedProjectile, character.playerType) = (new[] { null, made }, 1, 3);
        character.weaponLocation = new GameObject("weapon").transform;
        character.weaponLocation.position = new Vector3(0, 1, 0);
        character.gameObject.AddComponent<Animator>();
        // A frame runs before Shoot is sent.
        Engine.Frame(0.25f);
        character.gameObject.SendMessage("Shoot");
        Projectile shot = UnityEngine.Object.FindObjectOfType<Projectile>();
        Assert.Equal(3, shot.playerType);
        // The shot spawns at the weapon location, and its velocity is the facing times the speed:
        // right × 50.
        Assert.True(Vector3.Distance(new Vector3(0, 1, 0), shot.transform.position) < 1e-4f);
        Assert.True(Vector3.Distance(Vector3.right * 50, shot.GetComponent<Rigidbody>().velocity) < 1e-4f);
        // With maxTimeLive 1, the shot outlives four 0.25 s frames (1 s) and is gone after the
        // fifth.
        for (int frame = 0; frame < 4; frame++)
        {
            Engine.Frame(0.25f);
        }
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Projectile>());
        Engine.Frame(0.25f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Projectile>());
    }

    [Fact]
    public void ProjectileDamageFollowsTheShootersTable()
    {
        int[] types = { 1, 2, 3, 4, 9 };
        // Rows are shooter types and columns are enemy types, and each entry is the damage taken
        // from a 7-point shot. For example, shooter 1 against enemy 4 deals 5, shooter 2 against
        // enemy 4 deals 0, and shooter 9 or enemy 9 always takes the full 7.
        int[,] expected = { { 1, 4, 7, 5, 7 }, { 1, 4, 7, 0, 7 }, { 1, 4, 7, 0, 7 }, { 1, 4, 7, 0, 7 }, { 7, 7, 7, 7, 7 } };
        for (int p = 0; p < types.Length; p++)
        {
            for (int e = 0; e < types.Length; e++)
            {
                // Resetting for each pair keeps exactly one enemy and one shot in the scene.
                Engine.Reset();
                Enemy1 enemy = Enemy(types[e]);
                Projectile shot = Body<Projectile>("shot", 0, 0.2f);
                (shot.damage, shot.playerType) = (7, types[p]);
                Engine.Frame(0.02f);
                Assert.Equal(100 - expected[p, e], enemy.hitPoints);
            }
        }

        Engine.Reset();
        // Two overlapping enemies hit by one shot with default fields lose one point between them,
        // and the shot is destroyed.
        Enemy1 first = Enemy(1), second = Enemy(1);
        Body<Projectile>("shot", 0, 0.2f);
        Engine.Frame(0.02f);
        Assert.Equal(199, first.hitPoints + second.hitPoints);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Projectile>());
        // A shot at x = 10 touches nothing and stays. A Terrain-tagged sphere placed there
        // destroys it on the next frame.
        Body<Projectile>("shot", 10, 0.2f);
        Engine.Frame(0.02f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Projectile>());
        Body<SphereCollider>("Terrain", 10, 1);
        Engine.Frame(0.02f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Projectile>());
    }

    [Fact]
    public void HitsKillAtZeroAndContactDamageHurtsOnlyPlayersAndTheHouse()
    {
        Enemy1.waveEnemies = new HashSet<GameObject>();
        Enemy1 enemy = Enemy(1);
        Enemy1.waveEnemies.Add(enemy.gameObject);
        // A 99-point hit leaves 1 point, so the enemy stays in the wave.
        enemy.DoHit(99);
        Engine.Frame(0.02f);
        Assert.Single(Enemy1.waveEnemies);
        enemy.HealAll();
        Assert.Equal(100, enemy.hitPoints);
        // The killing hit prints the message and empties the wave at once, but the object is gone
        // only after the next frame.
        Assert.Contains("Destroy enemy", Output(() => enemy.DoHit(100)));
        Assert.Empty(Enemy1.waveEnemies);
        Engine.Frame(0.02f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Enemy1>());

        // The trigger spikes at x = 20 with radius 1 touch all three bodies. The player and house
        // lose 4 each (10 → 6), while the enemy-tagged body keeps 10.
        Body<PlayerDamage>("spikes", 20, 1, true).damage = 4;
        Damageable[] touched = { Body<Damageable>("player", 19, 0.5f), Body<Damageable>("house", 21, 0.5f), Body<Damageable>("enemy", 20, 0.5f) };
        Array.ForEach(touched, d => d.hitPoints = 10);
        Engine.Frame(0.02f);
        Assert.Equal(new[] { 6, 6, 10 }, Array.ConvertAll(touched, d => d.hitPoints));
    }
}
