// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the inspector attributes. The player loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool is_destroyed;
        [NonSerialized] internal bool destroy_pending;
        [SerializeField] string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.is_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other == null ? is_destroyed : ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the short type name is shown here; Unity's ToString gives the full name, such as
        /// UnityEngine.GameObject.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dont_destroy = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T tg) result.Add(tg);
                foreach (Component c in go.components)
                    if (c is T t && !c.is_destroyed) result.Add(t);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool active_self = true;
        [NonSerialized] internal bool is_asset;
        [NonSerialized] internal bool dont_destroy;
        [NonSerialized] internal int creation_index;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool with_transform)
        {
            this.name = name;
            is_asset = Engine.building_assets;
            Engine.Register(this);
            if (with_transform) AttachNew(typeof(Transform));
        }

        /// <summary>
        /// Any tag is accepted here; Unity throws when the tag isn't defined in the tag manager.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        /// <summary>
        /// Any int is accepted here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return active_self; } }
        public bool activeInHierarchy
        {
            get
            {
                if (is_destroyed) return false;
                Transform p = m_transform.parent;
                return active_self && (p == null || p.gameObject.activeInHierarchy);
            }
        }
        public bool CompareTag(string tag) { return m_tag == tag; }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            active_self = value;
            Engine.RefreshTree(this);
        }

        internal Component AttachNew(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform)) Engine.MakeRect(this);
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_game_object = this;
            if (c is Transform t)
            {
                if (m_transform != null) return m_transform;
                m_transform = t;
                components.Insert(0, t);
                return t;
            }
            if (Engine.NeedsRect(type) && !(m_transform is RectTransform)) Engine.MakeRect(this);
            Engine.InitSerialized(c);
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = AttachNew(type);
            Engine.RefreshTree(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.is_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.is_destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool include_inactive, List<T> list)
        {
            if (go.is_destroyed || (!include_inactive && !go.ActiveChain())) return;
            foreach (Component c in go.components)
                if (!c.is_destroyed && c is T t) list.Add(t);
            foreach (Transform child in go.m_transform.children)
                Collect(child.gameObject, include_inactive, list);
        }
        internal bool ActiveChain()
        {
            Transform p = m_transform.parent;
            return active_self && (p == null || p.gameObject.ActiveChain());
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                if (!t.gameObject.ActiveChain()) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = m_transform; t != null; t = t.parent)
                if (t.gameObject.ActiveChain()) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.is_destroyed) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value != null ? 1 : -1);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
                Engine.Invoke(c, m, args);
            }
            // A missing receiver is only logged as information here; Unity's default SendMessage
            // reports it as an error.
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Only an exact name matches here; Unity also treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_game_object;

        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object?.transform; } }
        public override string name { get { return m_game_object != null ? m_game_object.name : base.name; } set { if (m_game_object != null) m_game_object.name = value; else base.name = value; } }
        public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }
        public bool CompareTag(string tag) { return m_game_object.CompareTag(tag); }
        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
        public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_game_object.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_game_object.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return m_game_object.GetComponentsInParent<T>(); }
        public void SendMessage(string methodName) { m_game_object.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_game_object.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool was_enabled;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_game_object != null) Engine.RefreshTree(m_game_object);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && !is_destroyed && m_game_object != null && m_game_object.activeInHierarchy; } }

        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
        internal virtual void EngineUpdate() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal Dictionary<string, Action> messages;

        public MonoBehaviour() { }

        internal void Message(string method)
        {
            if (messages == null) messages = new Dictionary<string, Action>();
            if (!messages.TryGetValue(method, out Action a))
            {
                MethodInfo m = Engine.FindMethod(GetType(), method, 0);
                a = m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, m);
                messages[method] = a;
            }
            if (a == null) return;
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal override void EngineAwake() { Message("Awake"); }
        internal override void EngineEnable() { Message("OnEnable"); }
        internal override void EngineDisable() { Message("OnDisable"); }
        internal override void EngineDestroy() { Message("OnDestroy"); }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            // On an inactive object the method isn't called here and Engine gets a null routine;
            // Unity logs an error and starts nothing.
            if (!gameObject.activeInHierarchy) return Engine.StartCoroutine(this, null, methodName);
            IEnumerator routine = (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null);
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method_name == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.InitSerialized(so);
            return so;
        }
    }

    #region Yield instructions
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method_name;
        internal bool finished;
        internal object waiting;
        internal float resume_time;
        internal int last_frame = -1;

        internal void Stop() { finished = true; }
    }
    #endregion

    #region Attributes
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// Names at most two types here; Unity's RequireComponent also has a three-type constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    #endregion
}
