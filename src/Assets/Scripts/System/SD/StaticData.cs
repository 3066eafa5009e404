/*
 * Holds the game's global settings and save state in static fields and moves them to and from
 * PlayerPrefs. Init must run first: it fills the sprite and audio lookups, reads the volume
 * settings and the saved level, then sets loaded. Save rebuilds level_data from the live scene and
 * player, while Load replaces it with what was last stored under the "Data" key.
 */
using UnityEngine;

public static class StaticData
{
    public static float Sound = 0.5f;
    public static float Music = 0.5f;

    public static int ActualLevel = 1;
    public static int HigestLevel = 1;

    public static int[] UnlockIslandLevels = new int[] { 5 };
    public static LevelData level_data;

    public static bool IsGooglePlayActivated = false;

    public static int XPOnStart = 0;

    public static bool loaded = false;

    /// <summary>
    /// Первый вызов системы
    /// </summary>
    public static void Init()
    {
        // Asset lookups are filled before any saved data is read.
        DefaultValues.LoadSprites();
        DefaultValues.LoadAudio();
        LoadSettings();
        Load();
        loaded = true;
    }

    /// <summary>
    /// Сохранить
    /// </summary>
    public static void Save()
    {
        // The two existing-object lists are read from the current level_data before it is
        // replaced. Save therefore expects Load or an earlier Save to have set level_data, and it
        // carries those lists over unchanged.
        var objs = IOCollection.AllInteractableObjectsOnScene;
        var default_objs = level_data.existing_objects_list;
        var default_loot = level_data.existing_objects_attached_loot;
        level_data = new LevelData();

        for (int i = 0; i < objs.Count; i++)
        {
            InteractableObject obj = objs[i];
            level_data.list.Add(new LevelData.InterractableObjectLevelData()
            {
                id = obj.ID,
                position = obj.transform.position
            });
            if (obj.is_container)
            {
                // list[i] is the entry added just above, because the list grows by exactly one per
                // loop step, so each loot record points at the record of its own object.
                level_data.attached_loot.Add(new LevelData.AttachedLootLevelData()
                {
                    object_save_id = level_data.list[i],
                    loot = obj.LootInfo
                });
            }
        }

        level_data.player_loot = MainController.Instance.player.backpack.GetContainer();
        level_data.player_position = MainController.Instance.player.transform.position;
        level_data.destroyed_trees = TreeLoader.DestroyedTreesIDs;
        level_data.hp = MainController.Instance.player.hp.CurrentValue;
        level_data.hunger = MainController.Instance.player.hunger.CurrentValue;
        level_data.existing_objects_list = default_objs;
        level_data.existing_objects_attached_loot = default_loot;
        level_data.tutor_state = MainController.Instance.tutor.current_state;
        // When current_state is past the end of states, tutor_value is 0; otherwise it takes that
        // state's count.
        level_data.tutor_value = level_data.tutor_state >= MainController.Instance.tutor.states.Count
            ? 0
            : MainController.Instance.tutor.states[MainController.Instance.tutor.current_state].count;

        // Level data goes in as one serialized string and XP as a separate int key;
        // PlayerPrefs.Save then writes both to disk.
        PlayerPrefsSerializer.SavePrefData("Data", level_data);
        PlayerPrefs.SetInt("XP", MainController.Instance.total_xp);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Сохранить настройки
    /// </summary>
    public static void SaveSettings()
    {
        // Only sets the keys; nothing here calls PlayerPrefs.Save.
        PlayerPrefs.SetFloat("Sound", Sound);
        PlayerPrefs.SetFloat("Music", Music);
    }

    /// <summary>
    /// Загрузка
    /// </summary>
    public static void Load()
    {
        // level_data becomes null when no "Data" key exists, and XPOnStart falls back to 0.
        level_data = PlayerPrefsSerializer.LoadPrefData<LevelData>("Data");
        XPOnStart = PlayerPrefs.GetInt("XP", 0);
    }

    public static void ClearLevelData()
    {
        // Only the level save is removed; the settings and XP keys stay.
        PlayerPrefs.DeleteKey("Data");
    }

    /// <summary>
    /// Загрузить настройки
    /// </summary>
    public static void LoadSettings()
    {
        // A missing key keeps the 0.5 default from the field initializer.
        if (PlayerPrefs.HasKey("Sound"))
        {
            Sound = PlayerPrefs.GetFloat("Sound");
        }

        if (PlayerPrefs.HasKey("Music"))
        {
            Music = PlayerPrefs.GetFloat("Music");
        }
    }

    public static void LoadDefault()
    {
    }

    public static void Clear()
    {
        // Wipes every key, settings and XP included, and writes the empty store at once.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
