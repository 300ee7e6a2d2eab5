// Stand-in for the Unity engine: the built-in components the game uses. Nothing is rendered; what a
// player would hear is a printed line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, on a 1920 x 1080 screen.</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The screen is fixed at 1920 x 1080 pixels for every conversion below, whereas Unity uses
        /// the size of the actual screen or game view.
        /// </summary>
        const float Width = 1920, Height = 1080;
        public float orthographicSize = 5;

        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Unit => 2 * orthographicSize / Height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Width / 2) * Unit, c.y + (position.y - Height / 2) * Unit, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / Unit + Width / 2, (position.y - c.y) / Unit + Height / 2, position.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Width, position.y / Height, position.z);
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public sealed class SpriteRenderer : Component
    {
        Material own;
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;

        /// <summary>The renderer's own copy.</summary>
        public Material material => own ??= new Material();
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public sealed class Canvas : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        public AudioClip clip;
        public float volume = 1, pitch = 1;

        /// <summary>
        /// Whether the source is playing comes from the clip's length alone, so pitch has no effect
        /// here, whereas in Unity a pitch of 2 ends the clip in half the time.
        /// </summary>
        public bool isPlaying => clip != null && Time.time < startedAt + clip.length;

        public void Play()
        {
            startedAt = Time.time;
            Debug.Log("play " + (clip != null ? clip.name : name) + " volume " + volume.ToString("0.##", CultureInfo.InvariantCulture));
        }

        public void Stop() => startedAt = float.NegativeInfinity;
    }

    /// <summary>Bools only. A scene's animation events are actions attached to a bool: when it turns
    /// true, the action runs after the clip's length.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<(string parameter, float delay, Action action)> events = new List<(string, float, Action)>();

        public IEnumerable<string> trueBools => bools.Where(b => b.Value).Select(b => b.Key);

        public void AddEvent(string parameter, float delay, Action action) => events.Add((parameter, delay, action));

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was)
                foreach (var e in events.Where(e => e.parameter == name))
                    Engine.Schedule(this, name, e.delay, 0, e.action);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The host's finger is the one touch; Unity's simulated mouse follows it, as on a phone.</summary>
    public static class Input
    {
        static Touch[] current = new Touch[0];
        static GameObject pressed;

        /// <summary>Set by the host before each frame: the finger, or null when none is down.</summary>
        public static Touch? finger;

        public static Touch[] touches => current;
        public static Vector3 mousePosition { get; private set; }

        public static Touch GetTouch(int index) => current[index];
        public static bool GetMouseButtonDown(int button) => Phase(button) == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => Phase(button) == TouchPhase.Ended;
        public static bool GetMouseButton(int button) => Phase(button) is TouchPhase p && p != TouchPhase.Ended;

        static TouchPhase? Phase(int button) => button == 0 && current.Length > 0 ? current[0].phase : null;

        /// <summary>The finger becomes this frame's touch; OnMouseDown goes to the object under it at the
        /// press, OnMouseDrag while held, OnMouseUp at the release.</summary>
        internal static void NextFrame()
        {
            current = finger.HasValue ? new[] { finger.Value } : new Touch[0];
            if (current.Length == 0)
                return;
            mousePosition = current[0].position;
            if (current[0].phase == TouchPhase.Began)
            {
                Camera camera = Camera.main;
                pressed = camera ? Physics2D.Raycast(camera.ScreenToWorldPoint(mousePosition), Vector2.zero).collider?.gameObject : null;
                if (pressed)
                    Engine.SendAll(pressed, "OnMouseDown");
            }
            else if (current[0].phase == TouchPhase.Ended)
            {
                if (pressed)
                    Engine.SendAll(pressed, "OnMouseUp");
                pressed = null;
            }
            else if (pressed)
                Engine.SendAll(pressed, "OnMouseDrag");
        }
    }
}
