// Stand-in for the Unity engine (UnityEngine): a plain engine that lets the scripts run on .NET.
// It keeps the scene's objects, sends the messages by name, runs coroutines, box-tests 2D triggers,
// keeps PlayerPrefs and prints what is heard. Nothing is drawn. Engine is the start's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool loading, quit, mouseHeld;
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static string pendingLevel;
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        /// <summary>
        /// Application.LoadLevel's scene is loaded when the next frame begins, after the frame that
        /// asked for it. Load destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
        /// </summary>
        public static void Load(string name)
        {
            foreach (GameObject o in objects.ToArray())
            {
                if (!o.kept && !o.destroyed) Object.Destroy(o);
            }
            int first = objects.Count;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject o in objects.Skip(first).ToArray())
            {
                if (o.activeInHierarchy) o.Activated(true);
            }
        }

        public static void Frame(float seconds)
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            Time.deltaTime = seconds * Time.timeScale;
            Triggers();
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
            }
            foreach (MonoBehaviour b in Live())
            {
                if (b.started && b.gameObject.activeInHierarchy) b.Send("Update");
            }
            foreach (MonoBehaviour b in Live()) b.Tick();
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Triggers()
        {
            List<Collider2D> all = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            // Only entering is reported: pairs that stop overlapping are dropped from touching
            // silently. OnTriggerExit2D and OnTriggerStay2D are never sent, unlike Unity.
            touching.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2) || !Touch(p.Item1, p.Item2));
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && Touch(a, b) && touching.Add(Tuple.Create(a, b)))
                    {
                        a.gameObject.SendToAll("OnTriggerEnter2D", b);
                        b.gameObject.SendToAll("OnTriggerEnter2D", a);
                    }
                }
            }
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 sa = a.transform.localScale, sb = b.transform.localScale;
            // Every Collider2D, polygon included, is tested as an axis-aligned box of size times
            // scale, not by its real shape as in Unity.
            return (a.isTrigger || b.isTrigger)
                && Math.Abs(d.x) * 2 < Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)
                && Math.Abs(d.y) * 2 < Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed() { return destroyed; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed(); }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o)
        {
            // Given a component, this removes the whole GameObject and its children, and at once.
            // Unity's Destroy removes only that component and waits until the end of the frame.
            GameObject g = o as GameObject ?? ((Component)o).gameObject;
            foreach (GameObject x in Engine.objects.Where(x => x.transform.IsUnder(g.transform)).ToArray())
            {
                if (x.activeInHierarchy) x.Activated(false);
                x.destroyed = true;
                Engine.objects.Remove(x);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o as GameObject ?? ((Component)o).gameObject).kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject from = original as GameObject;
            GameObject g = new GameObject(from.name + "(Clone)");
            g.tag = from.tag;
            g.activeSelf = from.activeSelf;
            g.transform.localPosition = from.transform.localPosition;
            g.transform.localScale = from.transform.localScale;
            // Only the object's own components are copied: children are not cloned and the clone
            // has no parent. Unity's Instantiate copies the whole hierarchy.
            foreach (Component c in from.components.Where(c => !(c is Transform))) c.CopyTo(g);
            if (g.activeInHierarchy) g.Activated(true);
            return g as T;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool activeSelf = true, kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            GameObject[] tree = Engine.objects.Where(o => o.transform.IsUnder(transform)).ToArray();
            bool[] was = tree.Select(o => o.activeInHierarchy).ToArray();
            activeSelf = value;
            for (int i = 0; i < tree.Length; i++)
            {
                if (!Engine.loading && was[i] != tree[i].activeInHierarchy) tree[i].Activated(!was[i]);
            }
        }

        internal void Activated(bool on)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (on) b.Enable();
                else { b.Send("OnDisable"); b.routines.Clear(); }
            }
        }

        internal void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Send(message, arg);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !Engine.loading && activeInHierarchy) b.Enable();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        internal override bool IsDestroyed() { return gameObject.destroyed; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched as well. Unity's GetComponentInChildren without
            // includeInactive skips inactive objects.
            return Engine.objects.Where(o => o.transform.IsUnder(transform))
                .OrderBy(o => o == gameObject ? 0 : 1).SelectMany(o => o.components.OfType<T>()).FirstOrDefault();
        }

        internal void CopyTo(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) { b.awoken = b.started = false; b.routines = new List<IEnumerator>(); }
            g.components.Add(c);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal bool awoken, started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        internal void Send(string message, params object[] args)
        {
            Tuple<Type, string> key = Tuple.Create(GetType(), message);
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                messages[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal void Enable()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (gameObject.activeInHierarchy) Send("OnEnable");
        }

        /// <summary>
        /// Runs to the first yield now; the rest is resumed by Tick after each frame's Updates.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            Step(routine);
        }

        void Step(IEnumerator routine)
        {
            if (!routine.MoveNext()) routines.Remove(routine);
        }

        internal void Tick()
        {
            foreach (IEnumerator r in routines.ToArray())
            {
                WaitForSeconds wait = r.Current as WaitForSeconds;
                if (wait != null) wait.seconds -= Time.deltaTime;
                if (routines.Contains(r) && (wait == null || wait.seconds <= 0)) Step(r);
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the parent's position plus the local one. The parent's scale and
            // rotation are ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 translation) { position = position + translation; }

        internal bool IsUnder(Transform t)
        {
            return ReferenceEquals(this, t) || (parent != null && parent.IsUnder(t));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f;
        }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    /// <summary>
    /// Kept in memory; the start loads them from and saves them to a text file, as a device keeps them.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Load(string file)
        {
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] kv = line.Split('\t');
                values[kv[0]] = int.Parse(kv[1]);
            }
        }

        public static void Save(string file)
        {
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// The button number is ignored and any press counts, unlike Unity, where 0, 1 and 2 are
        /// separate buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return Engine.mouseHeld; }
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }

        public static void LoadLevel(string name)
        {
            Console.WriteLine("Application.LoadLevel " + name);
            Engine.pendingLevel = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        /// <summary>
        /// A file under Resources/ beside the program stands for an AudioClip of its name.
        /// </summary>
        public static Object Load(string path)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path)) ? new AudioClip { name = path } : null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool playOnAwake, loop;
        public AudioClip clip;

        public void Play() { Console.WriteLine("♪ " + clip.name + (loop ? " (loop)" : "") + " volume " + volume); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("♪ " + clip.name + " volume " + volume); }
        /// <summary>
        /// Stop does nothing here, while Unity's Stop halts the playing clip.
        /// </summary>
        public void Stop() { }
    }

    public class Camera : Behaviour { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>Width and height of the box the stand-in tests for overlaps.</summary>
        public Vector3 size = new Vector3(1, 1, 0);
    }

    public class PolygonCollider2D : Collider2D { }

    public class BoxCollider : Component
    {
        public bool isTrigger;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
