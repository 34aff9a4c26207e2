// Stand-in of the Unity engine (not Unity itself): the scene, the messages that Unity sends by
// name, the frame loop that a host drives, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it runs frames, registers prefabs for Resources and sends
    /// the player's input. Unity has no such class; a host program or a test drives this one.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float when)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers a prefab or asset that Resources.Load returns for this path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        /// <summary>A new prefab: an object outside the scene, never updated nor found, only cloned.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true, false);

        static bool loading;

        /// <summary>Starts building a scene: no message is sent until EndScene, as Unity loads a scene whole.</summary>
        public static void BeginScene() { loading = true; }

        /// <summary>Ends the scene build: Awake and OnEnable reach every active behaviour, in order.</summary>
        public static void EndScene()
        {
            loading = false;
            foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) Wake(b);
        }

        /// <summary>Unloads the scene (its objects count as destroyed), the assets and the clock, as when a new game process starts.</summary>
        public static void Clear()
        {
            foreach (GameObject go in AllObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            roots.Clear();
            loading = false;
            coroutines.Clear();
            pendingDestroy.Clear();
            assets.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        /// <summary>Runs the frames of this many seconds of game time at the unscaled frame rate.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>One frame: Start, physics, Update, coroutines, OnGUI, then destroys.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            Physics.Step();
            // This frame sends no LateUpdate after Update. Unity calls LateUpdate on each active,
            // enabled behaviour after all Updates have run.
            foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b.started) Send(b, "Update");
            RunCoroutines();
            if (Input.pendingEvent != null)
            {
                Event.current = Input.pendingEvent;
                Input.pendingEvent = null;
                // OnGUI is sent only in a frame with a pending input event, and then once. Unity
                // calls it every frame, at least for its layout and repaint events.
                foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "OnGUI");
                Event.current = null;
            }
            Input.touches = Input.pendingTouches;
            Input.pendingTouches = Array.Empty<Touch>();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            var due = pendingDestroy.Where(p => p.when <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.when <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) AddTree(root, list);
            return list;
        }
        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children.ToList()) AddTree(c.gameObject, list);
        }
        internal static IEnumerable<GameObject> LiveObjects() => AllObjects().Where(go => go.Live);
        static List<MonoBehaviour> Behaviours() =>
            LiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
        internal static IEnumerable<Object> FindAll(Type type) =>
            type == typeof(GameObject) ? LiveObjects() :
            LiveObjects().SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));

        // ---- messages ----
        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= args);
            methods[(type, name + args)] = m;
            return m;
        }

        /// <summary>
        /// Like Unity, an exception in a script's message is logged and the frame goes on; a host
        /// that wants to stop on it (the tests) sets this.
        /// </summary>
        public static bool StopOnException;

        /// <summary>Calls a message by name on one behaviour, private ones too, as Unity does.</summary>
        internal static object Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return null;
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return null;
            object[] used = args.Take(m.GetParameters().Length).ToArray();
            try
            {
                return m.Invoke(c, used);
            }
            catch (TargetInvocationException e) when (!StopOnException)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            foreach (Component c in go.components.ToList()) Send(c, name, args);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && c.gameObject.Live) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (loading) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.Live) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool wasLive)
        {
            if (go.Live != wasLive) Walk(go, go.Live);
        }
        static void Walk(GameObject g, bool nowLive)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowLive) Wake(b);
                else if (b.enabled && b.awoken) Send(b, "OnDisable");
            }
            if (!nowLive) coroutines.RemoveAll(co => co.owner.gameObject == g);
            foreach (Transform c in g.transform.children.ToList()) if (c.gameObject.activeSelf) Walk(c.gameObject, nowLive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.Live) return;
            if (b.enabled) Wake(mb);
            else Send(b, "OnDisable");
        }

        internal static void Reparent(Transform t, Transform p)
        {
            GameObject go = t.gameObject;
            if (t.parentValue != null) t.parentValue.children.Remove(t);
            else roots.Remove(go);
            t.parentValue = p;
            if (p != null) p.children.Add(t);
            else if (!go.isAsset) roots.Add(go);
            if (p != null && p.gameObject.isAsset) SetAsset(go);
        }
        static void SetAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform c in go.transform.children) SetAsset(c.gameObject);
        }

        /// <summary>Gives a game object a RectTransform in place of its Transform, as UI components need.</summary>
        internal static void MakeRect(GameObject go)
        {
            if (go.transform is RectTransform) return;
            Transform old = go.transform;
            var rt = new RectTransform();
            rt.Attach(go);
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (Transform c in old.children) { c.parentValue = rt; rt.children.Add(c); }
            go.components[go.components.IndexOf(old)] = rt;
            go.transform = rt;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                bool live = go.Live;
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour b && b.awoken)
                    {
                        if (live && b.enabled) Send(b, "OnDisable");
                        Send(b, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                coroutines.RemoveAll(co => co.owner.gameObject == go);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b && b.awoken)
                {
                    if (comp.gameObject.Live && b.enabled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                comp.gameObject.components.Remove(comp);
                coroutines.RemoveAll(co => co.owner == comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) continue;
                if (co.until is float until && Time.time < until) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        /// <summary>Runs a coroutine to its next yield: a WaitForSeconds (scaled time) or the next frame.</summary>
        static void Step(Coroutine co)
        {
            co.until = null;
            // Only a WaitForSeconds makes a coroutine wait here. Any other yielded value resumes
            // it on the next frame, including a nested Coroutine, an IEnumerator, WaitUntil or
            // WaitForEndOfFrame. Unity instead waits for the nested coroutine to finish or for the
            // condition or end of frame.
            if (!co.routine.MoveNext()) co.done = true;
            else if (co.routine.Current is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (ParticleSystem ps in map.Values.OfType<ParticleSystem>()) ps.OwnShape();
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (copy.Live)
            {
                var tree = new List<GameObject>();
                AddTree(copy, tree);
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                        if (g.Live) Wake(b);
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            if (st is RectTransform sr) CopyFields(sr, ct, map);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
                if (c is Behaviour b) typeof(Behaviour).GetField("enabledValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cc, b.enabled);
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                roots.Remove(cg);
                cg.transform.parentValue = ct;
                ct.children.Add(cg.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: every field of engine components, public and
        /// fields of scripts; references into the cloned tree point at the clones.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields of scripts are copied, so a private field marked
                    // SerializeField keeps its constructor value in the clone, whereas Unity
                    // copies it. A public field marked NonSerialized is copied here, while Unity
                    // leaves it out.
                    if (script && !f.IsPublic) continue;
                    if (f.IsInitOnly && script) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (value is UnityEngine.Events.UnityEvent e) return e.Clone(v => Remap(v, map));
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Dictionaries are copied into the clone here. Unity does not serialize them, so there
            // the clone keeps whatever its field initializer made.
            if (value is IDictionary dict && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dict) copy.Add(entry.Key, Remap(entry.Value, map));
                return copy;
            }
            // Other reference values pass through unchanged, so a field holding an instance of a
            // serializable class is shared by the original and its clone. Unity gives the clone
            // its own copy.
            return value;
        }
    }
}
