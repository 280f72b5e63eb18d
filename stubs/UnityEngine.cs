// Stand-in for the Unity engine (not rebuilt): the members the scripts, the example and the tests call,
// and Engine, a small player loop that builds each scene through a hook and runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 16;
        public static Action<int> Build;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static string[] steps = { "Awake", "Start", "Update", "LateUpdate" };
        internal static float time;
        static int loads;

        public static void Load(int scene)
        {
            objects.Clear();
            invokes.Clear();
            Application.loadedLevel = scene;
            loads++;
            Build(scene);
        }

        // One frame: Awake and Start once, Update, LateUpdate, then due Invokes; a scene loaded meanwhile runs the rest of it.
        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            while (!Frame())
            {
            }
        }

        static bool Frame()
        {
            int load = loads;
            for (int i = 0; i < steps.Length; i++)
            {
                foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b.stage == Math.Min(i, 2)))
                {
                    b.stage = Math.Min(i + 1, 2);
                    Call(b, steps[i], null);
                    if (load != loads)
                    {
                        return false;
                    }
                }
            }
            foreach (var due in invokes.Where(v => v.time <= time).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method, null);
                if (load != loads)
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool Call(object target, string name, object value)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            return method != null;
        }
    }

    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag; unlike Unity, it calls no OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        /// <summary>
        /// A message that no component receives throws here, where Unity only logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                received |= Engine.Call(component, methodName, value);
            }
            if (!received)
            {
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field: moving a parent leaves its children's positions unchanged, unlike Unity,
        /// where children move with it.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal int stage;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(v => v.target == this && v.method == methodName);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public class Renderer : Component
    {
        public Material[] materials;
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets.GetValueOrDefault(name);
        }
    }

    public class Sprite : Object
    {
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds ints in memory only, so values last only as long as the process; Unity writes them
        /// to storage.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.Load(index);
        }

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once inside the call, clearing the current objects, as LoadLevel does here;
        /// Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
