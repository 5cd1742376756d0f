// Stand-in for the Unity engine (UnityEngine.dll): audio, animation, materials, renderers,
// particles and collisions. What a player would hear or see is printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop here, unlike Unity, where it turns false once the clip ends.
            isPlaying = true;
            Host.Print("Playing: " + (clip == null ? "nothing" : clip.name) + " on " + name);
        }

        public void Stop()
        {
            if (isPlaying) Host.Print("Stopped: " + name);
            isPlaying = false;
        }
    }

    /// <summary>Plays no clips: a trigger is printed.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Host.Print(this.name + ": " + name); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Color color = new Color(1f, 1f, 1f, 1f);
        public Vector2 mainTextureOffset;

        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

        public Vector2 GetTextureScale(string propertyName)
        {
            return scales.TryGetValue(propertyName, out Vector2 s) ? s : new Vector2(1f, 1f);
        }
    }

    public class Renderer : Component
    {
        Material instance;

        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>The renderer's own material instance.</summary>
        public Material material
        {
            // A new blank material is made here; Unity copies the renderer's shared material.
            get { return instance ?? (instance = new Material { name = name + " (Instance)" }); }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class Sprite : Object { }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 velocity;
        }

        Particle[] particles = new Particle[0];
        float playback = 1f;

        public float startSpeed;

        /// <summary>Printed when it changes.</summary>
        public float playbackSpeed
        {
            get { return playback; }
            set
            {
                if (playback != value) Host.Print(name + ": playback " + value);
                playback = value;
            }
        }
        public bool isPlaying { get; private set; } = true;

        public int particleCount { get { return particles.Length; } }

        public int GetParticles(Particle[] buffer)
        {
            int n = System.Math.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            System.Array.Copy(buffer, particles, size);
        }

        public void Stop() { isPlaying = false; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other) { gameObject = other; }
    }
}
