// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Plain: no native engine behind it. A destroyed object
// compares equal to null and is false as a bool, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { bool aNull = !a, bNull = !b; return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroying a component here only marks it: it stays in its object's component list, so
        /// GetComponent can still return it as a null-equal object, while Unity removes it.
        /// </summary>
        internal virtual void DestroyNow() { destroyed = true; }
        internal virtual Object Clone() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { if (obj) EngineHost.toDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true; }

        /// <summary>
        /// Cloning a GameObject this way runs no Awake or OnEnable, and a cloned component gets no
        /// object of its own, while Unity's Instantiate wakes the copy and clones a component's
        /// whole GameObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)original.Clone(); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = (GameObject)original.Clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            EngineHost.Activated(clone, true);
            return clone;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                EngineHost.Activated(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is MonoBehaviour behaviour && !EngineHost.loading && activeInHierarchy)
                EngineHost.Wake(behaviour);
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                EngineHost.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Matches the exact name only, while Unity's GameObject.Find also takes a slash-separated
        /// path.
        /// </summary>
        public static GameObject Find(string name) { return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An undefined tag gives an empty array in this stub, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= EngineHost.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called here, while Unity sends both when an object is
        /// destroyed.
        /// </summary>
        internal override void DestroyNow()
        {
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            transform.parent = null;
            foreach (var component in components)
                component.destroyed = true;
            EngineHost.behaviours.RemoveAll(b => b.gameObject == this);
            EngineHost.objects.Remove(this);
            destroyed = true;
        }

        internal override Object Clone()
        {
            var clone = new GameObject(name) { tag = tag, layer = layer, active = active };
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            foreach (var component in components.Skip(1))
            {
                // References a copied component holds into the original hierarchy stay pointed at
                // the originals here, while Unity remaps them to the matching clones.
                var copy = (Component)component.Clone();
                if (copy is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                clone.Attach(copy);
            }
            foreach (var child in transform.children)
            {
                var copy = ((GameObject)child.gameObject.Clone()).transform;
                copy.parent = clone.transform;
                copy.localPosition = child.localPosition;
                copy.localRotation = child.localRotation;
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, time = time }); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (routine.MoveNext())
                EngineHost.coroutines.Add(coroutine);
            return coroutine;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// Internal in this stub, while Unity's Transform.localRotation is public.
        /// </summary>
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.rotation * localPosition + _parent.position; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        // Keeps the world position and rotation, as Unity's parent setter does.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                var p = position;
                var r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public Transform GetChild(int index) { return children[index]; }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 1e-6f)
                rotation = Quaternion.LookRotation(direction);
        }
    }
}
