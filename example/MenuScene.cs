// The Menu scene, built as the Unity scene file would build it.
using AnimationScript;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MenuScene
{
    /// <summary>
    /// Creates every menu object and stores each window and overlay on the single MenuController so
    /// its button callbacks can reach them; when it returns, the levels window, blocker and loading
    /// screen are inactive, leaving the start window and sound panel active.
    /// </summary>
    public static void Build()
    {
        GameObject music = Node("Music", null);
        Source(music, "Sounds/MenuMusic", true, true);
        music.AddComponent<MainMusic>().playOnAwake = true;

        Camera("Main Camera", null, new Vector3(0, 10, 0), 5);
        EventSystem();
        // The controller has to exist before the buttons, which take its methods as their click
        // handlers.
        MenuController menu = Node("MenuController", null).AddComponent<MenuController>();
        menu.rate_us_url = "market://details?id=com.island.survival";
        menu.more_app_url = "market://search?q=pub:Island+Games";
        Transform canvas = Canvas("Canvas").transform;

        GameObject start = Node("Start window", canvas);
        // Left at its default alpha, unlike the levels window's group, which starts at 0.
        start.AddComponent<CanvasGroup>();
        menu.start_window = start;
        Label("Title", start.transform, "Island survival", 0, 250, true);
        Button("Play", start.transform, 0, 100, menu.StartToLevels, "Play").gameObject.AddComponent<ConversionButton>().speed = 3;
        Button("Achievements", start.transform, 0, 0, menu.ShowAchievementsUI, "Achievements");
        Button("Rate us", start.transform, -200, -100, menu.RateUs, "Rate us");
        Button("More games", start.transform, 200, -100, menu.MoreGames, "More games");
        Button("Clear progress", start.transform, 0, -200, menu.ClearPP, "Clear progress");
        // The language selector is a child of the start window, while the sound panel is a child
        // of the canvas itself, outside both windows.
        BuildLanguage(start.transform);
        BuildSound(canvas);

        GameObject levels = Node("Levels window", canvas);
        // Transparent as well as inactive once built, so nothing of it shows when the scene opens.
        levels.AddComponent<CanvasGroup>().alpha = 0;
        menu.levels_window = levels;
        Button("Back", levels.transform, -500, 300, menu.ToStart, "Back");
        menu.level_buttons = new LevelSelection[2];
        for (int i = 0; i < 2; i++)
        {
            // island and level are per-pass copies because the click lambda would otherwise
            // capture the one loop variable i, which is 2 after the loop, and both buttons would
            // act as island 3.
            int island = i + 1;
            // Island 1 needs level 0; island 2 needs UnlockIslandLevels[0].
            int level = i == 0 ? 0 : StaticData.UnlockIslandLevels[i - 1];
            // The offset -200 + 400 * i gives -200 for island 1 and 200 for island 2.
            Button b = Button("Island " + island, levels.transform, -200 + 400 * i, 0, () =>
            {
                // HigestLevel is read at click time, so a change to it after the build is
                // honoured; an island above it opens the blocker with the level that island needs.
                if (island <= StaticData.HigestLevel) menu.OnPlay(island);
                else menu.ShowBlocker(level);
            });
            LevelSelection ls = b.gameObject.AddComponent<LevelSelection>();
            ls.button = b;
            ls.image = b.GetComponent<Image>();
            ls.text = Label("Island " + island + " label", b.transform, "", 0, -80);
            menu.level_buttons[i] = ls;
            // The lock is decided once at build time, and only when the needed level is above 0,
            // which leaves island 1 without one.
            if (level > 0) Picture("Lock " + island, b.transform, "Image/Lock").gameObject.AddComponent<LockFly>();
        }
        levels.SetActive(false);

        Blocker blocker = Node("Blocker", canvas).AddComponent<Blocker>();
        blocker.shadow = Picture("Blocker shadow", blocker.transform);
        blocker.window = Node("Blocker window", blocker.transform).transform;
        blocker.level_label = Label("Blocker label", blocker.window, "");
        Button("Blocker close", blocker.window, 0, -100, blocker.Hide, "OK");
        // Switched off only after its shadow, window, label and OK button, which calls Hide, exist
        // under it.
        blocker.gameObject.SetActive(false);
        menu.blocker = blocker;

        LoadingScreen loading = Node("Loading", canvas).AddComponent<LoadingScreen>();
        loading.gameObject.AddComponent<CanvasGroup>();
        loading.fill_bar = Bar("Loading bar", loading.transform, 0, -200);
        loading.tip_label = Label("Tip", loading.transform, "", 0, 0);
        loading.percent_label = Label("Percent", loading.transform, "", 0, -250);
        loading.tips = new[] { "Gather wood and stone to craft tools", "Eat to keep hunger away", "Wolves hunt at any time: keep a weapon in hand" };
        // Like the blocker, built complete and then switched off; the controller reaches it
        // through menu.loading.
        loading.gameObject.SetActive(false);
        menu.loading = loading;
    }

    static void BuildLanguage(Transform parent)
    {
        LanguageSelector selector = Node("Language", parent, 0, -300).AddComponent<LanguageSelector>();
        selector.flag = Picture("Flag", selector.transform);
        selector.lang_label = Label("Language label", selector.transform, "", 0, -60);
        // Previous and next go through lambdas because SwitchLanguage needs a step, -1 or 1, that
        // a click doesn't supply.
        selector.prev_button = Button("Previous language", selector.transform, -120, 0, () => selector.SwitchLanguage(-1)).transform;
        selector.next_button = Button("Next language", selector.transform, 120, 0, () => selector.SwitchLanguage(1)).transform;
        Button("Confirm language", selector.transform, 0, -120, selector.Confirm, "Confirm");
        selector.lagn_info_array = new[]
        {
            new LanguageSelector.LangInfo { flag = Resources.Load<Sprite>("Flags/English"), text = "English", lang = Languages.En },
            new LanguageSelector.LangInfo { flag = Resources.Load<Sprite>("Flags/Russian"), text = "Русский", lang = Languages.Ru }
        };
    }

    static void BuildSound(Transform canvas)
    {
        MusicByAnimation panel = Node("Sound panel", canvas, 550, -300).AddComponent<MusicByAnimation>();
        panel.upper = Bar("Sound panel upper", panel.transform, 0, 50);
        panel.bottom = Bar("Sound panel bottom", panel.transform, 0, -50);
        panel.upper.fillAmount = panel.bottom.fillAmount = 0;
        panel.to_right = Resources.Load<Sprite>("Image/ToRight");
        panel.to_left = Resources.Load<Sprite>("Image/ToLeft");
        Button open = Button("Music panel", panel.transform, 0, 0, panel.OpenOrClose);
        panel.button = open.transform;
        panel.button_image = open.GetComponent<Image>();
        panel.translation_distance = -300;
        // The music row hangs under the upper bar and the sound row under the bottom bar.
        Setting("Music", panel.upper.transform, AudioSettingsItem.AudioType.Music);
        Setting("Sound", panel.bottom.transform, AudioSettingsItem.AudioType.Sound);
    }

    static void Setting(string name, Transform parent, AudioSettingsItem.AudioType type)
    {
        GameObject go = Node(name + " settings", parent);
        // Created without a handler because the AudioSettingsItem it must call is only added
        // below; ButtonClicked is attached once that item exists.
        Button mute = Button(name + " mute", go.transform, -150, 0, null);
        Slider slider = Add<Slider>(name + " slider", go.transform, 50, 0);
        AudioSettingsItem item = go.AddComponent<AudioSettingsItem>();
        item.audioType = type;
        mute.onClick.AddListener(item.ButtonClicked);
        // The slider's value v is dropped; SetValue takes no argument and runs on every change.
        slider.onValueChanged.AddListener(v => item.SetValue());
    }
}
