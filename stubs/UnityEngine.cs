// A stand-in for Unity's UnityEngine, not the engine: only the members that the game's scripts, the
// example and the tests call, with the messages sent as Unity sends them and game time driven by Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // An inactive original stands for a prefab, which Unity keeps out of the scene: its copy wakes up
            GameObject copy = Copy(original, parent);
            copy.SetActive(true);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            // Built inactive, so no message is sent before the whole copy stands
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = false;
            copy.transform.SetParent(parent);
            foreach (Component component in original.components.Where(component => !(component is Transform)))
            {
                // Field values are copied; listeners added at run time are not, as in Unity
                Component clone = copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        field.SetValue(clone, value is UnityEventBase ? Activator.CreateInstance(field.FieldType) : value);
                    }
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform).activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        public static void Destroy(Object original)
        {
            GameObject game_object = (GameObject)original;
            if (game_object.activeInHierarchy)
            {
                game_object.SendActivation(false);
            }
            game_object.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            bool was_active = activeInHierarchy;
            activeSelf = value;
            if (was_active != activeInHierarchy)
            {
                SendActivation(value);
            }
        }

        // Awake (first time) and OnEnable, then Start (first time), or OnDisable, to this object and its active children
        internal void SendActivation(bool active)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            CollectBehaviours(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.SendActivation(active);
            }
            if (active)
            {
                behaviours.ForEach(behaviour => behaviour.SendStart());
            }
        }

        private void CollectBehaviours(List<MonoBehaviour> behaviours)
        {
            behaviours.AddRange(components.OfType<MonoBehaviour>());
            foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf))
            {
                child.gameObject.CollectBehaviours(behaviours);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        // Searches this object and its children, active ones only
        public T GetComponentInChildren<T>()
        {
            T found = gameObject.activeInHierarchy ? gameObject.GetComponent<T>() : default;
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform new_parent)
        {
            parent?.children.Remove(this);
            parent = new_parent;
            new_parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        private static List<(MonoBehaviour behaviour, string method, double due, float rate)> repeating_invokes = new List<(MonoBehaviour, string, double, float)>();
        private bool awoken;
        private bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeating_invokes.Add((this, methodName, Host.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            repeating_invokes.RemoveAll(invoke => invoke.behaviour == this && invoke.method == methodName);
        }

        internal static void RunDueInvokes()
        {
            foreach (var invoke in repeating_invokes.ToArray())
            {
                // Skipping the ones not due yet, or cancelled by an earlier call
                if (invoke.due > Host.time + Host.EPSILON || !repeating_invokes.Remove(invoke))
                {
                    continue;
                }
                repeating_invokes.Add((invoke.behaviour, invoke.method, invoke.due + invoke.rate, invoke.rate));
                invoke.behaviour.Send(invoke.method);
            }
        }

        internal void SendActivation(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send(active ? "OnEnable" : "OnDisable");
        }

        internal void SendStart()
        {
            if (!started)
            {
                started = true;
                Send("Start");
            }
        }

        // Messages are found by name, private ones too, as Unity does
        private void Send(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    // A blank placeholder clip: it has a name and no sound
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    // The speaker: a clip played writes one line
    public class AudioSource : Component
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine($"{gameObject.name} plays {clip.name} at volume {volume}");
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        // Reads the Resources folder copied beside the program; the path has no file extension
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite);
        }
    }

    // The host's side, the stand-in's own and not Unity's: the player loop's time and the keyboard
    public static class Host
    {
        internal const double EPSILON = 1e-6;
        private const double FRAME_TIME = 0.01;
        internal static double time;

        public static void Press(string control)
        {
            InputAction.Press(control);
        }

        public static void Release(string control)
        {
            InputAction.Release(control);
        }

        // Game time goes on a frame at a time: hold interactions first, then due InvokeRepeating calls
        public static void Advance(float seconds)
        {
            for (long frame = (long)Math.Round(seconds / FRAME_TIME); frame > 0; frame--)
            {
                time += FRAME_TIME;
                InputAction.UpdateHolds();
                MonoBehaviour.RunDueInvokes();
            }
        }
    }
}
