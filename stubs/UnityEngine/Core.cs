// Stand-in for the Unity engine's Object, Component, Behaviour, MonoBehaviour, GameObject, Transform, coroutine
// yields and script attributes (not the engine itself); Engine.cs runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        [NonSerialized] internal int instanceId = ++_nextId;
        [NonSerialized] internal bool destroyed, destroyQueued;
        [SerializeField] string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;
        // Destroyed objects equal null, like the engine's.
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        // Active scene objects only.
        public static T FindObjectOfType<T>() where T : Object => Engine.FindObjectsOfType<T>(false).Find(o => true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, position, rotation);
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool awakened, onState, started;   // Awake ran; OnEnable ran last; Start ran
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(this); } }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.IsLive;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, value == null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            if (!Engine.LiveForCoroutine(this)) return null;
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(m, this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new();
        [NonSerialized] internal bool asset, ddol, dying;   // prefab (EngineHost.MakePrefab); DontDestroyOnLoad root; being destroyed
        [NonSerialized] bool m_Active = true;
        public GameObject(string name = "New Game Object") : this(name, new Transform()) { }
        internal GameObject(string name, Transform t) { this.name = name; t.m_GameObject = this; components.Add(t); Engine.objects.Add(this); }
        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag that is not defined in its
        /// tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_Active;
        public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.m_Parent) if (!t.gameObject.m_Active) return false; return true; } }
        internal bool IsAsset { get { for (var t = transform; t != null; t = t.m_Parent) if (t.gameObject.asset) return true; return false; } }
        // In a scene (not an asset), not destroyed, active in hierarchy.
        internal bool IsLive => !destroyed && !dying && activeInHierarchy && !IsAsset;
        internal void SetActiveNoRefresh(bool value) => m_Active = value;
        public void SetActive(bool value) { if (m_Active == value) return; m_Active = value; Engine.Refresh(this); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.Find(rc.type.IsInstanceOfType) == null) AddComponent(rc.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            Engine.Refresh(c);
            return c;
        }
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in components) if (c is T t) r.Add(t); return r.ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Collect(this, includeInactive, r); return r.ToArray(); }
        static void Collect<T>(GameObject go, bool all, List<T> into)
        {
            if (!all && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t) into.Add(t);
            foreach (var ch in go.transform.m_Children) Collect(ch.gameObject, all, into);
        }
        // Every MonoBehaviour of the object (1-arg method preferred when a value is given); not to inactive objects.
        public void SendMessage(string methodName, object value = null)
        {
            if (IsLive && !Engine.SendToObject(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().Find(go => go.tag == tag && go.activeInHierarchy);
    }

    // position = parent position + localPosition (parent rotation is not applied to positions);
    // local euler angles are kept as given.
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new();
        [NonSerialized] internal Vector3 m_LocalPosition, m_LocalEuler;
        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        public Vector3 localEulerAngles { get => Quaternion.Normalize360(m_LocalEuler); set => m_LocalEuler = value; }
        /// <summary>
        /// Only the translation is filled in here, whereas Unity's matrix also carries rotation and
        /// scale.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { var p = position; return new() { m03 = p.x, m13 = p.y, m23 = p.z }; } }
        internal Transform root => m_Parent == null ? this : m_Parent.root;
        /// <summary>
        /// Adds the angles to the stored Euler values, whereas Unity composes a rotation about the
        /// local axes, which gives a different result once more than one axis turns.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => m_LocalEuler += new Vector3(xAngle, yAngle, zAngle);
        /// <summary>
        /// Does nothing for a root object, whereas Unity moves a root to the end of its scene's
        /// root order.
        /// </summary>
        public void SetAsLastSibling() { if (m_Parent != null) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); } }
        // worldPositionStays: keep the world position (else the local values).
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == m_Parent) return;
            Vector3 wp = position;
            bool ddol = root.gameObject.ddol;
            SetParentNoRefresh(p);
            if (p == null) gameObject.ddol = ddol;
            if (!worldPositionStays) { Engine.Refresh(gameObject); return; }
            position = wp;
            Engine.Refresh(gameObject);
        }
        internal void SetParentNoRefresh(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal string MethodName;
        internal IEnumerator Routine;
        internal object Wait;
        internal int StepFrame;
        internal double ResumeAt;
        internal bool Done;
    }
    // Scaled time (time scale 0 freezes it).
    public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class WaitForSecondsRealtime { internal readonly float seconds; public WaitForSecondsRealtime(float time) => seconds = time; }

    // Instantiate and JsonUtility copy [SerializeField] fields; AddComponent adds a RequireComponent type first.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { internal readonly Type type; public RequireComponent(Type requiredComponent) => type = requiredComponent; }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// The argument is dropped here, whereas Unity keeps it in the public readonly header field;
    /// SpaceAttribute likewise drops what Unity keeps in height.
    /// </summary>
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
}
