// Stand-in for the Unity engine: sprites, renderers, camera, animator, particles and audio that record their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        [NonSerialized] Material m_material;
        public Material material { get => m_material ??= new Material(); set => m_material = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                // Ignores rotation and the sprite's pivot offset, unlike Unity's world-space box
                // of the rotated sprite.
                return new Bounds(transform.position, Vector3.Scale(b.size, transform.lossyScale));
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.ActiveSceneComponents<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always maps as orthographic, even when orthographic is false; Unity then projects in
            // perspective.
            var offset = new Vector3((p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, (p.y / pixelHeight * 2 - 1) * orthographicSize, p.z);
            return transform.position + transform.rotation * offset;
        }
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] public string currentState;
        public void Play(string stateName) => currentState = stateName;
        /// <summary>
        /// Unknown names are accepted silently, whereas Unity warns that the parameter does not
        /// exist.
        /// </summary>
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool b) && b;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;
        public void Play() => m_playing = true;
        public void Stop() => m_playing = false;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] public List<AudioClip> playedClips = new List<AudioClip>();
        /// <summary>
        /// Stays true until Stop, even after a non-looping clip would have ended, unlike Unity.
        /// </summary>
        public bool isPlaying => m_playing;
        public void Play() { m_playing = true; playedClips.Add(clip); }
        public void Stop() => m_playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => playedClips.Add(clip);
    }

    public sealed class Canvas : Behaviour { }
}
