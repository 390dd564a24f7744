// Stand-in for the Unity engine: the built-in components and assets that the scripts use. Engine.Frame moves
// the bodies and sends the colliders' messages.
using System.Collections.Generic;

namespace UnityEngine;

public enum ForceMode
{
    Force,
    VelocityChange
}

public class Rigidbody : Component
{
    public const float fixedDeltaTime = 0.02f;

    public Vector3 velocity;
    public float mass = 1;

    /// <summary>
    /// A force applied over one fixed step, or with VelocityChange a change of velocity at once.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        velocity += mode == ForceMode.VelocityChange ? force : force * (fixedDeltaTime / mass);
    }
}

public class Collider : Component
{
    public bool isTrigger;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

public class Collision
{
    internal Collision(Collider collider)
    {
        this.collider = collider;
    }

    public Collider collider { get; }
    public GameObject gameObject => collider.gameObject;
}

public class Animator : Component
{
    readonly Dictionary<string, int> integers = new Dictionary<string, int>();

    public int GetInteger(string name) => integers.GetValueOrDefault(name);

    public void SetInteger(string name, int value)
    {
        integers[name] = value;
    }
}

public class AudioClip : Object
{
}

public class Sprite : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1;
    public float pitch = 1;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }
}
