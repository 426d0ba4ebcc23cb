// Stand-ins for UnityEngine's built-in components that the game touches: AudioSource (prints what
// it plays), ParticleSystem, MeshRenderer with its Material, and Camera.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] play " + clip?.name);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("[sound] pause " + clip?.name);
        }
    }

    /// <summary>
    /// Plays from creation, as an effect set to play on awake.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class Material
    {
        public Color color = Color.white;
    }

    public sealed class MeshRenderer : Component
    {
        public Material material { get; } = new Material();
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }
}
