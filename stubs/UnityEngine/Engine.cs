// Stand-in for the Unity engine's player loop (not the engine itself): object registry, lifecycle messages
// by method name, frame phases, coroutines, Invoke, deferred Destroy, Instantiate, triggers, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so deltaTime never varies, whereas Unity measures
        /// the real time between frames.
        /// </summary>
        internal const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<Collider> colliders = new();
        internal static readonly Dictionary<int, Action> sceneBuilders = new();
        static readonly List<(int, bool)> pendingLoads = new();
        internal static int activeScene = -1, deferDepth;
        static bool inFrame;
        internal static double time, realtime;
        internal static float timeScale = 1f, deltaTime;
        static int frameCount;
        static readonly List<Coroutine> coroutines = new();
        class InvokeEntry { public MonoBehaviour Target; public string Name; public double Due; public float Rate; public bool Cancelled; }
        static readonly List<InvokeEntry> invokes = new();
        static readonly List<Object> pendingDestroy = new();
        static readonly List<KeyValuePair<Object, double>> timedDestroy = new();
        static HashSet<(int, int)> contacts = new();

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
        }
        internal static List<GameObject> LiveObjects() => objects.FindAll(go => !go.destroyed && !go.IsAsset);
        internal static List<T> FindObjectsOfType<T>(bool includeInactive)
        {
            var r = new List<T>();
            foreach (var go in LiveObjects())
                if (includeInactive || go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t) r.Add(t);
            return r;
        }

        // ---------------------------------------------------------------- messages
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new();
        // Any access level, declared on the type or a base below MonoBehaviour.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            if (methodCache.TryGetValue((type, name, paramCount), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == paramCount) { m = mi; break; }
            return methodCache[(type, name, paramCount)] = m;
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        // Logs what it throws, like the engine does for its messages.
        static void CallSafe(MethodInfo m, object target, object[] args, MonoBehaviour startRoutine = null)
        {
            try { if (m.Invoke(target, args) is IEnumerator e && startRoutine != null) StartCoroutine(startRoutine, e, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }
        internal static void CallMessage(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m != null) CallSafe(m, c, null, (MonoBehaviour)c);
        }
        internal static bool SendToObject(GameObject go, string methodName, object value)
        {
            bool got = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), methodName, 1) ?? FindMethod(mb.GetType(), methodName, 0);
                if (m == null) continue;
                got = true;
                CallSafe(m, mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return got;
        }

        // ---------------------------------------------------------------- lifecycle
        internal static void Refresh(GameObject go) { if (deferDepth == 0) RefreshTree(go); }
        internal static void Refresh(Component c) { if (deferDepth == 0) RefreshComponent(c); }
        static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) RefreshComponent(c);
            foreach (var ch in go.transform.m_Children.ToArray()) RefreshTree(ch.gameObject);
        }
        // Awake once the component is in a live object (even if disabled), then OnEnable / OnDisable on changes.
        static void RefreshComponent(Component c)
        {
            if (c.destroyed) return;
            var go = c.m_GameObject;
            bool mono = c is MonoBehaviour;
            if (go.IsLive && !c.awakened) { c.awakened = true; if (mono) CallMessage(c, "Awake"); }
            bool on = !c.destroyed && go.IsLive && c.awakened && (!(c is Behaviour b) || b.enabled);
            if (on != c.onState) { c.onState = on; if (mono) CallMessage(c, on ? "OnEnable" : "OnDisable"); }
            if (mono && (go.dying || !go.activeInHierarchy)) StopCoroutines((MonoBehaviour)c, null);
        }
        // Runs a builder with the lifecycle held back, then wakes what it made, root by root.
        internal static void Build(Action builder)
        {
            deferDepth++;
            try { builder(); }
            finally { deferDepth--; }
            if (deferDepth == 0)
                foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.m_Parent == null) RefreshTree(go);
        }

        // ---------------------------------------------------------------- frame
        internal static void Frame()
        {
            inFrame = true;
            try
            {
                frameCount++;
                deltaTime = FrameTime * timeScale;
                time += deltaTime;
                // Advances by the fixed frame length, not by wall-clock time as Unity's realtime
                // clock does.
                realtime += FrameTime;
                Input.BeginFrame();
                for (bool any = true; any;)   // Start, again while new behaviours appear
                {
                    any = false;
                    foreach (var mb in behaviours.ToArray())
                        if (!mb.started && mb.onState && !mb.destroyed) { mb.started = any = true; CallMessage(mb, "Start"); }
                }
                // Only Update is sent each frame. Unity also sends FixedUpdate and LateUpdate, and
                // it runs physics and trigger messages before Update rather than after coroutines
                // as here.
                CallAll("Update");
                RunInvokes();
                foreach (var co in coroutines.ToArray())
                {
                    if (co.Done) continue;
                    if (co.Owner.destroyed || !co.Owner.gameObject.IsLive) co.Done = true;
                    else if (IsReady(co)) Step(co);
                }
                RunTriggers();
                ProcessDestroys();
            }
            finally { inFrame = false; }
            while (pendingLoads.Count > 0)
            {
                var (index, additive) = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                DoLoad(index, additive);
            }
            Compact();
        }
        static void CallAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.onState && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message, 0) is MethodInfo m) CallSafe(m, mb, null);
        }

        // ---------------------------------------------------------------- Invoke
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) => invokes.Add(new InvokeEntry { Target = mb, Name = name, Due = time + delay, Rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in invokes) if (e.Target == (object)mb && (name == null || e.Name == name)) e.Cancelled = true;
        }
        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.Cancelled || time + 1e-6 < e.Due) continue;
                if (e.Target.destroyed) { e.Cancelled = true; continue; }
                if (e.Rate > 0) e.Due += e.Rate; else e.Cancelled = true;
                var m = FindMethod(e.Target.GetType(), e.Name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Name + " couldn't be called.");
                else CallSafe(m, e.Target, null);
            }
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (!LiveForCoroutine(mb)) return null;
            var co = new Coroutine { Owner = mb, MethodName = methodName };
            co.Routine = routine ?? throw new NullReferenceException("routine is null");
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static bool LiveForCoroutine(MonoBehaviour mb)
        {
            if (mb.gameObject.IsLive) return true;
            Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
            return false;
        }
        // name null: all of them.
        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (var co in coroutines) if (co.Owner == (object)mb && (name == null || co.MethodName == name)) co.Done = true;
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.Routine.MoveNext(); }
            catch (Exception e) { co.Done = true; Debug.LogException(e); return; }
            if (co.Done) return;
            if (!more) { co.Done = true; return; }
            var y = co.Routine.Current;
            co.Wait = y;
            co.StepFrame = frameCount;
            co.ResumeAt = y is WaitForSeconds ws ? time + ws.seconds : y is WaitForSecondsRealtime wr ? realtime + wr.seconds : 0;
        }
        /// <summary>
        /// Any yielded value other than the two WaitForSeconds kinds resumes on the next frame.
        /// Unity makes a yielded Coroutine wait until that coroutine ends, and it polls a
        /// CustomYieldInstruction until it is done.
        /// </summary>
        static bool IsReady(Coroutine co) => frameCount > co.StepFrame && co.Wait switch
        {
            WaitForSeconds => time + 1e-6 >= co.ResumeAt,
            WaitForSecondsRealtime => realtime + 1e-6 >= co.ResumeAt,
            _ => true
        };

        // ---------------------------------------------------------------- destroy
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null || obj.destroyQueued) return;
            if (t > 0f) { timedDestroy.Add(new(obj, time + t)); return; }
            obj.destroyQueued = true;
            pendingDestroy.Add(obj);
        }
        static void ProcessDestroys()
        {
            foreach (var kv in timedDestroy.ToArray())
                if (time + 1e-6 >= kv.Value) { timedDestroy.Remove(kv); Destroy(kv.Key, 0f); }
            while (pendingDestroy.Count > 0)
            {
                var now = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in now) if (!o.destroyed) { if (o is GameObject go) DestroyGameObject(go); else if (o is Component c) DestroyComponent(c); else o.destroyed = true; }
            }
        }
        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.transform.m_Children) Collect(ch.gameObject, into);
        }
        // OnDisable then OnDestroy for the object and all children.
        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all) g.dying = true;
            foreach (var g in all) foreach (var c in g.components.ToArray()) RefreshComponent(c);
            foreach (var g in all) foreach (var c in g.components.ToArray()) if (c.awakened && c is MonoBehaviour && !c.destroyed) CallMessage(c, "OnDestroy");
            foreach (var g in all)
            {
                foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) { CancelInvoke(mb, null); StopCoroutines(mb, null); } }
                g.destroyed = true;
            }
            go.transform.m_Parent?.m_Children.Remove(go.transform);
        }
        static void DestroyComponent(Component c)
        {
            bool mono = c is MonoBehaviour;
            if (c.onState) { c.onState = false; if (mono) CallMessage(c, "OnDisable"); }
            if (c.awakened && mono) CallMessage(c, "OnDestroy");
            c.destroyed = true;
            c.m_GameObject.components.Remove(c);
            if (c is MonoBehaviour mb) { CancelInvoke(mb, null); StopCoroutines(mb, null); }
        }
        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.Done);
            invokes.RemoveAll(e => e.Cancelled);
        }
        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.m_Parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.ddol = true;
        }

        // ---------------------------------------------------------------- Instantiate
        internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            var visited = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component sc) CopyFields(sc, kv.Value, map, visited);
            var st = src.transform; var ct = clone.transform;
            if (parent != null) ct.SetParentNoRefresh(parent);   // keeps local values
            else { ct.m_LocalPosition = pos ?? st.position; ct.m_LocalEuler = rot?.eulerAngles ?? st.localEulerAngles; }
            Refresh(clone);
            return original is Component oc ? (Object)map[oc] : clone;
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var srcT = src.transform;
            var t = new Transform { m_LocalPosition = srcT.m_LocalPosition, m_LocalEuler = srcT.m_LocalEuler };
            var go = new GameObject(src.name, t) { tag = src.tag };
            go.SetActiveNoRefresh(src.activeSelf);
            map[src] = go; map[srcT] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = go;
                go.components.Add(cc);
                ComponentAdded(cc);
                map[c] = cc;
            }
            foreach (var ch in srcT.m_Children) CloneTree(ch.gameObject, map).transform.SetParentNoRefresh(t);
            return go;
        }
        // What the engine serializes: public and [SerializeField] fields, not [NonSerialized] or readonly
        // (every non-[NonSerialized] field of the stand-in's own types).
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Dictionary<object, object> visited)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (engine || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, visited));
            }
        }
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        // References into the cloned hierarchy point to the clone; lists, arrays and [Serializable] classes are copied.
        static object CopyValue(object v, Dictionary<object, object> map, Dictionary<object, object> visited)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var c) ? c : v;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (visited.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                visited[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, visited), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                visited[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, visited));
                return nl;
            }
            // Objects of types that are not [Serializable], or that come from System namespaces
            // such as Dictionary, end up shared by reference between original and clone. Unity
            // does not serialize these, so its clone keeps its own initial value.
            if (!t.IsSerializable || (t.Namespace ?? "").StartsWith("System")) return v;
            var n = memberwiseClone.Invoke(v, null);
            visited[v] = n;
            for (var bt = t; bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map, visited));
            return n;
        }

        // ---------------------------------------------------------------- triggers
        // World-axis boxes (BoxCollider: position, size); OnTriggerEnter when
        // an overlap of two colliders (one a trigger, not on the same object) starts.
        static void RunTriggers()
        {
            // Unity also needs a moving physics body, such as a Rigidbody, on at least one of the
            // pair before it sends trigger messages.
            var cs = colliders.FindAll(c => !c.destroyed && c.enabled && c.m_GameObject.IsLive);
            int n = cs.Count;
            var mins = new Vector3[n]; var maxs = new Vector3[n]; var keys = new float[n]; var order = new int[n];
            for (int i = 0; i < n; i++)
            {
                var b = cs[i] as BoxCollider;
                // Colliders other than BoxCollider are taken as a single point at their position,
                // whatever shape Unity would give them.
                var half = b == null ? default : b.size * 0.5f;
                var ctr = cs[i].transform.position;
                mins[i] = ctr - half; maxs[i] = ctr + half; keys[i] = mins[i].z; order[i] = i;
            }
            Array.Sort(keys, order);
            var now = new HashSet<(int, int)>();
            for (int ii = 0; ii < n; ii++)
            {
                int i = order[ii];
                for (int jj = ii + 1; jj < n && keys[jj] <= maxs[i].z; jj++)
                {
                    int j = order[jj]; Collider a = cs[i], b = cs[j];
                    if (!(a.isTrigger || b.isTrigger) || a.m_GameObject == (object)b.m_GameObject) continue;
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y) continue;
                    var key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
                    now.Add(key);
                    // Only the start of an overlap is reported, whereas Unity also sends
                    // OnTriggerStay while it lasts and OnTriggerExit when it ends.
                    if (!contacts.Contains(key)) { SendTrigger(a, b); SendTrigger(b, a); }
                }
            }
            contacts = now;
        }
        // To every MonoBehaviour of the object, enabled or not.
        static void SendTrigger(Collider self, Collider other)
        {
            if (self.destroyed || !self.enabled || !self.m_GameObject.IsLive) return;
            foreach (var c in self.m_GameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && FindMethod(mb.GetType(), "OnTriggerEnter", 1) is MethodInfo m
                    && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider))) CallSafe(m, mb, new object[] { other });
        }

        // ---------------------------------------------------------------- scenes
        // Asked during a frame: at the end of that frame; outside a frame: at once.
        internal static void LoadScene(int index, bool additive)
        {
            if (!sceneBuilders.ContainsKey(index)) Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
            else if (inFrame) pendingLoads.Add((index, additive));
            else DoLoad(index, additive);
        }
        static void DoLoad(int index, bool additive)
        {
            if (!additive)
            {
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.transform.m_Parent == null && !go.asset && !go.ddol) DestroyGameObject(go);
                pendingDestroy.RemoveAll(o => o.destroyed);
                activeScene = index;
            }
            Build(sceneBuilders[index]);
            Compact();
        }

        internal static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.m_Parent == null) { try { DestroyGameObject(go); } catch (Exception) { } }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            timedDestroy.Clear(); contacts.Clear(); pendingLoads.Clear(); sceneBuilders.Clear(); methodCache.Clear();
            deferDepth = 0; activeScene = -1; inFrame = false; time = realtime = 0; timeScale = 1f; deltaTime = 0f; frameCount = 0;
        }
    }
}
