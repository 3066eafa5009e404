// Stand-in for Unity's assets and scenes (UnityEngine, UnityEngine.SceneManagement): Resources, placeholder
// Sprite/AudioClip/Shader/Material, SceneManager with host-registered scene builders, PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host call: serves the asset under that path (a prefab must be built between Engine.BeginAssets and EndAssets).</summary>
        public static void Register(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// A path naming one asset returns nothing here, since only keys under path/ match, while
        /// Unity's LoadAll returns that asset.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            return assets.Where(p => p.Key.StartsWith(prefix)).Select(p => p.Value).OfType<T>().ToArray();
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        float m_length;
        public AudioClip(string name, float length) { this.name = name; m_length = length; }
        public float length { get { return m_length; } }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        /// <summary>Stand-in: the clip repeats while this bool parameter of its Animator is true.</summary>
        public string repeat_while;
        /// <summary>Stand-in: when it ends, the clip hands back to this repeating clip if that one's bool holds.</summary>
        public string hands_back_to;
        public AnimationEvent[] events = new AnimationEvent[0];

        public AnimationClip() { }
        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.events = events;
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class Shader : Object
    {
        public Shader(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
    }

    /// <summary>
    /// This AsyncOperation has no allowSceneActivation, priority or completed event, so a load
    /// can't be held at 0.9 as it can in Unity.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        public bool isDone { get; internal set; }
        public float progress { get { return m_progress; } }
    }

    public sealed class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the values, in the working directory unless the host points elsewhere.</summary>
        public static string path = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                return values;
            }
        }

        /// <summary>Host call: forget what was read, so the next use reads the file again (a restart).</summary>
        public static void Reload() { values = null; }

        static string Get(string key, char type) { return Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = "s:" + value; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// The file is written only here; Unity also saves PlayerPrefs when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        /// <summary>Host call: the builder creates the scene's objects as the Unity scene file would.</summary>
        public static void Register(string name, Action builder) { builders[name] = builder; }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            Require(sceneName);
            pending.Add((sceneName, new AsyncOperation { m_progress = 0.9f }));
            Engine.end_of_frame -= Tick;
            Engine.end_of_frame += Tick;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Require(sceneName);
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneName, op));
            Engine.end_of_frame -= Tick;
            Engine.end_of_frame += Tick;
            return op;
        }

        static void Require(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        /// <summary>
        /// Progress here climbs 0.1 per end of frame up to 0.9, then the next end of frame builds
        /// the scene; only the first queued load advances, so a later LoadScene waits behind an
        /// async one, whereas Unity's progress tracks the real loading work.
        /// </summary>
        static void Tick()
        {
            if (pending.Count == 0) return;
            var (name, op) = pending[0];
            if (op.m_progress < 0.9f)
            {
                op.m_progress = Mathf.Min(0.9f, op.m_progress + 0.1f);
                return;
            }
            pending.RemoveAt(0);
            Load(name);
            op.m_progress = 1f;
            op.isDone = true;
        }

        /// <summary>Destroys every scene object but those kept with DontDestroyOnLoad, then builds the named scene.</summary>
        public static void Load(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.transform.parent == null && !go.dont_destroy) Object.DestroyImmediate(go);
            active = new Scene { name = name };
            Engine.BuildScene(builders[name]);
        }
    }
}
