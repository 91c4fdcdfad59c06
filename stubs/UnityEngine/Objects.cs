// A plain stand-in for the Unity engine, not Unity itself: objects, components, the frame step and the
// host's own members (Engine). Only what the game's scripts, the example and the tests call; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        internal virtual Object Owner => this;

        public string name
        {
            get => Owner.objectName;
            set => Owner.objectName = value;
        }

        // A destroyed object compares equal to null, as in Unity.
        internal bool Gone => destroyed || Owner.destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        /// <summary>
        /// Unity also accepts a component here, copies its whole object and returns the copy's
        /// component. This stub casts to GameObject, so a component argument fails, and the
        /// rotation argument is ignored.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = (original as GameObject).Clone(original.name + "(Clone)");
            copy.transform.position = position;
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.LiveComponents().OfType<T>().FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.LiveComponents().Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool Live => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.Live);

        /// <summary>
        /// Only sets the flag here, while Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity calls Awake and OnEnable on a behaviour added to an active object at once. This
        /// stub only constructs it, and nothing runs before the next Engine.Step calls Start.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.Live && o.name == name);

        // Calls the method of that name, private too, on each of the object's behaviours.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no behaviour has is skipped silently here, while Unity's
            // SendMessage by default logs an error when there is no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        internal GameObject Clone(string cloneName)
        {
            var copy = new GameObject(cloneName) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(child.name).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag => gameObject.tag;

        internal override Object Owner => (Object)gameObject ?? this;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);

        // As Unity's Instantiate: a new component with the serialized (public or [SerializeField]) fields copied.
        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)Activator.CreateInstance(GetType());
            copy.gameObject = owner;
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                field.SetValue(copy, field.GetValue(this));
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles { get; set; }

        // World position; the children follow.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var moved = value - worldPosition;
                worldPosition = value;
                foreach (var child in children)
                {
                    child.position += moved;
                }
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
    }

    /// <summary>
    /// The host's part that Unity plays: the frame step, setting [SerializeField] fields, prefabs, and a clean world.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static double now;

        internal static IEnumerable<Component> LiveComponents() => objects.Where(o => o.Live).SelectMany(o => o.components).ToList();

        /// <summary>One frame: Start where due, Update, the Invokes whose time has come, then destroys and scene changes.</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var behaviours = LiveComponents().OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && b.gameObject.Live))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started && b.gameObject.Live))
            {
                Call(behaviour, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.due <= now).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target.gameObject.Live)
                {
                    Call(invoke.target, invoke.method);
                }
            }
            destroying.ToList().ForEach(Kill);
            destroying.Clear();
            SceneManagement.SceneManager.Apply();
        }

        /// <summary>
        /// Only marks the object gone and detaches it. Unlike Unity, no OnDisable or OnDestroy is
        /// called, and a destroyed component stays in its object's component list.
        /// </summary>
        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.transform.children.ToList().ForEach(c => Kill(c.gameObject));
                gameObject.transform.SetParent(null);
            }
        }

        internal static void Call(object target, string method, object value = null)
        {
            var found = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method);
            found?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        /// <summary>Sets a field by name, private too, as loading a scene sets [SerializeField] fields.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        /// <summary>Takes an object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(c => Asset(c.gameObject));
            return prefab;
        }

        /// <summary>An empty world: no objects, scene 0 loaded, time and input as at launch.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroying.Clear();
            now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.keys.Clear();
            Cursor.visible = true;
            Application.isQuitting = false;
            SceneManagement.SceneManager.Reset();
        }
    }
}
