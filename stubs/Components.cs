// Stand-in for the Unity engine: the built-in components and assets that the scripts use, and Standard Assets'
// ThirdPersonCharacter. Engine.Frame moves the bodies and agents and sends the colliders' messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public const float fixedDeltaTime = 0.02f;

        public Vector3 velocity;
        public float mass = 1;

        /// <summary>
        /// A force applied over one fixed step.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * (fixedDeltaTime / mass);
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
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        internal Collision(Collider collider)
        {
            this.collider = collider;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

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
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        internal bool hasPath;

        /// <summary>
        /// The agent walks straight there at its speed in each frame's physics step.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    using UnityEngine;

    public class ThirdPersonCharacter : MonoBehaviour
    {
        public Sprite weapon_Sprite;
        Animator m_Animator;
        Rigidbody m_Rigidbody;

        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Takes the Animator and Rigidbody that this character drives.
        /// </summary>
        public void Initialize()
        {
            m_Animator = GetComponent<Animator>();
            m_Rigidbody = GetComponent<Rigidbody>();
        }
    }
}
