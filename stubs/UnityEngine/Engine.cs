// Stand-in for Unity's player loop (UnityEngine): life cycle calls, frames, coroutines, destroys, Instantiate,
// plus Time, Debug, Application and Screen. The host (example/) drives it with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frame_time = 0.02f;
        internal static bool building_assets;
        static bool holding;
        static int creation_counter;
        static List<GameObject> scene_objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<(Type, string, int), MethodInfo> method_cache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static Action end_of_frame;

        #region Host calls
        /// <summary>Objects created until EndAssets are assets (prefabs): no life cycle, no scene query.</summary>
        public static void BeginAssets() { building_assets = true; }
        public static void EndAssets() { building_assets = false; }

        /// <summary>Builds a scene: life cycle calls are held until the builder ends, then run in creation order.</summary>
        public static void BuildScene(Action builder)
        {
            holding = true;
            try { builder(); }
            finally { holding = false; }
            foreach (GameObject go in scene_objects.ToArray()) Refresh(go);
        }

        public static void Step()
        {
            Time.BeginFrame(frame_time);
            Each(b => { if (!b.started && b.isActiveAndEnabled) { b.started = true; (b as MonoBehaviour)?.Message("Start"); } });
            if (Time.timeScale > 0f)
            {
                Time.in_fixed = true;
                // FixedUpdate runs exactly once per frame here whenever timeScale is above zero,
                // and never catches up on elapsed time. Unity runs it zero or more times per
                // frame, depending on how much game time has passed since the last fixed step.
                Each(b => (b as MonoBehaviour)?.Message("FixedUpdate"));
                Time.in_fixed = false;
            }
            Input.SendMouseEvents();
            Each(b => { if (b.started) (b as MonoBehaviour)?.Message("Update"); });
            RunCoroutines(false);
            Each(b => b.EngineUpdate());
            Each(b => { if (b.started) (b as MonoBehaviour)?.Message("LateUpdate"); });
            RunCoroutines(true);
            Renderer.UpdateVisibility();
            RunDestroys();
            end_of_frame?.Invoke();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / frame_time);
            for (int i = 0; i < frames && !Application.quitting; i++) Step();
        }

        public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        public static IEnumerable<GameObject> SceneObjects() { return scene_objects.Where(g => !g.is_destroyed).ToArray(); }

        /// <summary>Forgets every scene object and coroutine (a fresh start of the player).</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene_objects.ToArray())
            {
                go.is_destroyed = true;
                foreach (Component c in go.components) c.is_destroyed = true;
            }
            scene_objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            end_of_frame = null;
            Time.Reset();
            Input.Reset();
            Application.quitting = false;
        }
        #endregion

        internal static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !c.is_destroyed)
                    {
                        MethodInfo m = FindMethod(mb.GetType(), message, -1);
                        if (m != null) Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                    }
        }

        internal static void SendQuiet(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !c.is_destroyed) mb.Message(message);
        }

        static void Each(Action<Behaviour> action)
        {
            foreach (GameObject go in scene_objects.ToArray())
            {
                if (go.is_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.isActiveAndEnabled) action(b);
            }
        }

        internal static void Register(GameObject go)
        {
            go.creation_index = ++creation_counter;
            if (!go.is_asset) scene_objects.Add(go);
        }

        #region Life cycle
        internal static void RefreshTree(GameObject go)
        {
            if (holding || go.is_asset) return;
            Refresh(go);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static void Refresh(GameObject go)
        {
            if (go.is_destroyed || go.is_asset) return;
            bool active = go.activeInHierarchy;
            if (!active) StopCoroutines(go);
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || c.is_destroyed) continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    b.EngineAwake();
                    if (go.is_destroyed || !go.activeInHierarchy) return;
                }
                bool now = active && b.enabled && b.awoken;
                if (now == b.was_enabled) continue;
                b.was_enabled = now;
                if (now) b.EngineEnable();
                else b.EngineDisable();
            }
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.is_destroyed || obj.destroy_pending) return;
            obj.destroy_pending = true;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var pair in destroys.ToArray())
            {
                if (pair.Value > Time.time) continue;
                destroys.Remove(pair);
                DestroyNow(pair.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.is_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.is_destroyed = true;
                go.transform.m_parent?.children.Remove(go.transform);
                scene_objects.Remove(go);
                StopCoroutines(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.is_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.is_destroyed) return;
            if (c is Behaviour b && !c.gameObject.is_asset)
            {
                if (b.was_enabled) { b.was_enabled = false; b.EngineDisable(); }
                if (b.awoken) b.EngineDestroy();
            }
            if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            c.is_destroyed = true;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method_name)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            Coroutine co = new Coroutine { owner = owner, routine = routine, method_name = method_name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && match(co)) co.Stop();
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner.m_game_object == (object)go) co.Stop();
        }

        static void Advance(Coroutine co)
        {
            co.last_frame = Time.frameCount;
            co.waiting = null;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || co.finished)
            {
                co.finished = true;
                coroutines.Remove(co);
                return;
            }
            object y = co.routine.Current;
            co.waiting = y;
            if (y is WaitForSeconds w) co.resume_time = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.waiting = StartCoroutine(co.owner, nested, null);
        }

        static bool Ready(Coroutine co, bool end_of_frame_phase)
        {
            object y = co.waiting;
            if (y is WaitForEndOfFrame) return end_of_frame_phase;
            if (end_of_frame_phase) return false;
            if (co.last_frame == Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= co.resume_time - 1e-5f;
            if (y is Coroutine c) return c.finished;
            if (y is AsyncOperation ao) return ao.isDone;
            return true;
        }

        static void RunCoroutines(bool end_of_frame_phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) { coroutines.Remove(co); continue; }
                if (co.owner.is_destroyed || !co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, end_of_frame_phase)) Advance(co);
            }
        }
        #endregion

        #region Reflection
        internal static MethodInfo FindMethod(Type type, string name, int param_count)
        {
            var key = (type, name, param_count);
            if (method_cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (param_count == -1 ? n <= 1 : n == param_count) { found = m; break; }
                }
                if (found != null) break;
            }
            method_cache[key] = found;
            return found;
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        #endregion

        #region Serialization
        internal static bool NeedsRect(Type type)
        {
            return type.Namespace == "UnityEngine.UI" || type == typeof(Canvas) || type == typeof(CanvasGroup);
        }

        internal static void MakeRect(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_game_object = go;
            rt.CopyPlacement(old);
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.children[old.m_parent.children.IndexOf(old)] = rt;
            rt.children = old.children;
            foreach (Transform c in rt.children) c.m_parent = rt;
            go.components[go.components.IndexOf(old)] = rt;
            go.m_transform = rt;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                    bool own = f.DeclaringType.Assembly == typeof(Engine).Assembly;
                    if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
        }

        static bool IsSerializable(Type t)
        {
            if (t == typeof(object)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsValueType ? t.Namespace == "UnityEngine" || t.IsSerializable : t.IsSerializable;
        }

        /// <summary>As Unity's serializer does on AddComponent: serialized strings, arrays, lists and classes are never null.</summary>
        internal static void InitSerialized(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                object value = NewValue(f.FieldType, depth);
                if (value != null) f.SetValue(obj, value);
            }
        }

        static object NewValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return t.IsGenericType ? null : NewUninitialized(t, depth);
            object value = Activator.CreateInstance(t, true);
            if (!t.IsGenericType) InitSerialized(value, depth + 1);
            return value;
        }

        static object NewUninitialized(Type t, int depth)
        {
            object value = RuntimeHelpers.GetUninitializedObject(t);
            InitSerialized(value, depth + 1);
            return value;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                return copy;
            }
            var map = new Dictionary<object, object>();
            bool was_holding = holding;
            holding = true;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
            }
            finally { holding = was_holding; }
            RefreshTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active_self = source.active_self;
            foreach (Component c in source.components)
            {
                if (c.is_destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_game_object = copy;
                copy.components.Add(nc);
                if (nc is Transform t) copy.m_transform = t;
                map[c] = nc;
            }
            copy.transform.CopyPlacement(source.transform);
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_parent = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(Object)) continue;
                f.SetValue(to, CloneValue(f.GetValue(from), f.FieldType, map));
            }
        }

        static object CloneValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (type.IsValueType) return value;
            if (value is Array array)
            {
                Type et = type.GetElementType();
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), et, map), i);
                return copy;
            }
            if (value is IList list)
            {
                Type et = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CloneValue(item, et, map));
                return copy;
            }
            bool has_ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            object obj = has_ctor ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, obj, map);
            return obj;
        }
        #endregion
    }

    public static class Time
    {
        static float m_time_scale = 1f;
        internal static bool in_fixed;
        static float m_delta;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get { return m_delta; } }
        public static float deltaTime { get { return in_fixed ? fixedDeltaTime * m_time_scale : m_delta * m_time_scale; } }
        public static float timeScale { get { return m_time_scale; } set { m_time_scale = Mathf.Max(0f, value); } }

        internal static void BeginFrame(float dt)
        {
            m_delta = dt;
            // Every frame overwrites fixedDeltaTime with the frame length, so a value set by a
            // script only lasts until the next Step. Unity keeps the configured fixed step, 0.02
            // by default, and does not tie it to the frame length.
            fixedDeltaTime = dt;
            frameCount++;
            unscaledTime += dt;
            time += dt * m_time_scale;
        }

        internal static void Reset()
        {
            time = unscaledTime = 0f;
            frameCount = 0;
            m_time_scale = 1f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the host prints them, a test may collect them.</summary>
        public static Action<LogType, string> sink = (type, line) => Console.WriteLine(type == LogType.Log ? line : type + ": " + line);

        public static void Log(object message) { sink(LogType.Log, message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { sink(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogError(object message) { sink(LogType.Error, message?.ToString() ?? "Null"); }
        public static void LogException(Exception exception) { sink(LogType.Exception, exception.ToString()); }
        /// <summary>
        /// The DrawLine and DrawRay methods do nothing in this stub. Unity draws these lines in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        /// <summary>
        /// The system language is a writable field that is fixed at English unless the host changes
        /// it. Unity reports the operating system's language through a read-only property.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quitting;

        public static void Quit()
        {
            // Quit sends OnApplicationQuit at once and then only sets the quitting flag, which
            // Engine.Run checks; a host calling Step directly keeps running frames. A Unity player
            // actually closes, and in the Editor Unity ignores the call.
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            quitting = true;
        }

        /// <summary>
        /// OpenURL only writes the URL to the log. Unity hands the URL to the system so that it
        /// opens in a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a pair of writable fields fixed at 1280 by 720 unless the host
        /// changes them. Unity reports the actual window or display size through read-only
        /// properties.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
