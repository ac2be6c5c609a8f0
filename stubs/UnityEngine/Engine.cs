// A stand-in for the Unity engine, not the engine: the scene's objects, their components and the
// frame that the game's scripts run in, with only what the scripts and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null and is false, as the scripts expect.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        /// <summary>
        /// Clones the object with its children and components, their fields copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy(null);
            Engine.Wake();
            return copy;
        }

        /// <summary>
        /// The object and its children go at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity, which calls
            // them when activation changes.
            activeSelf = value;
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        /// <summary>
        /// The component wakes with the scene, or with the copy that Instantiate makes.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            // Unity runs Awake inside AddComponent on an active object. Here Awake waits in
            // awaking until the next Load or Instantiate, so a component added during a frame gets
            // it only then.
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here, defined or not, whereas Unity throws
            // for a tag that is not defined.
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components)
            {
                Component mine = copy.AddComponent(c.GetType());
                // Field values are copied as they are, so a reference to another object of the
                // copied tree still points into the original, whereas Unity repoints such
                // references to the clone.
                foreach (FieldInfo f in Engine.Fields(c.GetType()))
                    f.SetValue(mine, f.GetValue(c));
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.awaking.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

    }

    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Vector3 position
        {
            // There is no rotation or scale: world position is just the sum of local offsets up
            // the parents.
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position; children follow their parent from then on.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield; the rest runs in the frames, after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            new Engine.Routine { owner = this, steps = routine }.Next();
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Later(methodName, time));
        }

        private IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// The engine's part: the running scene, the scene builders that the host registers, and the
    /// frame. A prefab is an object taken out of the running scene, until Instantiate copies it in.
    /// </summary>
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> awaking = new List<Component>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string loading;
        private static int frames;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static float now
        {
            get { return frames * Time.deltaTime; }
        }

        public static void Load(string scene)
        {
            Console.WriteLine("Loading scene " + scene);
            objects.ToList().ForEach(Remove);
            routines.Clear();
            touching.Clear();
            scenes[scene]();
            Wake();
        }

        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree())
                objects.Remove(g);
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, trigger enters, network messages, Update, due coroutines
        /// and Invokes, OnGUI, the destroys, and last a scene load if one was asked.
        /// </summary>
        public static void Step()
        {
            frames++;
            List<Component> live = Live().SelectMany(g => g.components).ToList();
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs once a frame here, where Unity runs it on its own fixed timestep,
            // zero or more times a frame.
            Broadcast(live, "FixedUpdate");
            Triggers(live.OfType<Collider2D>().ToList());
            NetworkServer.Dispatch();
            Broadcast(live, "Update");
            foreach (Routine r in routines.ToList())
                if (r.due <= now + 0.001f)
                    r.Next();
            GUI.drawn.Clear();
            Broadcast(live, "OnGUI");
            Input.down.Clear();
            foreach (GameObject g in destroying.ToList())
            {
                g.transform.parent?.children.Remove(g.transform);
                g.Tree().ToList().ForEach(Remove);
            }
            destroying.Clear();
            if (loading != null)
            {
                string scene = loading;
                loading = null;
                Load(scene);
            }
        }

        /// <summary>
        /// The renderer's plain stand-in: each active sprite, each text, the GUI of the last frame
        /// and the clip that each audio source plays.
        /// </summary>
        public static void Show()
        {
            foreach (GameObject g in Live())
                foreach (Component c in g.components)
                {
                    if (c is SpriteRenderer s && s.sprite != null)
                        Console.WriteLine("sprite " + g.name + ": " + s.sprite.name + " " + s.color + " at " + g.transform.position);
                    else if (c is Text t)
                        Console.WriteLine("text " + g.name + ": " + t.text);
                    else if (c is AudioSource a && a.isPlaying)
                        Console.WriteLine("audio " + g.name + ": " + a.clip.name);
                }
            GUI.drawn.ForEach(Console.WriteLine);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        internal static void Wake()
        {
            List<Component> woken = awaking.ToList();
            awaking.Clear();
            foreach (Component c in woken.Where(c => objects.Contains(c.gameObject)))
                Send(c, "Awake");
        }

        /// <summary>
        /// Calls the method of that name, private ones too, if the component has one; an exception
        /// is printed and the frame goes on.
        /// </summary>
        internal static void Send(Component target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                Try(() => m.Invoke(target, args));
        }

        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }

        private static void Broadcast(List<Component> live, string method)
        {
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                    Send(b, method);
        }

        /// <summary>
        /// When two colliders start to overlap, OnTriggerEnter2D goes to the components of both.
        /// </summary>
        private static void Triggers(List<Collider2D> colliders)
        {
            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any two overlapping colliders on different objects count, with no isTrigger
                    // or Rigidbody2D check, unlike Unity. There is no OnTriggerStay2D or
                    // OnTriggerExit2D either.
                    if (a.gameObject == b.gameObject || !Collider2D.Overlap(a, b))
                        continue;
                    overlapping.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    a.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter2D", b));
                    b.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter2D", a));
                }
            touching = overlapping;
        }

        private static void Remove(GameObject g)
        {
            g.destroyed = g.transform.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal float due;

            internal void Next()
            {
                bool more = false;
                routines.Remove(this);
                // Only destruction stops a routine here; Unity also stops a behaviour's coroutines
                // when its object is deactivated.
                if (!owner.destroyed)
                    Try(() => more = steps.MoveNext());
                if (!more)
                    return;
                due = now + ((steps.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(this);
            }
        }
    }
}
