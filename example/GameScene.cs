// The Game scene, built as the Unity scene file would build it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GamePrefabs;
using static SceneKit;

public static class GameScene
{
    /// <summary>
    /// A staging instance that is never attached to a GameObject. The Build steps fill its fields,
    /// and at the end its public fields are copied onto the real component.
    /// </summary>
    static MainController main;

    /// <summary>
    /// The order of the steps matters. BuildCamera reads main.player; BuildUI reads the player and
    /// the camera; BuildControllers finds "Sun" from BuildCamera; BuildTutorial finds "Tutorial",
    /// "Craft button" and "Bag" by name from BuildUI.
    /// </summary>
    public static void Build()
    {
        GameObject music = Node("Music", null);
        Source(music, "Sounds/GameMusic", true, true);
        music.AddComponent<MainMusic>().playOnAwake = true;
        EventSystem();
        // The fields are gathered first: the Game object is created last, so that MainController.Awake runs after
        // every other object of the scene has woken.
        main = new MainController();
        // Gives 256 | 16, which is 272.
        main.path_serch_layer_allowed = (1 << Ground) | (1 << Water);
        // Fish appears twice in this list.
        main.fishing_results_id = new[] { Fish, Fish, Meat };
        main.fishing_transform = Node("Fishing point", null).transform;

        BuildWorld();
        BuildPlayer();
        BuildCamera();
        BuildUI();
        BuildControllers();
        MainController real = Node("Game", null).AddComponent<MainController>();
        // Only public instance fields are copied, so anything stored on the staging object in any
        // other way is lost.
        foreach (FieldInfo f in typeof(MainController).GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(real, f.GetValue(main));
    }

    /// <summary>
    /// Reuses the object's EventTrigger if it has one, so repeated calls add further entries; the
    /// event data is dropped and only the action runs.
    /// </summary>
    static void Click(GameObject go, EventTriggerType type, System.Action action)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        // The action is called at event time, so a lambda that reads MainController.Instance finds
        // the object built at the end of Build.
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    static void Set(object target, string field, object value)
    {
        // Reaches non-public fields as well. The field must exist on the runtime type, otherwise
        // GetField returns null and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    #region World
    static void BuildWorld()
    {
        GameObject ground = Node("Ground", null, -15, -0.5f, 0);
        ground.layer = Ground;
        ground.AddComponent<BoxCollider>().size = new Vector3(70, 1, 100);
        // Baked after the collider size is set, so the mesh covers the 70 by 100 area.
        NavMesh.Bake(ground.GetComponent<BoxCollider>());
        Click(ground, EventTriggerType.PointerClick, () => MainController.Instance.GroundClick());
        GameObject water = Node("Water", null, 45, -0.5f, 0);
        water.layer = Water;
        water.tag = "Water";
        water.AddComponent<BoxCollider>().size = new Vector3(50, 1, 100);
        Click(water, EventTriggerType.PointerClick, () => MainController.Instance.WaterClick());

        Transform world = Node("World", null).transform;
        main.default_content_parent = world;
        // The loot is added to this placed copy only, not to the registered prefab.
        Place(Chest, "Chest", world, 4, -4).loot_info.list.AddRange(new[] { Wood, Stone, Berries, Carrot });
        Place(Rock, "Rock", world, 6, 6);
        Place(Workbench, "Workbench", world, -3, 6);
        Place(Wood, "Wood", world, 2, 2);
        Place(Stone, "Stone", world, 3, -1);
        Place(Berries, "Berries", world, -2, -3);
        Transform trees = Node("Trees", null).transform;
        trees.gameObject.AddComponent<TreeLoader>();
        Place(Tree, "Tree 1", trees, -8, 5);
        Place(Tree, "Tree 2", trees, -10, -3);
        Place(Tree, "Tree 3", trees, -6, -8);
    }

    /// <summary>
    /// Instantiates a copy of the registered prefab at height 0.5. The cast throws if the resource
    /// under that key is not a GameObject.
    /// </summary>
    static InteractableObject Place(int id, string name, Transform parent, float x, float z)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Items/ITEM" + id));
        go.name = name;
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, 0.5f, z);
        return go.GetComponent<InteractableObject>();
    }

