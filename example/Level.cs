using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Does the engine's part for one level: builds in code the scene that it would load, and plays it by frames.
/// The house stands at the origin; the characters wait at the spawn point in front of it, facing the start
/// points down the z axis, so that the enemies walk into their line of fire.
/// </summary>
public static class Level
{
    public const float Step = 0.02f;
    public const float ClipEvent = 0.5f;
    static readonly Dictionary<PlayerAnim, float> clips = new Dictionary<PlayerAnim, float>();
    static string hud;

    public static NivelManager Build()
    {
        Engine.Reset();
        clips.Clear();
        hud = null;
        NivelManager manager = new GameObject("manager").AddComponent<NivelManager>();

        var house = new GameObject("house") { tag = "house" };
        House houseHealth = house.AddComponent<House>();
        houseHealth.hitPoints = houseHealth.maxHealth = 50;
        houseHealth.manager = manager;
        house.AddComponent<SphereCollider>().radius = 2;

        Transform spawn = new GameObject("spawn").transform;
        spawn.position = new Vector3(0, 0, 4);

        GameObject projectile = Engine.Prefab("projectile");
        Projectile shot = projectile.AddComponent<Projectile>();
        shot.damage = 10;
        shot.speed = 20;
        shot.maxTimeLive = 3;
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SphereCollider>().radius = 0.2f;

        string[] names = { "dad", "mom", "girl", "kid" };
        var characters = new ThirdPersonCharacter[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var body = new GameObject(names[i]) { tag = "player" };
            body.transform.position = spawn.position;
            characters[i] = body.AddComponent<ThirdPersonCharacter>();
            characters[i].weapon_Sprite = new Sprite { name = names[i] + " weapon" };
            Player player = body.AddComponent<Player>();
            player.hitPoints = player.maxHealth = 100;
            player.manager = manager;
            player.character_Image = new GameObject(names[i] + " portrait").AddComponent<Image>();
            PlayerAnim anim = body.AddComponent<PlayerAnim>();
            anim.projectiles = new[] { shot };
            anim.playerType = i + 1;
            anim.weaponLocation = new GameObject(names[i] + " weapon").transform;
            anim.weaponLocation.position = spawn.position + Vector3.forward * 1.5f;
            player.char_Animator = anim.anim = body.AddComponent<Animator>();
            body.AddComponent<Rigidbody>();
            body.AddComponent<SphereCollider>();
        }

        var enemies = new GameObject[4];
        for (int type = 1; type <= enemies.Length; type++)
        {
            GameObject enemy = Engine.Prefab("enemy" + type);
            enemy.tag = "enemy";
            Enemy1 behaviour = enemy.AddComponent<Enemy1>();
            behaviour.enemyType = type;
            behaviour.hitPoints = behaviour.maxHealth = 10;
            behaviour.damage = 5;
            behaviour.attacking_Time = 1;
            behaviour.can_Attack = true;
            behaviour.house_attacking_Distance = 3;
            behaviour.player_attacking_Distance = 1.5f;
            behaviour.following_Distance = 10;
            enemy.AddComponent<NavMeshAgent>().speed = 2;
            enemy.AddComponent<SphereCollider>();
            SphereCollider detection = enemy.AddComponent<SphereCollider>();
            detection.radius = 3;
            detection.isTrigger = true;
            enemies[type - 1] = enemy;
        }

        CameraMovement camera = new GameObject("camera").AddComponent<CameraMovement>();
        camera.target = characters[0].transform;
        Set(camera, "offsetPosition", new Vector3(0, 3, -6));

        AudioManager audio = new GameObject("audio").AddComponent<AudioManager>();
        audio.sounds = new[] { new Sound { name = "ShootDad", clip = new AudioClip { name = "shoot" }, volumen = 1, pitch = 1 } };

        manager.startPoints = new[] { StartPoint(40), StartPoint(50) };
        manager.enemies = enemies;
        manager.target = house;
        manager.txtHitPoints = new GameObject("player text").AddComponent<Text>();
        manager.txtHitPointsHouse = new GameObject("house text").AddComponent<Text>();
        manager.player = characters[0].GetComponent<Player>();
        manager.house = houseHealth;
        manager.characters = characters;
        manager.spawn_Position = spawn;
        manager.arriving_Distance = 1;
        manager.weapon_Image = new GameObject("weapon image").AddComponent<Image>();
        manager.weapon_Image.sprite = characters[0].weapon_Sprite;
        manager.wavesCount = new[] { 2, 3 };
        manager.camera = camera;
        manager.defeat_Animator = new GameObject("end panel").AddComponent<Animator>();
        return manager;
    }

    static GameObject StartPoint(float distance)
    {
        var point = new GameObject("start point");
        point.transform.position = new Vector3(0, 0, distance);
        return point;
    }

    /// <summary>
    /// Sets a private serialized field, as the engine does from the scene.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Runs frames for that long with those keys held. While a character's Status is 2, its attack clip's
    /// events Shoot and Attack fire every ClipEvent seconds. Prints the HUD texts whenever they change.
    /// </summary>
    public static void Play(NivelManager manager, float seconds, params KeyCode[] keys)
    {
        for (int frame = (int)Math.Round(seconds / Step); frame > 0; frame--)
        {
            Engine.Frame(Step, keys);
            foreach (PlayerAnim character in UnityEngine.Object.FindObjectsOfType<PlayerAnim>())
            {
                clips.TryGetValue(character, out float clip);
                if (character.anim.GetInteger("Status") == 2 && (clip += Step) >= ClipEvent)
                {
                    clip -= ClipEvent;
                    character.gameObject.SendMessage("Shoot");
                    character.gameObject.SendMessage("Attack");
                }
                clips[character] = clip;
            }
            string text = manager.txtHitPoints.text + "  " + manager.txtHitPointsHouse.text;
            if (text != hud)
            {
                hud = text;
                Console.WriteLine($"[{Time.time:F2}] {text}");
            }
        }
    }
}
