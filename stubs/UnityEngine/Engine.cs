/*
 * Stand-in for the Unity engine: the player loop. Engine is the stand-in's own entry point for the
 * host (example/Host) and the tests: it registers scene builders and prefabs, runs frames, and
 * does the engine's part (Awake/OnEnable on AddComponent, Start before the first Update,
 * Update/LateUpdate/OnGUI, coroutines, Invoke, Destroy at frame end, scene loads, field filling).
 * An exception in one callback is logged and the loop goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float waitUntil;
        internal bool done, endOfFrame;
        internal int frame;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static int buildingAsset;
        static int building;
        /// <summary>The host is building a scene or prefab (or the engine a copy).</summary>
        internal static bool Building { get { return building > 0; } }
        static readonly List<Component> builtComponents = new List<Component>();
        static string pendingScene;
        internal static string sceneName = "";
        internal static int sceneIndex;
        static readonly List<string> sceneOrder = new List<string>();

        internal sealed class Invocation
        {
            public MonoBehaviour owner; public string method; public float at, rate;
        }

        /// <summary>Where assets/ lies (Resources, AssetBundles, WWW file URLs read from here).</summary>
        public static string AssetsPath = "assets";
        /// <summary>Where Debug.Log lines go; the host prints them, tests may capture them.</summary>
        public static Action<string> Log = Console.WriteLine;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Unity's runtime has code page 950 (Big5); register it as the assembly loads.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterCodePages()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        /// <summary>Registers the builder that makes the named scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        /// <summary>Registers a prefab (Resources path or bundle asset name) that the host builds once.</summary>
        public static void RegisterPrefab(string name, Func<GameObject> builder) { prefabBuilders[name] = builder; prefabs.Remove(name); }
        /// <summary>Host: Find/FindChild under this object return null for a missing child, as in Unity (for a
        /// holder whose children the code tests for, such as a dialog parent).</summary>
        public static void FindOnly(GameObject go) { go.findOnly = true; }
        /// <summary>Builds objects that are assets (prefabs): not in the scene, no Awake until instantiated.</summary>
        public static GameObject BuildAsset(Func<GameObject> builder)
        {
            buildingAsset++;
            building++;
            int mark = builtComponents.Count;
            GameObject go;
            try { go = builder(); }
            finally { buildingAsset--; building--; }
            var comps = builtComponents.Skip(mark).ToList();
            builtComponents.RemoveRange(mark, builtComponents.Count - mark);
            buildingAsset++;
            try { foreach (var c in comps) Fill(c); }
            finally { buildingAsset--; }
            return go;
        }
        internal static GameObject Prefab(string name)
        {
            GameObject go;
            if (prefabs.TryGetValue(name, out go)) return go;
            Func<GameObject> b;
            if (!prefabBuilders.TryGetValue(name, out b)) return null;
            go = BuildAsset(b);
            prefabs[name] = go;
            return go;
        }

        /// <summary>Loads a scene now (the host's first scene); the code's own loads happen at frame end.</summary>
        public static void LoadScene(string name) { pendingScene = name; DoSceneLoad(); }
        internal static void RequestScene(string name) { pendingScene = name; }
        internal static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }
        internal static int SceneIndexOf(string name) { return sceneOrder.IndexOf(name); }
        internal static string SceneAt(int i) { return i >= 0 && i < sceneOrder.Count ? sceneOrder[i] : null; }

        /// <summary>Runs objects built inside it as a scene does: values set first, then Awake.</summary>
        public static void Build(Action builder)
        {
            building++;
            int mark = builtComponents.Count;
            try { builder(); }
            catch (Exception e) { LogException(e); }
            finally { building--; }
            if (building > 0) return;
            var comps = builtComponents.Skip(mark).ToList();
            builtComponents.RemoveRange(mark, builtComponents.Count - mark);
            foreach (var c in comps) Fill(c);
            foreach (var c in comps) if (!c.destroyed && c.go.activeInHierarchy) Activate(c);
        }

        static void DoSceneLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            Action b;
            if (!sceneBuilders.TryGetValue(name, out b)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
            sceneName = name;
            sceneIndex = Math.Max(0, sceneOrder.IndexOf(name));
            Build(b);
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy)
                        CallByName(mb, "OnLevelWasLoaded", sceneIndex, false);
            SceneManagement.SceneManager.RaiseLoaded();
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>Runs one frame that lasted dt real seconds (scaled by Time.timeScale for the game clock).</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            Collider2D.Step();
            foreach (var mb in Behaviours().ToArray())
                if (!mb.started && mb.awoken && Live(mb)) { mb.started = true; CallStart(mb); }
            foreach (var mb in Behaviours().ToArray())
                if (mb.started && Live(mb)) CallByName(mb, "Update", null, false);
            RunScheduled();
            RunInvokes();
            RunCoroutines(false);
            foreach (var mb in Behaviours().ToArray())
                if (mb.started && Live(mb)) CallByName(mb, "LateUpdate", null, false);
            foreach (var mb in Behaviours().ToArray())
                if (mb.started && Live(mb)) CallByName(mb, "OnGUI", null, false);
            GUI.EndPass();
            Animator.Tick();
            RunCoroutines(true);
            FlushDestroy();
            if (pendingScene != null) DoSceneLoad();
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.go != null && mb.go.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) yield return mb;
        }

        internal static void Schedule(float at, Action a) { scheduled.Add(new KeyValuePair<float, Action>(at, a)); }
        static void RunScheduled()
        {
            foreach (var s in scheduled.Where(s => s.Key <= Time.time).ToArray())
            {
                scheduled.Remove(s);
                try { s.Value(); } catch (Exception e) { LogException(e); }
            }
        }

        // ---------------------------------------------------------------- lifecycle
        internal static object Create(Type type)
        {
            if (type.IsAbstract) throw new ArgumentException("Cannot add component of abstract type " + type.Name);
            return Activator.CreateInstance(type, true);
        }

        internal static void Added(Component c)
        {
            if (c.go.isAsset || building > 0) { builtComponents.Add(c); return; }
            if (c.go.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (c is Animator an && an.enabledFlag) an.Entered();
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallByName(mb, "Awake", null, false);
            }
            if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) CallByName(mb, "OnEnable", null, false);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (building > 0 || go.isAsset) return;
            foreach (var c in Self(go, true).ToArray())
            {
                if (active && c is Animator an && an.enabledFlag && an.go.activeInHierarchy) an.Entered();
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || mb.go.activeInHierarchy != active) continue;
                if (active) Activate(mb);
                else
                {
                    if (mb.enabledFlag && mb.awoken) CallByName(mb, "OnDisable", null, false);
                    StopCoroutines(mb, x => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            if (on && b is Animator an && building == 0) an.Entered();
            var mb = b as MonoBehaviour;
            if (mb == null || building > 0) return;
            if (on) Activate(mb);
            else if (mb.awoken) CallByName(mb, "OnDisable", null, false);
        }

        static void CallStart(MonoBehaviour mb)
        {
            var m = FindMethod(mb.GetType(), "Start", 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, null);
                if (r is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) if (!o.destroyed) DestroyNow(o);
            }
        }

        /// <summary>
        /// Destroying a Transform on its own returns silently in this stub, whereas Unity refuses
        /// and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                    foreach (var c in Self(go, true).ToArray())
                        if (c is MonoBehaviour mb && mb.enabledFlag && mb.awoken && mb.go.activeInHierarchy) CallByName(mb, "OnDisable", null, false);
                foreach (var c in Self(go, true).ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) CallByName(mb, "OnDestroy", null, false);
                var tree = go.GetComponentsInChildren<Transform>(true);
                foreach (var c in Self(go, true).ToArray()) Kill(c);
                foreach (var t in tree) { t.go.destroyed = true; objects.Remove(t.go); }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            }
            else if (o is Transform) return;
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabledFlag && mb.go.activeInHierarchy) CallByName(mb, "OnDisable", null, false);
                    CallByName(mb, "OnDestroy", null, false);
                }
                Kill(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        /// <summary>The components of a GameObject and all its children (inactive too when asked).</summary>
        internal static IEnumerable<Component> Descendants(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) yield return c;
            foreach (var t in go.transform.children.ToArray())
                foreach (var c in Descendants(t.go, includeInactive)) yield return c;
        }
        static IEnumerable<Component> Self(GameObject go, bool includeInactive) { return Descendants(go, includeInactive); }

        internal static Transform NewChild(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.isAsset = parent.go.isAsset;
            if (go.isAsset) objects.Remove(go);
            go.layer = parent.go.layer;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        // ---------------------------------------------------------------- reflection calls
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            Dictionary<string, MethodInfo> d;
            if (!methodCache.TryGetValue(t, out d)) methodCache[t] = d = new Dictionary<string, MethodInfo>();
            string key = name + "/" + args;
            MethodInfo m;
            if (d.TryGetValue(key, out m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
            if (m == null && args == 1) m = FindMethod(t, name, 0);
            d[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name (Awake, Update, SendMessage targets, Invoke targets).</summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            var m = FindMethod(mb.GetType(), name, withArg || arg != null ? 1 : 0);
            if (m == null) return false;
            try
            {
                object[] a = null;
                if (m.GetParameters().Length == 1)
                {
                    var pt = m.GetParameters()[0].ParameterType;
                    a = new[] { arg == null || pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt) };
                }
                var r = m.Invoke(mb, a);
                if (r is IEnumerator e && name != "Start") StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        public static void LogException(Exception e) { Debug.LogException(e); }

        // ---------------------------------------------------------------- invokes
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time, rate = rate });
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.rate > 0) i.at += Math.Max(i.rate, 0.0001f); else invokes.Remove(i);
                if (i.owner.go.activeInHierarchy || i.rate <= 0) CallByName(i.owner, i.method, null, false);
            }
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = mb, root = routine, methodName = name };
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == mb && which(c)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.endOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.frame) return false;
            var w = c.waitFor;
            if (w == null) return Time.time >= c.waitUntil;
            if (w is Coroutine other) return other.done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }

        /// <summary>Runs a coroutine up to its next yield (nested IEnumerators run inside it).</summary>
        static void Step(Coroutine c)
        {
            c.waitFor = null; c.waitUntil = 0; c.endOfFrame = false; c.frame = Time.frameCount;
            while (c.stack.Count > 0 && !c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); more = false; c.stack.Clear(); break; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) c.waitUntil = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) c.waitFor = wr;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine || y is WWW || y is AsyncOperation || y is CustomYieldInstruction) c.waitFor = y;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---------------------------------------------------------------- lenient look-ups, filling, cloning
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        /// <summary>Engine component types that GetComponent adds where missing (the stand-in makes the scene the code asks for).</summary>
        internal static bool IsLenient(Type t)
        {
            return t.Assembly == engineAssembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(Transform) && t != typeof(RectTransform) && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour);
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        /// <summary>
        /// Gives a project component what the inspector would: unassigned engine-object fields get blank
        /// objects named after the field, [Serializable] class fields new instances, strings "",
        /// arrays and lists empty ones.
        /// </summary>
        public static void Fill(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            FillObject(c, c.GetType(), c.go, 0);
        }
        static void FillObject(object o, Type t, GameObject owner, int depth)
        {
            if (depth > 6) return;
            foreach (var f in SerializedFields(t))
            {
                var v = f.GetValue(o);
                var ft = f.FieldType;
                if (ft.IsArray && ft.GetArrayRank() > 1) continue;             // not serialized (GameObject[,])
                if (v != null && !(v is Object uo && uo.destroyed))
                {
                    if (v is Array arr && IsSerializableClass(ft.GetElementType()))
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (arr.GetValue(i) == null) arr.SetValue(Create(ft.GetElementType()), i);
                            FillObject(arr.GetValue(i), ft.GetElementType(), owner, depth + 1);
                        }
                    else if (v is Array oa && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                        for (int i = 0; i < oa.Length; i++)
                        {
                            // Null slots in an array of engine-object references are filled with
                            // blank objects here, whereas Unity leaves an empty inspector slot
                            // null.
                            if (oa.GetValue(i) == null) oa.SetValue(Blank(ft.GetElementType(), f.Name + i, owner), i);
                        }
                    else if (IsSerializableClass(ft)) FillObject(v, ft, owner, depth + 1);
                    continue;
                }
                // An unassigned engine-object field gets a blank object from Blank here, which is
                // a new child GameObject or Transform, a lenient component on a new child, or a
                // plain named instance, whereas Unity leaves an unassigned inspector reference
                // null.
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(o, Blank(ft, f.Name, owner));
                else if (IsSerializableClass(ft)) { var n = Create(ft); f.SetValue(o, n); FillObject(n, ft, owner, depth + 1); }
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(o, Create(ft));
            }
        }

        /// <summary>A blank engine object standing in for an unassigned inspector reference.</summary>
        internal static Object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(GameObject)) return NewChild(owner.transform, name).gameObject;
            if (t == typeof(Transform) || t == typeof(RectTransform)) return NewChild(owner.transform, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!IsLenient(t)) return null;
                var child = NewChild(owner.transform, name);
                return child.gameObject.AddComponent(t);
            }
            if (t == typeof(Object) || t.IsAbstract) return null;
            var o = (Object)Create(t);
            o.name = name;
            return o;
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Create(original.GetType());
                CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var created = new List<Component>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(src, map, created);
                clone.name = src.name + "(Clone)";
                if (pos.HasValue) { clone.transform.SetParent(parent, false); clone.transform.position = pos.Value; clone.transform.rotation = rot.Value; }
                else clone.transform.SetParent(parent, worldStays && !src.isAsset);
                foreach (var kv in map)
                    if (kv.Key is Component oc && !(oc is Transform))
                        CopyFields(oc, (Component)kv.Value, oc.GetType(), map, oc.GetType().Assembly == engineAssembly);
            }
            finally { building--; }
            foreach (var c in created) if (!c.destroyed && c.go.activeInHierarchy) Activate(c);
            if (original is GameObject) return clone;
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> created)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.findOnly = src.findOnly; go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            var rt = (RectTransform)go.transform; var srt = (RectTransform)src.transform;
            rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Create(c.GetType());
                n.go = go;
                go.components.Add(n);
                if (n is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = n;
                created.Add(n);
            }
            foreach (var t in src.transform.children.ToArray())
            {
                if (t.destroyed) continue;
                var child = CloneTree(t.go, map, created);
                child.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type t, Dictionary<Object, Object> map, bool allFields)
        {
            for (var x = t; x != null && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour) && x != typeof(Object) && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsLiteral || !(allFields ? !f.IsInitOnly : Serialized(f))) continue;
                    if (allFields && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, allFields));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool allFields)
        {
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, allFields), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyValue(e, map, allFields));
                return l;
            }
            if (v is Events.UnityEventBase ev) return ev.CopyTo((Events.UnityEventBase)Create(t));
            if (IsSerializableClass(t))
            {
                var n = Create(t);
                CopyFields(v, n, t, map, false);
                return n;
            }
            return allFields ? v : null;
        }

        // ---------------------------------------------------------------- for the host's screen
        /// <summary>All live GameObjects (the host prints the visible UI from them).</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }
        public static string PathOf(GameObject go) { return go.transform.Path(); }

        /// <summary>Removes every object and pending work (tests start each scenario from nothing).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentT == null) { go.keep = false; DestroyNow(go); }
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear();
            pendingScene = null; sceneName = ""; QuitRequested = false;
            PlayerPrefs.DeleteAll();
            Animator.Clear();
            Time.timeScale = 1f;
        }
    }
}
