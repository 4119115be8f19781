// Stand-in for Unity's built-in components and assets: audio, colliders, physics queries, cameras, renderers, particles, textures, webcams, and UnityEngine.EventSystems' pointer types.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip(name, lengthSamples / (float)frequency);
    }

    // No device: a sound that starts prints one line with its clip's name.
    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1, pitch = 1, spatialBlend = 1;

        /// <summary>
        /// The clip counts as playing for its length in the host's real time, with pitch left out,
        /// whereas in Unity a higher or lower pitch shortens or lengthens playback.
        /// </summary>
        public bool isPlaying => playing && clip && (loop || Time.realtime - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.realtime;
            Announce(clip, loop ? " (loop)" : "");
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => Announce(clip, "");

        void Announce(AudioClip sound, string suffix)
        {
            if (!sound)
                Debug.LogWarning("PlayOneShot was called with a null AudioClip");
            else if (!mute)
                Console.WriteLine("sound: " + sound.name + suffix);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // Hits active box colliders, as axis-aligned boxes.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                if (!box.enabled)
                    continue;
                var c = box.transform.position + box.center;
                // Because near starts at 0, an origin inside a box hits at the origin itself;
                // Unity's Raycast does not detect a collider that contains the origin, and it also
                // scales and turns the box with its transform, which this ignores.
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = Axis(origin, i), dir = Axis(d, i), lo = Axis(c, i) - Axis(box.size, i) / 2, hi = lo + Axis(box.size, i);
                    if (MathF.Abs(dir) < 1e-6f)
                    {
                        if (o < lo || o > hi)
                            far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far)
                {
                    best = near;
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + d * near };
                }
            }
            return hit;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    // No simulation of particles: time tells how far the system has been advanced.
    public class ParticleSystem : Component
    {
        public float time;

        public void Simulate(float t, bool withChildren, bool restart) => time = (restart ? 0 : time) + t;
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public struct Color32
    {
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // No device: the host lists the cameras, and playing or stopping one prints its name.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get; internal set; } = new WebCamDevice[0];
        public string deviceName;
        public bool isPlaying { get; private set; }

        // No name: the first device.
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) => this.deviceName = deviceName ?? devices.FirstOrDefault().name;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("webcam: " + (deviceName ?? "none") + " playing");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("webcam: " + (deviceName ?? "none") + " stopped");
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
