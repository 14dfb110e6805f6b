// Stand-in for the engine's built-in components and assets (UnityEngine): physics bodies and contacts,
// camera, renderer and material, audio (no sound device: sources keep their state), sprites and textures.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Moves by its velocity on each physics step while not kinematic.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public void Sleep() => velocity = Vector3.zero;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Player.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class RenderTexture : Object { }
}
