// Stand-in for UnityEngine.GameObject (the engine is absent here): a node of the object tree with
// its components, tag, layer and active state; SetActive runs OnEnable/OnDisable as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keptOnLoad;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            Engine.Attach(this, new Transform());
            if (!isAsset) Engine.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer in this stub, whereas Unity logs an error for a layer
        /// outside the range 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this);
        }

        // ---- components
        public Component AddComponent(Type type) { return Engine.Attach(this, (Component)Activator.CreateInstance(type, true)); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c && c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return (Component[])Engine.ToTypedArray(type, components.Where(c => c && type.IsInstanceOfType(c))); }
        public T[] GetComponents<T>() { return components.Where(c => c && c is T).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return Engine.InTree(transform, includeInactive).SelectMany(t => t.gameObject.components).FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return (Component[])Engine.ToTypedArray(type, Engine.InTree(transform, includeInactive).SelectMany(t => t.gameObject.components).Where(c => c && type.IsInstanceOfType(c)));
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        // ---- messages: every component of this object that has a method of that name
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // As in the engine, a destroyed object can no longer be sent a message.
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        // ---- searches (active objects only)
        public static GameObject Find(string name) { return Engine.Find(name); }
        /// <summary>
        /// A tag that was never defined gives an empty array in this stub, unlike Unity, which
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.liveObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Thrown when a destroyed object is used.</summary>
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
