// Stand-in for Unity's built-in components and assets (camera, physics, rendering, audio): plain, no output.
// Physics is not simulated: the host delivers trigger and collision messages (Engine.TriggerEnter, GameObject.SendMessage).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // A disabled camera tagged MainCamera can be returned here, while Unity's
                // Camera.main takes only enabled cameras.
                foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
                    if (camera.tag == "MainCamera")
                        return camera;
                return null;
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        public void Sleep()
        {
            velocity = Vector3.zero;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            colors.TryGetValue(name, out value);
            return value;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        public bool playOnAwake = true;
        public bool bypassEffects;
        public bool bypassReverbZones;
        public bool bypassListenerEffects;
        public float spatialBlend;
        public AudioMixerGroup outputAudioMixerGroup;
        // What was played as one-shots (a stand-in's record; nothing is heard).
        public List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            oneShots.Add(clip);
        }

        /// <summary>
        /// Does nothing in this stub; Unity makes a temporary object with an audio source that
        /// plays the clip and then removes it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        /// <summary>
        /// Always reports success here; Unity's SetFloat returns false when the mixer exposes no
        /// parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }

        // The mixer's group of that name, made when first asked for.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.ContainsKey(subPath))
                groups[subPath] = new AudioMixerGroup { name = subPath };
            return new AudioMixerGroup[] { groups[subPath] };
        }
    }
}
