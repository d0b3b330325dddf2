// Stand-in for the engine's built-in components that have no renderer or physics simulation here:
// colliders with boxes for Linecast/Raycast, contacts delivered by the host, Rigidbody, Camera,
// renderers and materials (values kept), Animator (records triggers and bools, reports the state
// the host set), ParticleSystem, TextMesh, AudioSource (time advances while playing) and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2f; } }
        public Vector3 max { get { return center + size / 2f; } }
        public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// Ignores rotation, so a turned box keeps its unrotated extent, while the engine's bounds
        /// enclose the rotated box.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        /// <summary>True when the segment crosses the box of an active collider on a layer in the mask
        /// (as in the engine, a collider the segment starts inside is not hit).</summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.bounds.Contains(start)) continue;
                if (SegmentHitsBox(start, end, c.bounds)) return true;
            }
            return false;
        }

        internal static bool SegmentHitsBox(Vector3 start, Vector3 end, Bounds box)
        {
            float t0 = 0f, t1 = 1f;
            Vector3 d = end - start, min = box.min, max = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f) { if (start[i] < min[i] || start[i] > max[i]) return false; continue; }
                float a = (min[i] - start[i]) / d[i], b = (max[i] - start[i]) / d[i];
                if (a > b) { float t = a; a = b; b = t; }
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            return true;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public bool OverlapPoint(Vector2 p)
        {
            Vector3 c = transform.TransformPoint(offset);
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            return Math.Abs(p.x - c.x) <= Math.Abs(s.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(s.y) / 2f;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>A ray of zero direction hits the active colliders whose box holds the origin.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = ~0)
        {
            int n = 0;
            Vector2 step = direction.normalized * 0.01f;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (n >= results.Length) break;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 p = origin;
                // Walks the ray in 0.01 steps for at most 100 units, so a collider thinner than a
                // step can be missed and a farther one is never hit, where the engine casts
                // exactly.
                for (float walked = 0f; walked <= Math.Min(distance, 100f); walked += 0.01f, p += step)
                {
                    if (c.OverlapPoint(p)) { results[n++] = new RaycastHit2D { collider = c }; break; }
                    if (step == Vector2.zero) break;
                }
            }
            return n;
        }
    }


    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Orthographic mapping of the screen onto the camera's view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Ignores the camera's rotation and any perspective, while the engine uses the
            // camera's full projection.
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }

    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Texture : Object { }
    /// <summary>
    /// Width and height are ignored, and Sprite.Create returns an empty sprite, so neither holds
    /// pixels or a size as in the engine.
    /// </summary>
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>The shared material; reading material gives this renderer its own copy, as the engine does.</summary>
        public Material sharedMaterial { get { return mat; } set { mat = value; } }
        /// <summary>
        /// Returns and sets the same object as sharedMaterial, with no copy for this renderer,
        /// unlike the engine, which makes one on first read.
        /// </summary>
        public Material material { get { return mat; } set { mat = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger and bool call, in order, for the host and tests to read.</summary>
        public readonly List<string> Records = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>The state GetCurrentAnimatorStateInfo reports; the host sets it.</summary>
        public string CurrentState { get; set; } = "";
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); Records.Add("trigger " + name); }
        public void ResetTrigger(string name) { triggers.Remove(name); Records.Add("reset " + name); }
        public void SetBool(string name, bool value) { bools[name] = value; Records.Add("bool " + name + " " + value); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = CurrentState }; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty, so nothing is emitted, while the engine starts the system.
        /// </summary>
        public void Play() { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour, IFrameUpdate
    {
        float position;
        bool paused;
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get { return position; } set { position = Mathf.Clamp(value, 0f, clip != null ? clip.length : 0f); } }

        void Awake() { if (playOnAwake) Play(); }
        public void Play() { if (clip == null) return; if (!paused) position = 0f; paused = false; isPlaying = true; }
        /// <summary>
        /// Does nothing, where the engine plays the given clip once alongside the current one.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        public void Pause() { if (isPlaying) { paused = true; isPlaying = false; } }
        public void UnPause() { if (paused) { paused = false; isPlaying = true; } }
        public void Stop() { isPlaying = false; paused = false; position = 0f; }

        void IFrameUpdate.FrameUpdate()
        {
            if (!isPlaying || clip == null || !isActiveAndEnabled) return;
            position += Time.unscaledDeltaTime * pitch;
            if (position < clip.length) return;
            if (loop) position %= Math.Max(clip.length, 1e-3f);
            else { position = 0f; isPlaying = false; }
        }
    }
}
