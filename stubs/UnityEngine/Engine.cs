// Stand-in for the engine's own loop (the engine is absent here). This is the one class that real
// Unity does not have: Host and the tests drive the frame loop, the scene loads, the prefabs that
// Resources.Load gives, the input and the preferences folder through it. It also keeps the live
// objects and runs their messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnDisable, OnDestroy) and coroutines in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- what the driver sets
        /// <summary>Seconds of game time per frame; fixed, so that runs repeat exactly.</summary>
        public static float frameStep = 0.02f;
        /// <summary>The folder of the saved preferences.</summary>
        public static string dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>The scenes of the build, in build order; LoadScene refuses any other.</summary>
        public static string[] sceneNames = new string[0];
        public static bool quitRequested;
        /// <summary>Every error and exception logged since the last Reset.</summary>
        public static readonly List<string> errors = new List<string>();

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<GameObject> assetObjects = new List<GameObject>();
        internal static bool buildingAsset;
        static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static int deferDepth;
        static readonly List<Component> toWake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static float fixedTimeDone;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Forgets every object, resource, coroutine, input, time and the scene list, restarts the random numbers
        /// from one seed, and reads the preferences of <paramref name="folder"/>.</summary>
        public static void Reset(string folder)
        {
            // What a static still holds from before tests as destroyed (Unity's null rule), as after a restart.
            foreach (GameObject go in liveObjects.Concat(assetObjects))
            {
                go.destroyed = true;
                foreach (Component part in go.components) part.destroyed = true;
            }
            liveObjects.Clear(); assetObjects.Clear(); resourceBuilders.Clear(); resources.Clear();
            toWake.Clear(); coroutines.Clear(); toDestroy.Clear(); errors.Clear(); touching.Clear();
            deferDepth = 0; pendingScene = null; pendingOp = null; quitRequested = false; buildingAsset = false;
            sceneNames = new string[0];
            // The generator is seeded with 0 on every reset, so each run draws the same numbers,
            // whereas Unity seeds it with a different value at each start.
            Random.InitState(0);
            SceneManager.Reset();
            Time.Reset(); fixedTimeDone = 0f;
            Input.Reset();
            Physics.Reset();
            dataFolder = folder;
            PlayerPrefs.Load();
        }

        /// <summary>Registers a prefab or asset for Resources.Load(path); it is built, as an asset, when first loaded.</summary>
        public static void AddResource(string path, Func<Object> build) { resourceBuilders[path] = build; resources.Remove(path); }

        internal static Object LoadResource(string path)
        {
            if (resources.TryGetValue(path, out Object o) && o) return o;
            if (!resourceBuilders.TryGetValue(path, out Func<Object> build)) return null;
            bool was = buildingAsset;
            buildingAsset = true;
            try { o = build(); } finally { buildingAsset = was; }
            resources[path] = o;
            return o;
        }

        /// <summary>The project's script execution order (a project setting): lower runs first; 0 by default.</summary>
        public static void SetExecutionOrder(Type script, int order) { executionOrder[script] = order; }
        static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        /// <summary>Names one of the project's own layers (the engine keeps them in the project settings).</summary>
        public static void NameLayer(int layer, string name) { LayerMask.layerNames[layer] = name; }

        // ---- input that the driver gives
        public static void SetKey(KeyCode key, bool held) { if (held) Input.held.Add(key); else Input.held.Remove(key); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
        /// <summary>The gamepads attached, by name (none: detached).</summary>
        public static void SetJoysticks(params string[] names) { Input.joysticks = names; }

        // ---- the loop
        /// <summary>Loads a scene at once (as the engine does with the first scene of the build).</summary>
        public static void LoadFirstScene(string name) { RequestScene(name, null); LoadPendingScene(); }

        public static void Frames(int count) { for (int i = 0; i < count && !quitRequested; i++) Frame(); }
        public static void Run(float seconds) { Frames(Mathf.CeilToInt(seconds / frameStep - 0.001f)); }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frameStep;
            Time.realtimeSinceStartup += frameStep;
            Time.deltaTime = frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.NewFrame();

            float frameDelta = Time.deltaTime;
            // The number of fixed steps in one frame has no cap here, unlike Unity, which limits
            // the catch-up with Time.maximumDeltaTime; for example, with timeScale 5, frameStep
            // 0.02 and fixedDeltaTime 0.02, Time.time advances by 0.1 and five steps run in that
            // frame.
            while (Time.fixedDeltaTime > 0f && fixedTimeDone + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTimeDone += Time.fixedDeltaTime;
                // Only deltaTime is switched for the fixed steps, and Time.time keeps the frame's
                // value, whereas Unity's Time.time inside FixedUpdate returns the fixed time; for
                // example, with fixedDeltaTime 0.01 two steps run each frame and both see the same
                // Time.time.
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                foreach (Rigidbody body in LiveObjectsOfType(typeof(Rigidbody), false).Cast<Rigidbody>().ToList()) body.Step(Time.fixedDeltaTime);
                Triggers();
            }
            Time.deltaTime = frameDelta;

            // Start runs here, after the frame's fixed steps, and CallAll skips any behaviour not
            // yet started, so a new behaviour gets no FixedUpdate in its first frame; Unity calls
            // Start before the first FixedUpdate.
            RunStarts();
            CallAll("Update");
            Resume(Phase.Normal);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            Resume(Phase.EndOfFrame);

            foreach (var d in toDestroy.Where(d => d.Value <= Time.time + 1e-5f).ToList())
            {
                toDestroy.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            if (pendingScene != null) LoadPendingScene();
            if (quitRequested)
            {
                CallAll("OnApplicationQuit");
                PlayerPrefs.Save();
            }
        }

        /// <summary>Sends OnTriggerEnter, both ways, to each pair of enabled colliders that came to overlap since the last
        /// step, where one is a trigger and one has a Rigidbody and their layers meet (the engine's trigger rule, with the
        /// stand-in's box bounds).</summary>
        static void Triggers()
        {
            var colliders = LiveObjectsOfType(typeof(Collider), false).Cast<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody || b.attachedRigidbody) && a.bounds.Intersects(b.bounds)
                        && !Physics.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) now.Add((a, b));
                }
            // Only a pair that is new since the last step gets a message; OnTriggerStay and
            // OnTriggerExit, which Unity sends while a pair keeps overlapping and when it parts,
            // are never sent here.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a && b && a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                if (a && b && b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // ---- objects and their life
        internal static void Register(GameObject go) { (go.isAsset ? assetObjects : liveObjects).Add(go); }

        internal static Component Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
            if (!go.isAsset) Wake(c);
            return c;
        }

        /// <summary>Runs <paramref name="build"/> with the Awake of what it creates held back until it is done, as a scene load does.</summary>
        internal static void Deferred(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    var list = toWake.OrderBy(Order).ToList();
                    toWake.Clear();
                    foreach (Component c in list) Wake(c);
                }
            }
        }

        static void Wake(Component c)
        {
            if (deferDepth > 0) { toWake.Add(c); return; }
            if (c.awoken || c.destroyed || !c.owner.activeInHierarchy) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabled && mb.owner.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb) { if (!mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); } }
        static void Disable(MonoBehaviour mb) { if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); } }

        internal static void ActiveChanged(GameObject go)
        {
            if (go.isAsset) return;
            foreach (Transform t in InTree(go.transform, true).ToList())
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (c.owner.activeInHierarchy) { if (!c.awoken) Wake(c); else if (c is MonoBehaviour mb && mb.enabled) Enable(mb); }
                    else if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        StopCoroutines(mb, co => true);
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed || !mb.owner.activeInHierarchy) return;
            if (mb.enabled) Enable(mb); else Disable(mb);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        /// <summary>The live behaviours, in the script execution order of the project, then in creation order.</summary>
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return liveObjects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).OrderBy(Order).ToList();
        }

        static int Order(Component c) { return executionOrder.TryGetValue(c.GetType(), out int order) ? order : 0; }

        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.owner.activeInHierarchy; }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started && FindMethod(b.GetType(), message, null) != null).ToList())
                if (Running(mb)) Call(mb, message);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Transform) { Debug.LogError("Destroying the Transform component is not permitted: destroy the GameObject instead."); return; }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { End(mb); StopCoroutines(mb, co => true); }
                c.owner.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (obj is GameObject go)
            {
                var tree = InTree(go.transform, true).ToList();
                foreach (Transform t in tree)
                    foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) End(mb);
                go.transform.SetParent(null, true);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component part in t.gameObject.components) part.destroyed = true;
                    liveObjects.Remove(t.gameObject);
                    assetObjects.Remove(t.gameObject);
                }
                coroutines.RemoveAll(co => co.owner.destroyed);
                return;
            }
            obj.destroyed = true;
        }

        static void End(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            Disable(mb);
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        // ---- Instantiate: the tree, its components and their serialized fields, references inside the tree pointing at the copies
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.Copy();
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Deferred(() =>
            {
                copy = CopyTree(src, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            });
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = Attach(go, nc);
            }
            foreach (Transform child in src.transform.children.ToList()) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engineType && !f.IsDefined(typeof(NonSerializedAttribute), false)) || Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static bool Serialized(FieldInfo f)
        {
            // Only public fields count, so a private field marked with SerializeField, which Unity
            // copies on Instantiate, is left at its default in the clone.
            return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic) && SerializedType(f.FieldType);
        }

        static bool SerializedType(Type t)
        {
            if (t.IsArray) return SerializedType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in list) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // ---- searches
        internal static IEnumerable<Transform> InTree(Transform t, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) yield break;
            yield return t;
            foreach (Transform child in t.children.ToList())
                foreach (Transform d in InTree(child, includeInactive)) yield return d;
        }

        internal static IEnumerable<Object> LiveObjectsOfType(Type type, bool includeInactiveAndAssets)
        {
            var gos = includeInactiveAndAssets ? liveObjects.Concat(assetObjects) : liveObjects.Where(g => g.activeInHierarchy);
            foreach (GameObject go in gos.ToList())
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToList())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Object[] ToTypedArray(Type type, IEnumerable<Object> items)
        {
            var list = items.ToList();
            Array a = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
            return (Object[])a;
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in liveObjects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        // ---- messages: found by name on the component's class, the overload chosen by the argument
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
                methods[key] = found = list.ToArray();
            }
            MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
            MethodInfo one = found.FirstOrDefault(m => m.GetParameters().Length == 1
                && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
            return arg == null ? none ?? one : one ?? none;
        }

        /// <summary>Calls the method of that name; an IEnumerator that it gives back is started as a coroutine.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e, null);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return null;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && FindMethod(mb.GetType(), name, arg) != null)
                {
                    any = true;
                    Call(mb, name, arg);
                }
            return any;
        }

        // ---- coroutines
        enum Phase { Normal, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.done = true; coroutines.Remove(co);
                    return;
                }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.waitFrame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForSeconds _: return phase == Phase.Normal && Time.time + 1e-5f >= co.resumeAt && Time.frameCount > co.waitFrame;
                case Coroutine other: return phase == Phase.Normal && other.done;
                case AsyncOperation op: return phase == Phase.Normal && op.isDone;
                case CustomYieldInstruction custom: return phase == Phase.Normal && !custom.keepWaiting;
                default: return phase == Phase.Normal && Time.frameCount > co.waitFrame;
            }
        }

        static void Resume(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        // ---- scenes
        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (sceneNames.Length > 0 && !sceneNames.Contains(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = name;
            pendingOp = op;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation op = pendingOp;
            pendingScene = null; pendingOp = null;
            foreach (GameObject go in liveObjects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                if (!go.destroyed) DestroyNow(go);
            Time.timeSinceLevelLoad = 0f;
            Deferred(() => SceneManager.SetActive(name, Array.IndexOf(sceneNames, name)));
            // An asynchronous load finishes at the end of the frame that asked for it, and its
            // progress goes straight from 0 to 1, whereas Unity's asynchronous load runs over
            // later frames.
            if (op != null) op.Complete();
        }
    }
}
