// The project's assets as the host serves them through Resources: placeholder art and clips, the localization
// data read from the game's Data/LocalizationData.tsv, and the prefabs.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameAssets
{
    static readonly string[] sprites = { "fishing", "attack", "gather", "inspect", "pick", "BubbleLight", "Lock", "ToRight", "ToLeft" };
    static readonly (string name, float length)[] clips =
    {
        ("MenuMusic", 120f), ("GameMusic", 120f), ("Build", 0.5f), ("PlayerEating", 1f), ("Craft", 0.5f), ("PickStone", 0.4f),
        ("WoodChop", 0.4f), ("TreeFall", 1.5f), ("Explosion", 1.5f), ("Button", 0.2f), ("Walk", 0.5f), ("Hurt", 0.4f),
        ("PickUp", 0.3f), ("Attack", 0.3f), ("Arrow", 0.3f), ("Rain", 10f), ("Lose", 10f), ("Pause", 10f)
    };

    /// <summary>
    /// Plain assets are registered first and the prefabs last, so anything a prefab loads from
    /// Resources during its own registration can already find the sprites, clips, shader and
    /// localization data.
    /// </summary>
    public static void Register()
    {
        foreach (string s in sprites) Resources.Register("Image/" + s, new Sprite(s));
        foreach (string s in new[] { "English", "Russian" }) Resources.Register("Flags/" + s, new Sprite(s));
        foreach (var c in clips) Resources.Register("Sounds/" + c.name, new AudioClip(c.name, c.length));
        Resources.Register("Shaders/Outlined_Diffuse_Bumped", new Shader("Outlined_Diffuse_Bumped"));
        Resources.Register("Data/LocalizationData", Localization());
        GamePrefabs.Register();
    }

    static LocalizationData Localization()
    {
        // The first line is a tab-separated header of language names; each later line holds one
        // entry, with one column per language in the header's order.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "LocalizationData.tsv"));
        LocalizationData data = ScriptableObject.CreateInstance<LocalizationData>();
        string[] langs = lines[0].Split('\t');
        for (int i = 0; i < langs.Length; i++)
        {
            // Each header cell must match a Languages member, otherwise Enum.Parse throws and
            // registration stops.
            LocalizationData.LocalizationLanguage lang = new LocalizationData.LocalizationLanguage { lang = Enum.Parse<Languages>(langs[i]) };
            // ToList runs the query at once, while i still holds this column; every row needs at
            // least i + 1 cells. For example, the row "a\tb" under the header "English\tRussian"
            // adds "a" to English.
            lang.values = lines.Skip(1).Select(l => l.Split('\t')[i]).ToList();
            data.data.Add(lang);
        }
        return data;
    }
}
