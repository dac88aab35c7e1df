// Stand-in for UnityEngine.Object (the engine is absent here): Unity's null rule, Instantiate,
// Destroy and the object searches, over the live objects that Engine keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        /// <summary>
        /// The name stays readable after the object is destroyed in this stub, whereas Unity throws
        /// a MissingReferenceException when a destroyed object's name is read.
        /// </summary>
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return id; }
        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate: copies a whole GameObject tree, its components and their serialized fields
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        // ---- Destroy: at the end of the frame (or after t seconds); DestroyImmediate: now
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root tree as kept in this stub, whereas Unity keeps
            // only root objects and logs a warning for a child.
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        // ---- searches over the live scene objects (active only, as Unity does)
        public static Object FindObjectOfType(Type type) { return Engine.LiveObjectsOfType(type, false).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.ToTypedArray(type, Engine.LiveObjectsOfType(type, false)); }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
