/*
 * Stand-in for the Unity engine, written from the game's calls: the world that holds the live
 * objects, the lifecycle calls (Awake, OnEnable, Start, Update...), coroutines, deferred destroys,
 * Instantiate's cloning, scenes and the frame loop. Engine is not Unity API: it is the host's and
 * the tests' handle on the world (Frame, Build, Prefab, RegisterScene, Reset).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity derives Coroutine from YieldInstruction, but this stub does not, so a test such as "is
    /// YieldInstruction" is false for it here; waiting on one still works, through Ready's own case
    /// for Coroutine.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Unity's AsyncOperation also has progress, allowSceneActivation and a completed event; this
    /// stub has only isDone, which becomes true when the load runs at the start of the next Frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<Object, float>> pendingDestroys = new List<Tuple<Object, float>>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly List<Tuple<int, LoadSceneMode, AsyncOperation>> pendingLoads = new List<Tuple<int, LoadSceneMode, AsyncOperation>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> magicCache = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static List<MonoBehaviour> deferred;
        internal static int prefabDepth;
        internal static readonly List<int> loadedScenes = new List<int>();
        internal static int activeScene;
        static int buildingScene = -1;

        /// <summary>Exceptions thrown by magic methods and coroutines, logged and kept as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static readonly Scene DontDestroyScene = new Scene(-1);

        internal static Scene NewObjectScene { get { return new Scene(buildingScene >= 0 ? buildingScene : activeScene); } }

        // ---- the host's handle ----

        /// <summary>Registers what a scene holds: called when the scene with that build index loads.</summary>
        public static void RegisterScene(int buildIndex, Action build) { sceneBuilders[buildIndex] = build; }

        /// <summary>
        /// Runs a build as a scene load does: objects and Inspector values are set first, then
        /// Awake and OnEnable run on what became active.
        /// </summary>
        public static void Build(Action build)
        {
            bool outer = deferred == null;
            if (outer) deferred = new List<MonoBehaviour>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    List<MonoBehaviour> list = deferred;
                    deferred = null;
                    foreach (MonoBehaviour mb in list) Activate(mb);
                }
            }
        }

        /// <summary>Builds a prefab: objects made inside get no lifecycle calls and are not found.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            prefabDepth++;
            try
            {
                GameObject go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { prefabDepth--; }
        }

        /// <summary>Loads the first scene as the player's start does.</summary>
        public static void StartScene(int buildIndex)
        {
            loadedScenes.Add(buildIndex);
            activeScene = buildIndex;
            BuildScene(buildIndex);
        }

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            RunPendingLoads();
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.fixedUnscaledTime += deltaTime;
            // No cap is applied here: one long frame runs as many FixedUpdate steps as fit, while
            // Unity limits the time a frame may add through Time.maximumDeltaTime. For example, a
            // 1-second frame with a 0.02 fixedDeltaTime gives 50 steps here.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Resume(c => c.waitFor is WaitForFixedUpdate);
            }
            RunStarts();
            Broadcast("Update");
            Resume(c => !(c.waitFor is WaitForFixedUpdate || c.waitFor is WaitForEndOfFrame));
            Broadcast("LateUpdate");
            Resume(c => c.waitFor is WaitForEndOfFrame);
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Runs frames until the condition holds; false when maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>
        /// Empties the world as a restart of the program does: every object destroyed, scenes, time
        /// and input cleared, prefs read again from disk; wipePrefs also deletes the prefs file.
        /// </summary>
        public static void Reset(bool wipePrefs = false)
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            sceneBuilders.Clear();
            loadedScenes.Clear();
            activeScene = 0;
            Exceptions.Clear();
            QuitRequested = false;
            SceneManager.ClearHandlers();
            Time.ResetAll();
            Input.ResetAll();
            if (wipePrefs) PlayerPrefs.Clear();
            else PlayerPrefs.Reload();
            Resources.ClearCache();
            Physics2D.ResetAll();
            StandInSettings.ResetAll();
        }

        // ---- lifecycle ----

        internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }

        internal static void SetPrefab(GameObject go, bool prefab)
        {
            foreach (Transform t in go.transform.SelfAndDescendants(true))
            {
                t.gameObject.isPrefab = prefab;
                objects.Remove(t.gameObject);
                if (!prefab) objects.Add(t.gameObject);
            }
        }

        static bool Live(GameObject go) { return go != null && !go.isPrefab && !go.destroyPending; }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && Live(c.gameObject) && c.gameObject.activeInHierarchy)
            {
                if (deferred != null) deferred.Add(mb);
                else Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy || !Live(mb.gameObject)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMagic(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                CallMagic(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                CallMagic(mb, "OnDisable");
            }
            if (stopCoroutines) mb.StopAllCoroutines();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(mb);
            else Deactivate(mb, false);
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (!Live(go) || wasActive == go.activeInHierarchy) return;
            IEnumerable<MonoBehaviour> all = go.transform.SelfAndDescendants(true).SelectMany(t => t.gameObject.Live.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (go.activeInHierarchy)
                {
                    if (deferred != null) deferred.Add(mb);
                    else Activate(mb);
                }
                else Deactivate(mb, true);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.Live.OfType<MonoBehaviour>().ToArray());
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.enabled || !mb.awoken || mb.destroyed) continue;
                mb.started = true;
                object r = CallMagic(mb, "Start");
                if (r is IEnumerator e) StartCoroutine(mb, e, null);
            }
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMagic(mb, method);
            }
        }

        /// <summary>Calls a magic method as Unity does: found on the concrete type, private or inherited.</summary>
        internal static object CallMagic(object target, string method, params object[] args)
        {
            MethodInfo m = FindMagic(target.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static MethodInfo FindMagic(Type type, string method, int argc)
        {
            var key = Tuple.Create(type, method + argc);
            if (magicCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= argc && !x.IsGenericMethod);
                if (found != null) break;
            }
            magicCache[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; break; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        static void Resume(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); c.owner.coroutines.Remove(c); continue; }
                if (phase(c) && Ready(c)) Step(c);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            // ScriptableObjects and prefab objects are only marked destroyed, at once, with no
            // OnDisable or OnDestroy call. Unity instead queues a ScriptableObject's destroy to
            // the end of the frame and calls those methods, and it refuses to destroy prefab
            // assets, logging an error.
            if (obj is ScriptableObject || obj is GameObject go && go.isPrefab) { obj.destroyed = true; return; }
            pendingDestroys.Add(Tuple.Create(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in pendingDestroys.ToArray())
            {
                if (d.Item2 > Time.time) continue;
                pendingDestroys.Remove(d);
                DestroyNow(d.Item1);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.destroyPending = true;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else DestroyComponent(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && Live(mb.gameObject) || c is MonoBehaviour && c.gameObject.destroyPending && !c.gameObject.isPrefab)
            {
                MonoBehaviour m = (MonoBehaviour)c;
                Deactivate(m, true);
                if (m.awoken) CallMagic(m, "OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // ---- queries ----

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            IEnumerable<GameObject> live = objects.Where(go => !go.destroyed && go.activeInHierarchy);
            if (type == typeof(GameObject)) return live.Cast<Object>().ToArray();
            return live.SelectMany(go => go.Live.Where(type.IsInstanceOfType)).Cast<Object>().ToArray();
        }

        internal static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
            {
                string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
                GameObject root = objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                if (root == null || parts.Length == 1) return root;
                Transform t = root.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            if (name.Contains("/"))
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (g.destroyed || !g.activeInHierarchy) continue;
                    Transform t = g.transform.Find(name);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }

        // ---- serialized fields and Instantiate ----

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.Name.Contains("<")) continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsSerializable
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null
                && !typeof(IDictionary).IsAssignableFrom(t);
        }

        /// <summary>Types Unity serializes: values, strings, Objects, [Serializable] types, and arrays and lists of them.</summary>
        static bool Serializable(Type t)
        {
            // Nested collections such as List<List<int>> or int[][] pass this recursive check and
            // get copied, while Unity's serializer skips fields of those types.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t))
                || (t.IsValueType && t.Namespace == typeof(Object).Namespace);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>Gives null serialized fields the values Unity leaves: "", empty arrays and lists, constructed classes.</summary>
        internal static void InitSerializedFields(object target, int depth = 0)
        {
            // The recursion stops below depth 7, while Unity's serializer nests [Serializable]
            // classes down to depth 10, so fields deeper than 7 stay null here.
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object v = Activator.CreateInstance(t);
                    InitSerializedFields(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placement)
        {
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<MonoBehaviour>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            foreach (var pair in map) if (pair.Value is MonoBehaviour mb) made.Add(mb);
            bool outer = deferred == null;
            if (outer) deferred = new List<MonoBehaviour>();
            if (placement != null)
            {
                clone.transform.position = placement.Item1;
                clone.transform.rotation = placement.Item2;
            }
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (outer) deferred = null;
            if (parent != null && parent.gameObject.isPrefab) return map[original];
            clone.scene = parent != null ? parent.gameObject.scene : NewObjectScene;
            foreach (Transform t in clone.transform.SelfAndDescendants(true)) { t.gameObject.scene = clone.scene; Register(t.gameObject); }
            if (deferred != null) deferred.AddRange(made);
            else foreach (MonoBehaviour mb in made) Activate(mb);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            prefabDepth++;
            GameObject go;
            try { go = new GameObject(source.name); }
            finally { prefabDepth--; }
            go.isPrefab = false;
            go.active = source.active;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform st = source.transform, gt = go.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            RectTransform sr = (RectTransform)st, gr = (RectTransform)gt;
            gr.anchoredPosition = sr.anchoredPosition;
            gr.sizeDelta = sr.sizeDelta;
            gr.anchorMin = sr.anchorMin;
            gr.anchorMax = sr.anchorMax;
            gr.pivot = sr.pivot;
            map[source] = go;
            map[st] = gt;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentT = gt;
                gt.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, t.GetGenericArguments()[0], map));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // ---- scenes ----

        internal static AsyncOperation QueueLoad(int buildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add(Tuple.Create(buildIndex, mode, op));
            return op;
        }

        static void RunPendingLoads()
        {
            var loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (var load in loads)
            {
                if (load.Item2 == LoadSceneMode.Single)
                {
                    foreach (GameObject go in objects.ToArray())
                    {
                        if (go.transform.parent == null && go.scene.buildIndex != -1) DestroyNow(go);
                    }
                    loadedScenes.Clear();
                }
                if (!loadedScenes.Contains(load.Item1)) loadedScenes.Add(load.Item1);
                if (load.Item2 == LoadSceneMode.Single) activeScene = load.Item1;
                BuildScene(load.Item1);
                load.Item3.isDone = true;
                SceneManager.RaiseLoaded(new Scene(load.Item1), load.Item2);
            }
        }

        static void BuildScene(int buildIndex)
        {
            int before = buildingScene;
            buildingScene = buildIndex;
            try
            {
                if (sceneBuilders.TryGetValue(buildIndex, out Action build)) Build(build);
            }
            finally { buildingScene = before; }
        }
    }
}
