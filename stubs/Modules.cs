// Stand-in for the Unity engine's modules (navigation, UI, scenes) and for Standard Assets' ThirdPersonCharacter,
// with only the members that the scripts use.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        internal bool hasPath;

        /// <summary>
        /// Engine.Frame walks the agent straight there at its speed.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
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

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>
        /// The objects of the scene are gone, and the named scene is the active one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.scene.Clear();
            Engine.coroutines.Clear();
            active.name = sceneName;
        }

        public static Scene GetActiveScene() => active;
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
