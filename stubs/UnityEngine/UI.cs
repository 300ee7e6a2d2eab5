// Stand-in for the Unity engine: the UI types, UnityEvent, scenes and the EventSystem's click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true, maskable = true;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;

        public void SetValueWithoutNotify(float input) => value = input;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The host's click on the button named name: it reaches onClick only when the button
        /// is active and interactable.</summary>
        public static bool Click(string name)
        {
            Button button = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null || !button.enabled || !button.interactable)
                return false;
            button.onClick.Invoke();
            return true;
        }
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
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int pending = -1;
        static Scene active;

        /// <summary>The host's build settings: a build index, its scene's name and the code that builds it.</summary>
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            int index = pending;
            pending = -1;
            if (index < 0)
                return;
            if (!scenes.TryGetValue(index, out var scene))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            active = new Scene { name = scene.name };
            Engine.Load(scene.build, "scene " + index + " " + scene.name);
        }
    }
}
