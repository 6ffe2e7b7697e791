// A plain stand-in of the Unity engine, written from the game's calls: objects, components,
// messages, invokes, destroys, scene loads and the frame loop that the host drives. No rendering,
// no editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object tests false and equal to null.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be copied. Its components are cloned member by member and its
        /// children are not copied, whereas Unity clones the whole hierarchy and also applies the
        /// rotation, which is ignored here.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            foreach (var c in source.components.Skip(1))
                copy.Add((Component)c.MemberwiseClone());
            copy.transform.position = position;
            Engine.Enable(copy, true);
            return copy as T;
        }

        /// <summary>
        /// A component passed here makes the cast throw, whereas Unity destroys just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add(((GameObject)obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var before = Tree().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (var g in Tree())
                if (before.Contains(g) != g.activeInHierarchy)
                    Engine.Enable(g, g.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this).ToList();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        // A child's place is mirrored with its parent's scale, as Flip expects of the checks.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.localScale);
            set
            {
                var d = parent == null ? value : value - parent.position;
                localPosition = parent == null ? d : new Vector3(d.x / parent.localScale.x, d.y / parent.localScale.y, d.z);
            }
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Messages are found by name, private ones too, as the engine does.
        internal void Send(string message, object arg = null)
        {
            if (!methods.TryGetValue((GetType(), message), out var m))
                methods[(GetType(), message)] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception thrown by a message escapes and ends the whole frame, unlike Unity,
            // which logs it and carries on with the other scripts.
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time, 0f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add((this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
    }

    /// <summary>
    /// The host's handle on the engine: it lays out scene n with scenes[n] and calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static Action[] scenes;
        internal static readonly List<(MonoBehaviour target, string method, float due, float every)> invokes = new List<(MonoBehaviour, string, float, float)>();
        internal static readonly List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();
        internal static int sceneToLoad = -1;
        static bool loading;

        /// <summary>
        /// Exactly one FixedUpdate and one physics step run per frame while timeScale is above
        /// zero, unlike Unity, where the number of fixed steps per frame varies.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Broadcast("Update");
            for (int i; (i = invokes.FindIndex(c => c.due <= Time.time + 1e-4f)) >= 0;)
            {
                var c = invokes[i];
                invokes.RemoveAt(i);
                if (c.every > 0) invokes.Add((c.target, c.method, c.due + c.every, c.every));
                if (c.target) c.target.Send(c.method);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            Input.down.Clear();
            if (sceneToLoad >= 0) Load();
        }

        static void Load()
        {
            objects.ToList().ForEach(Kill);
            invokes.Clear();
            destroys.Clear();
            loading = true;
            scenes[sceneToLoad]();
            loading = false;
            sceneToLoad = -1;
            foreach (var g in objects.ToList())
                if (g.activeInHierarchy) Enable(g, true);
        }

        /// <summary>
        /// Destroyed scripts get no OnDisable or OnDestroy, unlike Unity, which sends both.
        /// </summary>
        static void Kill(GameObject g)
        {
            foreach (var o in g.Tree())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
        }

        // Awake comes the first time an object is on, then OnEnable; OnDisable when it goes off.
        internal static void Enable(GameObject g, bool on)
        {
            if (loading) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !b.awake)
                {
                    b.awake = true;
                    b.Send("Awake");
                }
                b.Send(on ? "OnEnable" : "OnDisable");
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                b.Send(message);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The swap happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
