// The Game scene's prefabs as the project's Resources hold them: the items Items/ITEM1..56 and the enemies.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class GamePrefabs
{
    /// <summary>
    /// Layer numbers, used as bit masks with 1 &lt;&lt; layer; for example, 1 &lt;&lt; Ground is
    /// 256.
    /// </summary>
    public const int Water = 4, Ground = 8, Player = 9, Objects = 10, Enemies = 11;
    /// <summary>
    /// Item ids; each item's prefab is registered under "Items/ITEM" + id. Ids from 20 to 56
    /// without a name here become "Shell" items in RegisterItems.
    /// </summary>
    public const int Wood = 1, Stone = 2, Tree = 3, Rock = 4, Chest = 5, Workbench = 6, Axe = 7, Berries = 8, Meat = 9, Fish = 10,
        Bow = 11, Arrow = 12, Rod = 13, Block = 14, Bed = 15, Door = 16, Fence = 17, Tnt = 18, Torch = 19, Spear = 27, Campfire = 28,
        Carrot = 29, CarrotBed = 54, PotatoBed = 55, Potato = 30, BerryBush = 56;

    /// <summary>
    /// Recipe IDs 1 to 15, all of which the Workbench lists in craft_recipes_id. A component that
    /// is needed more than once appears more than once; the Workbench recipe, for example, lists
    /// Wood three times.
    /// </summary>
    public static readonly CraftRecipe[] recipes =
    {
        Recipe(1, Axe, 10, Wood, Stone), Recipe(2, Workbench, 15, Wood, Wood, Wood), Recipe(3, Chest, 15, Wood, Wood, Stone),
        Recipe(4, Bow, 20, Wood, Wood), Recipe(5, Arrow, 5, Wood), Recipe(6, Rod, 15, Wood, Wood), Recipe(7, Block, 10, Wood, Wood),
        Recipe(8, Campfire, 15, Wood, Stone, Stone), Recipe(9, Bed, 20, Wood, Wood, Wood), Recipe(10, Door, 15, Wood, Wood),
        Recipe(11, Torch, 10, Wood, Wood), Recipe(12, Tnt, 25, Stone, Stone), Recipe(13, Spear, 15, Wood, Stone), Recipe(14, CarrotBed, 20, Wood, Carrot),
        Recipe(15, Fence, 10, Wood, Wood)
    };

    /// <summary>
    /// The params array is stored as components_id as it is passed.
    /// </summary>
    static CraftRecipe Recipe(int id, int result, int reward, params int[] components)
    {
        return new CraftRecipe { ID = id, result_item_id = result, reward = reward, components_id = components };
    }

    public static void Register()
    {
        // The finally block makes EndAssets run even when building an item or enemy throws.
        Engine.BeginAssets();
        try { RegisterItems(); RegisterEnemies(); }
        finally { Engine.EndAssets(); }
    }

    #region Items
    /// <summary>
    /// Builds the body on the Objects layer, fills in the shared defaults, then runs setup last, so
    /// setup can override any default (Tool replaces eqipable_info, Tree resizes the collider)
    /// before the prefab is registered.
    /// </summary>
    static InteractableObject Item(int id, string name, float hp, Action<InteractableObject> setup)
    {
        GameObject go = Body("ITEM" + id, Objects, Vector3.one);
        go.AddComponent<EventTrigger>();
        InteractableObject io = go.AddComponent<InteractableObject>();
        io.ID = id;
        io.io_name = name;
        io.icon = Icon(name);
        // The chained assignment makes every item start at full health.
        io.MaxHP = io.HP = hp;
        io.is_selectable = true;
        io.drop_info.max_size = io.loot_info.max_size = 6;
        // A Tool call replaces this whole object rather than editing single fields.
        io.eqipable_info = new EqipableItemInfo { type = GatherType.NONE, base_value = 2, effective_range = 2, attack_cd = 1 };
        setup(io);
        Resources.Register("Items/ITEM" + id, go);
        return io;
    }

    static GameObject Body(string name, int layer, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        go.AddComponent<BoxCollider>().size = size;
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(new Shader("Standard"));
        // Keeps the renderer's bounds the same size as the collider.
        go.GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, size);
        return go;
    }

    /// <summary>
    /// Returns the sprite stored under "Icons/" + name. When the load finds nothing, a new sprite
    /// is registered under that key, so later calls with the same name can load it.
    /// </summary>
    public static Sprite Icon(string name)
    {
        Sprite s = Resources.Load<Sprite>("Icons/" + name);
        if (s == null) Resources.Register("Icons/" + name, s = new Sprite(name));
        return s;
    }

    static void Tool(InteractableObject io, GatherType type, float damage, float range, float cd, int ammo = 0)
    {
        io.is_collectable = io.is_eqipable = true;
        // ammo is an item id stored in consumable_item; Bow passes Arrow, and every other caller
        // leaves the default.
        io.eqipable_info = new EqipableItemInfo { type = type, base_value = damage, effective_range = range, attack_cd = cd, consumable_item = ammo, in_hand_position = new Vector3(0, 0, 0.5f) };
    }

    /// <summary>
    /// Adds one stat to the consume list, with max as its maximum and min as its current value;
    /// Fish calls this twice and so carries both a hunger and an hp stat.
    /// </summary>
    static void Food(InteractableObject io, string stat, float min, float max)
    {
        io.is_collectable = io.is_consumable = true;
        Stat s = new Stat(stat, max);
        s.SetCurrentValue(min);
        io.consumable_info.consume_stats.Add(s);
    }

    static void Building(InteractableObject io) { io.is_building = io.is_obstacle = true; }

    static void Options(InteractableObject io, string method, string icon)
    {
        io.gameObject.AddComponent<AdvancedIOOptions>().options.Add(new AdvancedOption { MethodName = method, Icon = Icon(icon) });
    }

    static void RegisterItems()
    {
        Item(Wood, "Wood", 1, io => io.is_collectable = true);
        Item(Stone, "Stone", 1, io => io.is_collectable = true);
        // The fallen tree is built before Tree so that Tree's effect can point to it; it is never
        // registered in Resources itself.
        GameObject fallen = Body("Fallen tree", Objects, new Vector3(1, 6, 1));
        Tree_effect fallen_effect = fallen.AddComponent<Tree_effect>();
        fallen_effect.add_rotation = new Vector3(0, 0, 90);
        fallen_effect.ground_mask = 1 << Ground;
        Item(Tree, "Tree", 10, io =>
        {
            io.is_gatherable = true;
            io.gather_info.drop.AddRange(new[] { Wood, Wood });
            Tree_effect effect = io.gameObject.AddComponent<Tree_effect>();
            effect.destroyed_prefab = fallen;
            effect.ground_mask = 1 << Ground;
            // This replaces the unit collider that Body gave the tree.
            io.GetComponent<BoxCollider>().size = new Vector3(1, 6, 1);
        });
        Item(Rock, "Rock", 6, io =>
        {
            io.is_gatherable = true;
            io.gather_info.type = GatherType.Nothing;
            io.gather_info.drop.Add(Stone);
            io.gameObject.AddComponent<Mine_effect>();
        });
        Item(Chest, "Chest", 20, io => { io.is_container = true; Building(io); });
        // These are all 15 recipe IDs from recipes.
        Item(Workbench, "Workbench", 20, io => { io.is_workspace = true; Building(io); io.craft_recipes_id.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }); });
        Item(Axe, "Stone axe", 1, io => Tool(io, GatherType.NONE, 5, 2, 1));
        Item(Berries, "Berries", 1, io => Food(io, "hunger", 20, 30));
        Item(Meat, "Raw meat", 1, io => Food(io, "hunger", 30, 40));
        Item(Fish, "Fish", 1, io => { Food(io, "hunger", 25, 35); Food(io, "hp", 10, 20); });
        Item(Bow, "Bow", 1, io => Tool(io, GatherType.Nothing, 8, 10, 1.5f, Arrow));
        Item(Arrow, "Arrow", 1, io => { io.is_collectable = true; io.gameObject.AddComponent<Projective>(); });
        Item(Rod, "Fishing rod", 1, io => Tool(io, GatherType.FISHING, 1, 3, 1));
        Item(Block, "Wooden block", 30, io => { Building(io); io.is_attackable = true; });
        Item(Bed, "Bed", 20, io => { Building(io); Options(io, "Sleep", "sleep"); });
        Item(Door, "Door", 20, io =>
        {
            Building(io);
            Options(io, "OpenDoor", "door");
            io.gameObject.AddComponent<Animator>();
            io.gameObject.AddComponent<NavMeshObstacle>().enabled = false;
        });
        Item(Fence, "Fence", 20, io => { Building(io); Options(io, "RotateObject", "rotate"); });
        // The explosion and burning-TNT objects lose their colliders, stay on layer 0 and are only
        // held by TNT_Effect fields, not registered.
        GameObject explosion = Body("Explosion", 0, Vector3.one * 3);
        UnityEngine.Object.DestroyImmediate(explosion.GetComponent<BoxCollider>());
        GameObject explosive = Body("Burning TNT", 0, Vector3.one);
        UnityEngine.Object.DestroyImmediate(explosive.GetComponent<BoxCollider>());
        TNT_Effect burning = explosive.AddComponent<TNT_Effect>();
        burning.explosion = explosion;
        burning.time_to_explode = 3;
        Item(Tnt, "TNT", 1, io =>
        {
            io.is_attackable = io.is_collectable = true;
            TNT_Effect tnt = io.gameObject.AddComponent<TNT_Effect>();
            // The field name exlosive is used as the component declares it.
            tnt.exlosive = explosive;
            tnt.explosion = explosion;
        });
        Item(Torch, "Torch", 1, io =>
        {
            Tool(io, GatherType.Nothing, 3, 2, 1);
            io.gameObject.AddComponent<TorchScript>();
            GameObject flame = new GameObject("Flame");
            // Passing false keeps the flame's local position at zero under the torch.
            flame.transform.SetParent(io.transform, false);
            flame.AddComponent<Light>().enabled = false;
        });
        // Fills every id from 20 to 56. Spear is 27, Campfire 28, Carrot 29 and Potato 30; 54, 55
        // and 56 are beds; every other id becomes a Shell.
        for (int id = 20; id <= 56; id++)
        {
            if (id == Spear) Item(id, "Spear", 1, io => Tool(io, GatherType.Nothing, 7, 3, 1));
            else if (id == Campfire) Item(id, "Campfire", 20, io => Building(io));
            else if (id == Carrot) Item(id, "Carrot", 1, io => Food(io, "hunger", 15, 25));
            else if (id == Potato) Item(id, "Potato", 1, io => Food(io, "hunger", 20, 30));
            else if (id >= CarrotBed)
            {
                // For example, 54 grows Carrot (29), 55 grows Potato (30) and 56 grows Berries
                // (8).
                int product = id == CarrotBed ? Carrot : id == PotatoBed ? Potato : Berries;
                Item(id, id == BerryBush ? "Berry bush" : "Garden bed", 20, io =>
                {
                    Building(io);
                    io.GetComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
                    GardenBed bed = io.gameObject.AddComponent<GardenBed>();
                    // The product id is always lower than the bed id, so its prefab was registered
                    // earlier and the load can find it.
                    bed.product = Resources.Load<GameObject>("Items/ITEM" + product).GetComponent<InteractableObject>();
                    bed.time_to_grow = 60;
                });
            }
            else Item(id, "Shell", 1, io => io.is_collectable = true);
        }
    }
    #endregion

    #region Enemies
    /// <summary>
    /// Builds an enemy prefab with shared defaults. The root's renderer is removed and a renderer
    /// is added to a child Model instead; the aggressive flag also sets is_coward to its opposite.
    /// </summary>
    static Enemy Creature(int id, string name, bool agressive, float hp, int xp, float damage)
    {
        GameObject go = Body(name, Enemies, new Vector3(1, 1, 2));
        UnityEngine.Object.DestroyImmediate(go.GetComponent<MeshRenderer>());
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<EventTrigger>();
        go.AddComponent<AudioSource>().playOnAwake = false;
        Enemy e = go.AddComponent<Enemy>();
        e.ID = id;
        e.Name = name;
        e.Icon = Icon(name);
        e.max_hp = e.current_hp = hp;
        e.xp = xp;
        e.attack_damage = damage;
        e.attack_range = 2;
        e.target_find_distance = 10;
        e.target_miss_time = 5;
        e.passive_speed = 1.5f;
        e.active_speed = 4;
        e.is_agressive = agressive;
        e.is_coward = !agressive;
        // Evaluates to 1 << 4, which is 16.
        e.water_mask = 1 << Water;
        e.loot_info.list.Add(Meat);
        e.loot_info.max_size = 2;
        // Every creature's loot holds Meat only.
        e.loot_info.only_get = true;
        e.find_zone = Zone("Find zone", go.transform);
        e.target_zone = Zone("Target zone", go.transform);

        GameObject model = new GameObject("Model");
        model.transform.SetParent(go.transform, false);
        model.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(1, 1, 2));
        model.AddComponent<NPCDestructor>();
        e.anim = model.AddComponent<Animator>();
        // StartAttack lasts 1 s and fires Attack at 0.5 s and AttackEnded at 1 s. It repeats while
        // InAttackRange holds, and Damaged hands back to StartAttack.
        e.anim.runtimeAnimatorController = new RuntimeAnimatorController(
            new AnimationClip("StartAttack", 1f, new AnimationEvent(0.5f, "Attack"), new AnimationEvent(1f, "AttackEnded")) { repeat_while = "InAttackRange" },
            new AnimationClip("Damaged", 0.3f) { hands_back_to = "StartAttack" }, new AnimationClip("Death", 1f));
        NPCAnimations sounds = model.AddComponent<NPCAnimations>();
        sounds.attack_types = e.attack_types = 2;
        return e;
    }

    static SpriteRenderer Zone(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// These stay null until RegisterEnemies runs; GameScene reads both fields for its spawners.
    /// </summary>
    public static Enemy Wolf, Hare;

    static void RegisterEnemies()
    {
        // The Wolf has id 1, 30 HP, 50 XP and 10 damage and is aggressive; the Hare has id 2, 10
        // HP, 20 XP and no damage and is not aggressive.
        Wolf = Creature(1, "Wolf", true, 30, 50, 10);
        Resources.Register("Enemies/Wolf", Wolf.gameObject);
        Hare = Creature(2, "Hare", false, 10, 20, 0);
        Resources.Register("Enemies/Hare", Hare.gameObject);
    }
    #endregion
}