    static void BuildPlayer()
    {
        GameObject go = Node("Player", null, 0, 0, 0);
        go.layer = GamePrefabs.Player;
        go.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<NavMeshAgent>().speed = 5;
        PlayerScript player = go.AddComponent<PlayerScript>();
        player.anim = go.AddComponent<Animator>();
        player.speed = 5;
        // The player has 200 health and 125 hunger.
        player.hp = new Stat("hp", 200);
        player.hunger = new Stat("hunger", 125);
        player.weapon_handler = Node("Hand", go.transform, 0.5f, 0.5f, 0.3f).transform;
        // The target mark sits at the scene root, not under the player, and stays hidden until it
        // is used.
        player.sprite_target = Add<SpriteRenderer>("Target mark", null);
        player.sprite_target.gameObject.SetActive(false);
        player.walk_sprt = Icon("walk");
        player.select_sprt = Icon("select");
        player.default_eqipable_icon = Icon("hand");
        PlayerSounds sounds = go.AddComponent<PlayerSounds>();
        sounds.walk = Resources.Load<AudioClip>("Sounds/Walk");
        sounds.take_damage = new[] { Resources.Load<AudioClip>("Sounds/Hurt") };
        // Each action name is also the clip key; for example, "PickUp" loads Sounds/PickUp.
        sounds.action_sounds = new[] { "PickUp", "Attack", "Arrow" }.Select(a => new PlayerSounds.ActionSounds { ActionName = a, Clip = Resources.Load<AudioClip>("Sounds/" + a) }).ToArray();
        sounds.walk_src = Source(Node("Steps", go.transform), null, true);
        sounds.action_src = Source(Node("Actions", go.transform), null);
        sounds.take_damage_src = Source(Node("Pain", go.transform), null);
        player.sounds = sounds;
        main.player = player;
    }

    static void BuildCamera()
    {
        Camera("Main Camera", null, new Vector3(0, 20, -11.5f), 12);
        // Falls back to the first camera found when Camera.main yields null.
        main.main_camera = UnityEngine.Camera.main ?? Object.FindObjectOfType<Camera>();
        CameraZoom zoom = main.main_camera.gameObject.AddComponent<CameraZoom>();
        // This needs main.player, which BuildPlayer has already set.
        zoom.target = main.player.transform;
        zoom.zoom_value = 0.5f;
        // The curves map zoom from 0 to 1. At zoom_value 0.5 the distance is 20, the offset is
        // -11.55 and the angle stays at 60.
        zoom.distance = AnimationCurve.Linear(0, 10, 1, 30);
        zoom.offset = AnimationCurve.Linear(0, -5.8f, 1, -17.3f);
        zoom.angle = AnimationCurve.Linear(0, 60, 1, 60);
        Add<Light>("Sun", null, 0, 30, 0);
    }
    #endregion

    #region UI
    /// <summary>
    /// Adds the back fill before the main fill, so both are children of the bar in that order.
    /// </summary>
    static NiceFillBar FillBar(string name, Transform parent, float x, float y)
    {
        NiceFillBar bar = Add<NiceFillBar>(name, parent, x, y);
        bar.aux_fill = Bar(name + " back", bar.transform);
        bar.main_fill = Bar(name + " fill", bar.transform);
        bar.animation_speed = 0.5f;
        return bar;
    }

    /// <summary>
    /// Returns the button, not the frame that holds it. Drag slots resolve
    /// WindowController.Instance when the drag starts or ends.
    /// </summary>
    static GameObject Slot(string name, Transform parent, float x, float y, bool drag)
    {
        GameObject frame = Picture(name + " frame", parent, null, x, y).gameObject;
        Button slot = Button(name, frame.transform, 0, 0, null);
        if (drag)
        {
            Click(slot.gameObject, EventTriggerType.BeginDrag, () => WindowController.Instance.OnStartDrag(slot.gameObject));
            Click(slot.gameObject, EventTriggerType.EndDrag, () => WindowController.Instance.OnStopDrag());
        }
        return slot.gameObject;
    }

    static ContainerActionButton ActionButton(string name, Transform parent, float x, float y)
    {
        ContainerActionButton action = Add<ContainerActionButton>(name, parent, x, y);
        action.button = action.gameObject.AddComponent<Button>();
        action.gameObject.AddComponent<Image>();
        action.label = Label(name + " label", action.transform, "");
        action.gameObject.SetActive(false);
        return action;
    }

