using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>The game run through the example as a user runs it: typed commands in, what prints out.</summary>
public static class Play
{
    /// <summary>
    /// Replaced on every Restart; Host writes all printed lines into it.
    /// </summary>
    static StringWriter output;
    /// <summary>
    /// One fixed file shared by every Play-based test, so these tests cannot run in parallel
    /// (TestWorld turns parallel runs off for the assembly).
    /// </summary>
    public static readonly string prefs = Path.Combine(Path.GetTempPath(), "island-tests-prefs.json");

    /// <summary>A fresh start of the program: no saved progress.</summary>
    public static void Start(string scene)
    {
        // Deleting the file is what makes Start a fresh install; Restart keeps the file.
        File.Delete(prefs);
        Restart(scene);
    }

    /// <summary>The program quits and starts again: statics back to their first values, saved progress kept.</summary>
    public static void Restart(string scene)
    {
        PlayerPrefs.path = prefs;
        // Any static added to the game must also be listed in statics, or its value leaks from one
        // test into the next.
        foreach (var (type, name, value) in statics) Field(type, name).SetValue(null, value);
        SignOut();
        Ads.instance = new Ads();
        // A fixed seed makes random picks such as tips repeat from run to run.
        Random.InitState(1);
        output = new StringWriter();
        Host.output = output;
        Host.Start(scene);
    }

    /// <summary>The local social platform as at the program's start: nobody signed in, nothing reported.</summary>
    public static void SignOut()
    {
        // Local keeps its user and achievements in static fields, so replacing Active alone would
        // keep an old sign-in and old progress.
        Social.Active = new Local();
        Field(typeof(Local), "user").SetValue(null, new LocalUser());
        ((System.Collections.IDictionary)Field(typeof(Local), "achievements").GetValue(null)).Clear();
    }

    /// <summary>
    /// Each value must box to the field's own type (0.5f for a float, 1 for an int); a value of
    /// another type can make SetValue fail.
    /// </summary>
    static readonly (System.Type, string, object)[] statics =
    {
        (typeof(StaticData), "Sound", 0.5f), (typeof(StaticData), "Music", 0.5f), (typeof(StaticData), "HigestLevel", 1),
        (typeof(StaticData), "level_data", null), (typeof(StaticData), "IsGooglePlayActivated", false),
        (typeof(StaticData), "XPOnStart", 0), (typeof(StaticData), "loaded", false), (typeof(Translator), "Loaded", false),
        (typeof(Translator), "_lang_key", 1), (typeof(WindowController), "mouse_over_it", null), (typeof(WindowController), "drop_action", null)
    };

    static FieldInfo Field(System.Type type, string name)
    {
        // NonPublic is included so private statics are reset too. A misspelled name gives null
        // here, and the SetValue call then throws.
        return type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
    }

    /// <summary>Runs the commands; what they printed.</summary>
    public static string Do(params string[] commands)
    {
        // Clearing first means Do returns only what these commands printed.
        output.GetStringBuilder().Clear();
        foreach (string c in commands) Host.Execute(c);
        return output.ToString();
    }

    public static PlayerScript player { get { return MainController.Instance.player; } }
    public static System.Collections.Generic.List<int> bag { get { return player.backpack.GetContainer(); } }

    public static T Get<T>(string name) where T : Component
    {
        // Throws if no scene object has the name; when names repeat, the first match wins.
        return Engine.SceneObjects().First(g => g.name == name).GetComponent<T>();
    }
}
