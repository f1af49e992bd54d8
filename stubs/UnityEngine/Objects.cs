// Stand-in for the Unity 4 engine (UnityEngine): objects, components, the transform hierarchy and
// script messages, with the scene-graph rules the game relies on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine names.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its children and components, names it "NAME(Clone)" and wakes
        /// the copy's behaviours.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = source.copy(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (MonoBehaviour behaviour in copy.GetComponentsInHierarchy<MonoBehaviour>())
            {
                behaviour.wake();
            }
            return copy;
        }

        /// <summary>
        /// The first component of the type on an active object, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of the type on active objects, in the order the objects were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.all.Where(v => v.activeInHierarchy).SelectMany(v => v.GetComponents<T>()).ToArray();
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Scene object; every one made is known to the stand-in.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();

        /// <summary>
        /// While a scene loads, behaviours wait to be woken together once every object is there.
        /// </summary>
        internal static bool loading;

        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = new Transform();
            attach(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }
        public string tag { get; set; }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>
        /// Finds an active object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(v => v.name == name && v.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        internal IEnumerable<T> GetComponentsInHierarchy<T>()
        {
            return GetComponents<T>().Concat(transform.children.SelectMany(v => v.gameObject.GetComponentsInHierarchy<T>()));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component; outside a scene load a behaviour on an active object wakes at once, as in
        /// Unity.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            attach(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && activeInHierarchy && !loading)
            {
                behaviour.wake();
            }
            return component;
        }

        /// <summary>
        /// Calls the method on every behaviour of this object while it is active; with no receiver
        /// an error is logged.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                {
                    received |= behaviour.invoke(methodName);
                }
            }
            if (!received)
            {
                Debug.LogError(string.Format("SendMessage {0} has no receiver! ({1})", methodName, name));
            }
        }

        private void attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
        }

        /// <summary>
        /// A copy of this object and its children; the component fields are copied.
        /// </summary>
        internal GameObject copy(Transform parent)
        {
            var result = new GameObject(name) { tag = tag, _active = _active };
            result.transform.parent = parent;
            result.transform.localPosition = transform.localPosition;
            result.transform.localRotation = transform.localRotation;
            foreach (Component component in _components.Where(v => !(v is Transform)))
            {
                Component clone = component.copy();
                result.attach(clone);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.copy(result.transform);
            }
            return result;
        }
    }

    /// <summary>
    /// Part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component copy()
        {
            var clone = (Component)MemberwiseClone();
            clone.resetCopy();
            return clone;
        }

        internal virtual void resetCopy()
        {
        }
    }

    /// <summary>
    /// Position and rotation in the hierarchy; the world pose is the parent's pose times the
    /// local one.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform()
        {
            localRotation = Quaternion.identity;
        }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }

        /// <summary>
        /// Setting the parent keeps the world pose.
        /// </summary>
        public Transform parent
        {
            get
            {
                return _parent;
            }

            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Looks at the direct children only.
        /// </summary>
        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(v => v.name == name);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.parent = null;
            }
        }
    }

    /// <summary>
    /// Script component; the engine finds its messages (Awake, Update, OnMouseDown, ...) by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        internal bool awoken;
        internal bool started;

        internal override void resetCopy()
        {
            awoken = false;
            started = false;
        }

        internal void wake()
        {
            if (!awoken)
            {
                awoken = true;
                invoke("Awake");
            }
        }

        /// <summary>
        /// Calls the named method, public or not, if the script has it; a method without
        /// parameters is called without the argument.
        /// </summary>
        internal bool invoke(string methodName, object argument = null)
        {
            MethodInfo method;
            string key = GetType().FullName + "." + methodName;
            if (!_methods.TryGetValue(key, out method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                _methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            return true;
        }
    }
}