    static void BuildUI()
    {
        Transform canvas = Canvas("Canvas").transform;
        CanvasGroup hud = Add<CanvasGroup>("HUD", canvas);
        Transform h = hud.transform;

        PlayerFrame frame = Add<PlayerFrame>("Player frame", h, -500, 300);
        frame.level_label = Label("Level", frame.transform, "1");
        frame.xp_slider = Bar("XP bar", frame.transform, 100, 40);
        frame.hp_slider = FillBar("HP bar", frame.transform, 100, 0);
        frame.food_slider = FillBar("Food bar", frame.transform, 100, -40);
        frame.add_hp = Button("+HP", frame.transform, 250, 0, () => main.player.MaximizeHP()).transform;
        frame.add_food = Button("+Food", frame.transform, 250, -40, () => main.player.MaximizeHunger()).transform;
        main.player_frame = frame;
        Set(main.player, "eqipable_icon", Picture("Equipped", h, null, -550, -300));

        IOCard card = Add<IOCard>("Card", h, 0, 300);
        card.back = card.gameObject.AddComponent<Image>();
        card.icon = Picture("Card icon", card.transform, null, -80, 0);
        card.name = Label("Card name", card.transform, "", 0, 20);
        card.fill = FillBar("Card health", card.transform, 0, -20);
        card.gameObject.SetActive(false);

        InteractionController inter = Add<InteractionController>("Interaction", h);
        inter.player_camera = main.main_camera;
        inter.card = card;
        inter.buttons_parent = Add<HorizontalLayoutGroup>("Options", inter.transform).transform as RectTransform;
        // There are six option buttons along x = -200 + 80 * i, from -200 to 200, all hidden until
        // they are needed.
        inter.buttons = new RotateInterractionButton[6];
        for (int i = 0; i < 6; i++)
        {
            Button b = Button("Option " + (i + 1), inter.buttons_parent, -200 + 80 * i, 0, null);
            inter.buttons[i] = b.gameObject.AddComponent<RotateInterractionButton>();
            inter.buttons[i].icon = Picture("Option " + (i + 1) + " icon", b.transform);
            b.gameObject.SetActive(false);
        }
        main.inter_controller = inter;

        WindowController windows = Add<WindowController>("Windows", h, 300, 0);
        windows.parent = windows.transform as RectTransform;
        windows.main_camera = main.main_camera;
        windows.dragging_copy = Picture("Drag icon", canvas).transform;
        windows.dragging_copy.gameObject.SetActive(false);
        windows.ignore_mask = (1 << Ground) | (1 << Water);
        windows.collision_mask = (1 << Objects) | (1 << Enemies);
        windows.water_check_mask = 1 << Water;
        windows.collision_view = Add<SpriteRenderer>("Place check", null);
        windows.collision_view.gameObject.SetActive(false);
        windows.transp = new Shader("Transparent");

        PlayerContainer bag = Add<PlayerContainer>("Backpack", windows.transform, 0, 0);
        bag.max_size = 8;
        // The 12 slots form a grid of four columns; for example, slot 1 is at (-90, 100), slot 5
        // at (-90, 40) and slot 12 at (90, -20).
        bag.all_buttons = Enumerable.Range(1, 12).Select(i => Slot("Slot " + i, bag.transform, -90 + 60 * ((i - 1) % 4), 100 - 60 * ((i - 1) / 4), true)).ToArray();
        bag.action_button1 = ActionButton("Drop", bag.transform, -60, -150);
        bag.action_button2 = ActionButton("Use", bag.transform, 60, -150);
        bag.gameObject.SetActive(false);
        main.player.backpack = bag;

        LootableContainer loot = Add<LootableContainer>("Loot", windows.transform, -260, 0);
        // The loot window has the same grid with 8 slots, in two rows.
        loot.all_buttons = Enumerable.Range(1, 8).Select(i => Slot("Loot slot " + i, loot.transform, -90 + 60 * ((i - 1) % 4), 100 - 60 * ((i - 1) / 4), true)).ToArray();
        loot.action_button1 = ActionButton("Collect", loot.transform, -60, -150);
        Button("Collect all", loot.transform, 60, -150, () => loot.ActionGetAll(), "Collect all");
        loot.ovner_name = Label("Loot owner", loot.transform, "", 0, 150);
        loot.ovner = new Loot();
        loot.gameObject.SetActive(false);
        main.container_menu = loot;

        CraftMenu craft = Add<CraftMenu>("Craft", windows.transform, -520, 0);
        craft.parent = Add<VerticalLayoutGroup>("Recipes", craft.transform).transform as RectTransform;
        craft.cell_height = 60;
        craft.craft_cd = 0.5f;
        // Recipes 1, 2 and 5 are the axe, the workbench and the arrow.
        craft.default_craft_recipes = new[] { 1, 2, 5 };
        craft.craft_cards = new List<CraftCard>();
        // One hidden card per recipe, placed at y = 250 - 50 * i; the first is at 200 and the
        // fifteenth at -500.
        for (int i = 1; i <= recipes.Length; i++)
        {
            Button b = Button("Recipe " + i, craft.parent, 0, 250 - 50 * i, null);
            CraftCard c = b.gameObject.AddComponent<CraftCard>();
            b.gameObject.AddComponent<CanvasGroup>();
            b.onClick.AddListener(c.OnCraft);
            c.icon = Picture("Recipe " + i + " icon", b.transform, null, -100, 0);
            c.name = Label("Recipe " + i + " name", b.transform, "", 0, 0);
            c.component_parent = Add<HorizontalLayoutGroup>("Recipe " + i + " components", b.transform, 100, 0);
            c.component_width = 30;
            // Four icon places per card, at x 30, 60, 90 and 120; the longest recipe has three
            // components.
            c.component_icons = Enumerable.Range(1, 4).Select(k =>
            {
                // ToArray runs the query at once, so i in these names is still the current card's
                // number.
                Image icon = Picture("Recipe " + i + " component " + k, c.component_parent.transform, null, 30 * k, 0);
                icon.gameObject.AddComponent<CanvasGroup>();
                return icon;
            }).ToArray();
            b.gameObject.SetActive(false);
            craft.craft_cards.Add(c);
        }
        craft.fly_icon = Picture("Fly icon", canvas).transform as RectTransform;
        craft.fly_icon.gameObject.SetActive(false);
        craft.gameObject.SetActive(false);
        main.craft_menu = craft;
        // The window list is in the order backpack, loot, craft.
        windows.windows = new OwerlayWindow[] { bag, loot, craft };

        // The button is named "Bag", which the tutorial's Build step finds by name.
        craft.fly_target = Button("Bag", h, 550, -300, () => bag.OpenOrClose(), "Bag").transform as RectTransform;
        Button("Craft button", h, 450, -300, () => craft.ShowDefaultCraftMenuOrClose(), "Craft");

        MessageQueue toast = Add<MessageQueue>("Toast", h, 0, 200);
        toast.group = toast.gameObject.AddComponent<CanvasGroup>();
        toast.icon = Picture("Toast icon", toast.transform, null, -150, 0);
        toast.label = Label("Toast text", toast.transform, "");
        toast.xp_label = Label("Toast XP", toast.transform, "", 150, 0);

        TutorialMessage tutorial = Add<TutorialMessage>("Tutorial", h, 0, -250);
        tutorial.group = tutorial.gameObject.AddComponent<CanvasGroup>();
        tutorial.icon = Picture("Tutorial icon", tutorial.transform, null, -200, 0);
        tutorial.label = Label("Tutorial text", tutorial.transform, "");
        tutorial.show_position = Node("Tutorial position", h, 0, -250).transform;

        OverlayController overlay = Add<OverlayController>("Overlay", canvas);
        overlay.main_camera = main.main_camera;
        overlay.anim = overlay.gameObject.AddComponent<Animator>();
        // The Sleep clip lasts 3 s and fires Action1 at 1.5 s and AnimationEnd at 3 s.
        overlay.anim.runtimeAnimatorController = new RuntimeAnimatorController(
            new AnimationClip("Sleep", 3f, new AnimationEvent(1.5f, "Action1"), new AnimationEvent(3f, "AnimationEnd")));
        overlay.damage_popup = Picture("Damage overlay", overlay.transform);
        overlay.damage_popup.gameObject.SetActive(false);
        overlay.low_hp_overlay = Picture("Low HP overlay", overlay.transform);
        overlay.low_hp_overlay.gameObject.SetActive(false);
        main.overlay = overlay;

        SpecialUIController special = Add<SpecialUIController>("Special UI", canvas);
        special.GameUI = hud;
        // Index 0 must stay "lose", because the DeathScreen is added to menu_collection[0].
        special.menu_collection = new[] { Menu("lose", special.transform), Menu("pause", special.transform) };
        DeathScreen death = special.menu_collection[0].menu.gameObject.AddComponent<DeathScreen>();
        // Menu names its window child name + " window", which this lookup relies on.
        Transform w = death.transform.Find("lose window");
        death.hours_label = Label("Hours survived", w, "", 0, 100);
        death.level_label = Label("Death level", w, "", 0, 50);
        death.fill_xp = Bar("Try XP bar", w, 0, 0);
        death.xp_label = Label("Try XP", w, "", 0, -20);
        death.double_up_button = Button("Double XP", w, -100, -100, death.DoubleXP, "Double XP").gameObject;
        // Continue saves the XP and then reloads the Game scene.
        death.continue_button = Button("Continue", w, 100, -100, () => { death.SaveXP(); UnityEngine.SceneManagement.SceneManager.LoadScene("Game"); }, "Continue").gameObject;
        death.double_up_button.SetActive(false);
        death.continue_button.SetActive(false);
        Transform p = special.transform.Find("pause/pause window");
        Button("Resume", p, 0, 50, special.Resume, "Resume");
        Button("To menu", p, 0, -50, () => special.LoadLevelAndSave("Menu"), "To menu");
        Button("Pause", h, 550, 300, () => special.Show("pause"), "Pause");
        // Each menu is hidden only after its buttons have been added.
        foreach (var slot in special.menu_collection) slot.menu.gameObject.SetActive(false);
    }

