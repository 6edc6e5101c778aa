// Stand-in for the game engine (UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement), which
// can't be had here: only the members that the scripts and the start in example/ call. The start
// plays the engine's part: it builds the scene, sets the frame's length and the keys pressed, and
// delivers Awake, Start, Update and OnCollisionEnter through GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Identity;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class GameObject : Object
    {
        /// <summary>The loaded scene's objects; the host clears them when it loads another scene.</summary>
        public static readonly List<GameObject> all = new List<GameObject>();
        public string name;
        public string tag;
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, string tag = "Untagged")
        {
            this.name = name;
            this.tag = tag;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Finds an active object only.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(found => found.active && found.tag == tag);
        }

        /// <summary>Calls the method of that name, private ones included, on each component in turn.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(component, null);
                }
            }
        }
    }

    /// <summary>Held in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> saved = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return saved.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }

        public static void DeleteAll()
        {
            saved.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>The frame's length, set by the host.</summary>
        public static float unscaledDeltaTime;
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }

        /// <summary>Rounds a half to the even number.</summary>
        public static float Round(float f)
        {
            return MathF.Round(f);
        }

        /// <summary>Rounds a half to the even number.</summary>
        public static int RoundToInt(float f)
        {
            return (int)MathF.Round(f);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>The keys first pressed in this frame, set by the host.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>The host's part: drops the old scene's objects and builds the named scene.</summary>
        public static Action<string> sceneLoader;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            active.name = sceneName;
            sceneLoader(sceneName);
        }
    }
}
