// Stand-in for the Unity engine, not Unity's code: the scene's objects, their components and
// messages, and the frame loop that the start drives, done plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of scene objects and assets. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        internal virtual void Kill()
        {
            destroyed = true;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or of the first frame after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>
        /// Copies a GameObject and its components' fields into the scene.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>
        /// Live objects and components in the scene, active ones only.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            GameObject[] live = Engine.scene.Where(go => go.activeInHierarchy).ToArray();
            return live.Concat<Object>(live.SelectMany(go => go.components)).Where(type.IsInstanceOfType).ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the message method of that name, whatever its access, if this script has one.
        /// </summary>
        internal void Call(string method, object value)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is TextMesh)
            {
                AddComponent<Renderer>();
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            active = value;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                script.Call(methodName, value);
            }
        }

        internal override void Kill()
        {
            if (destroyed)
            {
                return;
            }
            SendMessage("OnDestroy");
            base.Kill();
            components.ForEach(c => c.destroyed = true);
            transform.children.ToList().ForEach(child => child.gameObject.Kill());
            Engine.scene.Remove(this);
            transform.SetParent(null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// Sends OnTransformChildrenChanged to the parent that loses this child and to the one that
        /// gains it.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.gameObject.SendMessage("OnTransformChildrenChanged");
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                newParent.gameObject.SendMessage("OnTransformChildrenChanged");
            }
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene's objects and the frame loop that the start runs.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();

        /// <summary>
        /// Set by Application.Quit: Run stops.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// One frame: Start for scripts new to it, Update for active ones, then the destroys due.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour script in live.Where(s => s != null && !s.started))
            {
                script.started = true;
                script.Call("Start", null);
            }
            foreach (MonoBehaviour script in live)
            {
                if (script != null && script.started && script.gameObject.activeInHierarchy)
                {
                    script.Call("Update", null);
                }
            }
            List<(Object target, float time)> due = doomed.Where(d => d.time <= Time.time).ToList();
            doomed.RemoveAll(due.Contains);
            due.ForEach(d => d.target?.Kill());
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end && !quit;)
            {
                Frame();
            }
        }

        /// <summary>
        /// Takes an object out of the scene as a prefab asset: it is not found, started or updated.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            return go;
        }

        /// <summary>
        /// Destroys every object, kept ones too, and clears input and quit: a fresh run.
        /// </summary>
        public static void Reset()
        {
            scene.ToList().ForEach(go => go.Kill());
            doomed.Clear();
            Input.held.Clear();
            Input.EndFrame();
            quit = false;
        }
    }
}