    static SpecialUIController.WindowInfoSlot Menu(string name, Transform parent)
    {
        SpecialMenu menu = Add<SpecialMenu>(name, parent);
        // The "lose" menu plays Sounds/Lose; any other name gets Sounds/Pause.
        menu.music = Source(menu.gameObject, "Sounds/" + (name == "lose" ? "Lose" : "Pause"), true);
        Set(menu, "back", menu.gameObject.AddComponent<Image>());
        Set(menu, "window", Node(name + " window", menu.transform).transform);
        return new SpecialUIController.WindowInfoSlot { name = name, menu = menu };
    }
    #endregion

    #region Controllers
    static void BuildControllers()
    {
        IOCollection collection = Add<IOCollection>("IOCollection", null);
        // "Items" matches the key prefix under which GamePrefabs registers the item prefabs.
        collection.path = "Items";
        collection.world = Node("Built", null).transform;
        collection.recipes = recipes;
        main.io_collection = collection;

        EnemyController enemies = Add<EnemyController>("EnemyController", null);
        enemies.parent = Node("Enemies", null).transform;
        // Wolf and Hare must already have been set by GamePrefabs.Register.
        enemies.source = new[] { Wolf, Hare };
        SpawnZone zone = Add<SpawnZone>("Spawn zone", null, -28, 0, 25);
        // Hare appears twice in this source list.
        zone.source = new List<Enemy> { Wolf, Hare, Hare };
        zone.max_count = 3;
        zone.respawn_time = 30;
        zone.spawn_allow_layers = 1 << Ground;
        // The spawn area is a 10 by 10 box under the zone at (-28, 0, 25).
        Add<BoxCollider>("Spawn area", zone.transform).size = new Vector3(10, 1, 10);
        enemies.spawn_zones = new[] { zone };
        main.enemy_controller = enemies;

        TimeController time = Add<TimeController>("Time", null);
        // The day starts at 8:00. With 60 seconds per hour, a full day lasts 1440 seconds and
        // grants 10 XP per hour.
        time.StartTime = new HourMin { h = 8, m = 0 };
        time.xp_per_hour = 10;
        time.ratio_1h_sec = 60;
        // When FindObjectOfType yields null, the light is taken from the "Sun" object that
        // BuildCamera created.
        time.light = Object.FindObjectOfType<Light>() ?? GameObject.Find("Sun").GetComponent<Light>();
        // Keyed by hour: 0.1 at 0 and 24, 0.5 at 6 and 18, and 1 at noon.
        time.lighting_curve_by_24h = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(6, 0.5f), new Keyframe(12, 1f), new Keyframe(18, 0.5f), new Keyframe(24, 0.1f));
        time.light_curve_multipler = 1;
        main.time_controller = time;

