// Stand-in for the Unity engine (UnityEngine): the few types and members that the scripts in src/ use,
// and Engine, a small frame loop that the host drives in place of the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject original works here and the rotation is ignored; Unity's Instantiate
        /// also accepts a component and applies the rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject prefab = original as GameObject;
            GameObject copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            copy.transform.position = position;
            foreach (Component c in prefab.components)
            {
                copy.components.Add(c.CopyFor(copy));
            }
            Engine.Add(copy);
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once, while Unity destroys the object only after the current
            // frame's updates.
            Engine.Remove(obj as GameObject);
        }

        public static void Destroy(Object obj, float t)
        {
            GameObject go = obj as GameObject;
            Engine.Schedule(t, go, () => Engine.Remove(go));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject).kept = true;
        }
    }

    public class Transform
    {
        /// <summary>
        /// position and localPosition are separate fields that never affect each other, unlike
        /// Unity, where localPosition is relative to the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();
        internal bool inPlay;
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>
        /// Looks only at the object itself, while Unity also searches its children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component CopyFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(time, gameObject, () => Engine.Call(this, methodName, null));
        }
    }

    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public bool isKinematic;
    }

    public class Collider2D : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
            Console.WriteLine(gameObject.name + " plays its " + name + " animation");
        }
    }

    public class AudioSource : Component
    {
        public void Play()
        {
            Console.WriteLine(gameObject.name + " makes its landing sound");
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine(gameObject.name + " puffs dust");
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tapped;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void LoadLevel(int index)
        {
            foreach (GameObject go in Engine.inPlay.Where(o => !o.kept).ToList())
            {
                Engine.Remove(go);
            }
            Engine.scenes[index]();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs are kept as key=value lines in a file in the working directory, and only ints are
        /// supported; Unity stores them per platform and also has floats and strings.
        /// </summary>
        const string FilePath = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Play Games: player signed in");
            callback(true);
        }
    }

    /// <summary>
    /// The engine's social API, standing in for the Play Games service: it keeps this run's
    /// achievements and scores.
    /// </summary>
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static Dictionary<string, double> achievements = new Dictionary<string, double>();
        public static List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(new KeyValuePair<string, long>(board, score));
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements:");
            foreach (KeyValuePair<string, double> a in achievements)
            {
                Console.WriteLine("  " + a.Key + ": " + a.Value);
            }
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboard:");
            foreach (KeyValuePair<string, long> s in scores.OrderByDescending(s => s.Value))
            {
                Console.WriteLine("  " + s.Key + ": " + s.Value);
            }
        }
    }

    /// <summary>
    /// The engine's part, for the host: objects in play, scene builders, timed calls and the frame loop.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static double time;
        public static List<GameObject> inPlay = new List<GameObject>();
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool tapped;
        static List<(double due, GameObject owner, Action action)> timers = new List<(double, GameObject, Action)>();

        /// <summary>Puts an object in play; its scripts get Awake at once and Start before their first frame.</summary>
        public static void Add(GameObject go)
        {
            go.inPlay = true;
            inPlay.Add(go);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.inPlay)
                {
                    Call(mb, "Awake", null);
                }
            }
        }

        internal static void Remove(GameObject go)
        {
            go.inPlay = false;
            inPlay.Remove(go);
        }

        internal static void Schedule(float seconds, GameObject owner, Action action)
        {
            timers.Add((time + seconds, owner, action));
        }

        internal static void Call(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && mb.gameObject.inPlay)
            {
                try
                {
                    m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
                catch (TargetInvocationException e)
                {
                    // As in the engine, a script's exception is logged and the frame goes on.
                    Console.WriteLine(e.InnerException);
                }
            }
        }

        static void Each(string method)
        {
            foreach (GameObject go in inPlay.ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (method == "Start")
                    {
                        if (mb.started)
                        {
                            continue;
                        }
                        mb.started = true;
                    }
                    Call(mb, method, null);
                }
            }
        }

        /// <summary>Sends a message by name to the scripts of an object, as physics, buttons and the app's end do.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            Each("Start");
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                Call(mb, message, arg);
            }
        }

        /// <summary>One frame of 1/60 s: FixedUpdate, a physics step, Update, then what falls due.</summary>
        public static void Frame()
        {
            Each("Start");
            time += FrameTime;
            // One FixedUpdate per frame, while Unity may run none or several per frame depending
            // on its fixed timestep.
            Each("FixedUpdate");
            foreach (Rigidbody2D rb in inPlay.ToList().Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
            {
                if (!rb.isKinematic && rb.constraints != RigidbodyConstraints2D.FreezeAll)
                {
                    // Gravity is a fixed 9.81 on y with no gravity scale or collisions; Unity's
                    // physics also resolves contacts, which here arrive only through Send.
                    rb.velocity.y -= 9.81f * FrameTime;
                    rb.transform.Translate(rb.velocity.x * FrameTime, rb.velocity.y * FrameTime, 0);
                }
            }
            Each("Update");
            tapped = false;
            while (true)
            {
                var due = timers.Where(t => t.due <= time + 1e-4).OrderBy(t => t.due).FirstOrDefault();
                if (due.action == null)
                {
                    break;
                }
                timers.Remove(due);
                if (due.owner.inPlay)
                {
                    due.action();
                }
            }
        }

        public static void Tap()
        {
            tapped = true;
            Frame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }
    }
}