        main.weatherController = BuildWeather();
        // The tutorial is built after the UI, because its steps find UI objects by name.
        main.tutor = BuildTutorial();
        Add<Sounder>("Sounder", null);
        Add<StartItemsInBackPack>("Start items", null).start_items_ids = new[] { Berries, Wood };
    }

    static WeatherController BuildWeather()
    {
        WeatherController weather = Add<WeatherController>("Weather", null);
        weather.rain = Add<MyRainScript>("Rain", weather.transform);
        weather.rain.rain = Node("Rain drops", weather.rain.transform, 0, 10, 0);
        weather.rain.rain.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(40, 1, 40));
        weather.rain.rain_sound = Source(weather.rain.gameObject, "Sounds/Rain", true);
        weather.lighting = Add<Lighting>("Lightning", weather.transform);
        weather.lighting.objectLighting = Add<LineRenderer>("Bolt", weather.lighting.transform);
        weather.lighting.auraLighting = Add<LineRenderer>("Aura", weather.lighting.transform);
        weather.lighting.ShineLight = Add<Light>("Flash", weather.lighting.transform, 0, 20, 0);
        weather.lighting.ShineLight.gameObject.SetActive(false);
        weather.scenario_time = 240;
        // Four scenarios; only Storm has lightning, and only Rain and Storm have rain.
        weather.scenarios = new[]
        {
            Scenario("Clear", weather.transform, 0.005f, new Color(0.7f, 0.8f, 0.9f), 0, false),
            Scenario("Fog", weather.transform, 0.05f, new Color(0.8f, 0.8f, 0.8f), 0, false),
            Scenario("Rain", weather.transform, 0.02f, new Color(0.5f, 0.55f, 0.6f), 0.6f, false),
            Scenario("Storm", weather.transform, 0.03f, new Color(0.3f, 0.3f, 0.35f), 1f, true)
        };
        return weather;
    }

    static BasicWeatherScenario Scenario(string name, Transform parent, float fog, Color color, float rain, bool lightning)
    {
        BasicWeatherScenario s = Add<BasicWeatherScenario>(name, parent);
        s.FogDensity = fog;
        // The fog and the sky share one color.
        s.FogColor = s.SkyColor = color;
        s.RainIntensity = rain;
        s.WillLighting = lightning;
        s.SpeedTransition = 0.2f;
        return s;
    }

    static TutorialController BuildTutorial()
    {
        TutorialController tutor = Add<TutorialController>("Tutor", null);
        // Finds the "Tutorial" object that BuildUI created.
        tutor.messager = GameObject.Find("Tutorial").GetComponent<TutorialMessage>();
        // item_to_complete is passed as given. The Craft and Kill steps use 1, which is also
        // recipe 1's ID and the Wolf's ID.
        tutor.states = new List<TutorialState>
        {
            Step(TutorType.Gather, Tree, 1, "Gather 1 tree"),
            Step(TutorType.Craft, 1, 1, "Craft 1 stone axe", "Craft button"),
            Step(TutorType.Build, Workbench, 1, "Build 1 workbench", "Bag"),
            Step(TutorType.Eqip, Axe, 1, "Equip 1 stone axe"),
            Step(TutorType.Consume, Berries, 1, "Eat 1 berries"),
            Step(TutorType.Wear, Wood, 2, "Put 2 wood in the bag"),
            Step(TutorType.Kill, 1, 1, "Kill 1 small wolf"),
            Step(TutorType.Sleep, Bed, 1, "Sleep in a bed")
        };
        return tutor;
    }

    static TutorialState Step(TutorType type, int item, int count, string message, string highlight = null)
    {
        TutorialState s = new TutorialState { type = type, item_to_complete = item, count = count, message = message, objects_to_highlight = new List<ObjectHighlight>() };
        // The highlight object is looked up once, here at build time, and marked as 2D.
        if (highlight != null) s.objects_to_highlight.Add(new ObjectHighlight { object_to_highlight = GameObject.Find(highlight), is_2d = true });
        return s;
    }
    #endregion
}
