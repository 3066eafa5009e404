/*
 * Coordinates a play session. Awake initialises the collection, UI, player, enemies, time,
 * tutorial and weather, restores or creates saved level data, and starts a periodic autosave.
 * Click handlers build option lists and show them through the interaction controller. They also
 * give the player a destination with a callback that runs on arrival. Long actions such as
 * gathering and fishing run as coroutines stored in crt_process so BreackProcess can stop them. XP
 * from crafting, game hours and direct calls is summed here and forwarded to the player frame.
 * Data is saved on the timer, on quit and when focus is lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tutorial;

public class MainController : MonoBehaviour
{
    public static MainController Instance;

    public PlayerScript player;
    public Camera main_camera;
    public InteractionController inter_controller;
    public IOCollection io_collection;
    public CraftMenu craft_menu;
    public LootableContainer container_menu;
    public EnemyController enemy_controller;
    public PlayerFrame player_frame;
    public TimeController time_controller;
    public OverlayController overlay;
    public WeatherController weatherController;
    public TutorialController tutor;
    public Transform default_content_parent;
    public LayerMask path_serch_layer_allowed;
    public int[] fishing_results_id;
    public Transform fishing_transform;

    /// <summary>
    /// Counters for the current run. The hour counter decides when the survivor achievement is
    /// reported.
    /// </summary>
    [HideInInspector]
    public int total_xp_this_try;
    [HideInInspector]
    public int total_hours_this_try;
    public int total_xp;
    /// <summary>
    /// crt_SaveTimer reads this once when it starts, so a later change does not alter the interval.
    /// </summary>
    public float save_timer = 60f;

    Coroutine crt_process;
    HighlightScript highlighted_object;

    public event Action<int> OnGather;
    public event Action OnSleep;

    void Awake()
    {
        Instance = this;
        if (!Translator.Loaded)
            Translator.Init(Languages.Ru);

        // io_collection.Init must come first, because LoadLevel builds objects through
        // IOCollection's static methods and fills player.backpack. Both of those must be ready
        // before LoadLevel runs.
        io_collection.Init();
        AdvancedIOOptions.Init();
        player.Init();
        inter_controller.Init();

        craft_menu.Init(player.backpack);
        craft_menu.OnCraft += OnCraft;
        container_menu.Init(player.backpack);

        enemy_controller.Init(player.transform);
        enemy_controller.MassSpawn();

        time_controller.Init();
        time_controller.OnHourPlayed += OnHourLeft;

        if (!StaticData.loaded)
            StaticData.Init();

        LoadLevel();

        player_frame.Init(new int[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1200, 1400, 1600, 1800, 2000, 2500, 3000, 4000, 5000 }, StaticData.XPOnStart);
        player_frame.OnLevelUp += OnLvlUp;

        // The tutorial resumes only when the saved state index names an existing state. An index
        // at or past the count skips tutorial setup.
        if ((StaticData.level_data.tutor_state < tutor.states.Count))
        {
            tutor.current_state = StaticData.level_data.tutor_state;
            tutor.Init();
            tutor.states[tutor.current_state].ShowMessage(StaticData.level_data.tutor_value);
        }

        if (!Translator.Loaded)
            Translator.Init(Languages.Ru);

        weatherController.Init();
        Time.timeScale = 1;

        StartCoroutine(crt_SaveTimer());
    }

    public void Drop(Vector3 point)
    {
        player.brake_action_on_water_collision = true;
        // The player walks to within melee range of the point, and WindowController.Drop runs on
        // arrival.
        player.destiny.Set(point, DefaultValues.MeleeRange, () => { WindowController.Drop(); });
        player.UpdateDestination();
    }

    /// <summary>
    /// When nothing is hit, the returned hit is default and its collider is null, which callers
    /// check.
    /// </summary>
    RaycastHit MouseRaycast()
    {
        RaycastHit hit;
        Ray ray = main_camera.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit, 100f, path_serch_layer_allowed);
        return hit;
    }

    public void WaterClick()
    {
        BreackAll();

        RaycastHit hit = MouseRaycast();

        List<AdvancedOption> options = new List<AdvancedOption>();
        // The fishing option appears only for a Water-tagged hit while a FISHING-type item is
        // equipped. fishing_transform is moved to the hit so the buttons anchor there.
        if (hit.collider != null && hit.collider.CompareTag("Water") && player.EquipedItem.eqipable_info.type == GatherType.FISHING)
        {
            fishing_transform.position = hit.point;
            options.Add(new AdvancedOption()
            {
                MethodName = "Fishing",
                Icon = DefaultValues.Sprites["fishing"],
                Method = () =>
                {
                    player.brake_action_on_water_collision = true;
                    // hit is a struct local captured by the closures, so the player walks to this
                    // click's position.
                    player.destiny.Set(hit.point, player.CurrentRange, () =>
                    {
                        player.StartFishing(hit.point);
                        crt_process = StartCoroutine(crt_Fishing());
                    });
                }
            });

            inter_controller.Show(options.ToArray(), fishing_transform);
        }
    }

    public void IOClick(InteractableObject io)
    {
        // Clicks on objects that cannot be selected are ignored completely, keeping the current
        // selection and process.
        if (!io.is_selectable)
            return;

        BreackAll();
        inter_controller.HideButtons();

        // Only the HighlightScript component is destroyed, not the object, so one highlight exists
        // at a time.
        if (highlighted_object != null)
            Destroy(highlighted_object);
        highlighted_object = io.gameObject.AddComponent<HighlightScript>();
        highlighted_object.Draw();

        List<AdvancedOption> options = new List<AdvancedOption>();

        // Attackable objects are approached to the equipped item's effective range; everything
        // else to melee range.
        float range = io.is_attackable ? player.EquipedItem.eqipable_info.effective_range : DefaultValues.MeleeRange;
        // Workspaces show no option buttons. Arriving opens the craft menu with the workspace's
        // recipes.
        if (io.is_workspace)
        {
            player.destiny.Set(io.transform, range, () =>
            {
                craft_menu.Show(IOCollection.GetRecipe(io.craft_recipes_id.ToArray()));
            });
            player.UpdateDestination();
            return;
        }

        if (io.is_attackable)
            options.Add(new AdvancedOption()
            {
                MethodName = "Attack",
                Icon = DefaultValues.Sprites["attack"],
                Method = () =>
                {
                    Attack(io);
                    inter_controller.ShowCard(io, io.icon, io.io_name);
                }
            });

        if (io.is_gatherable)
            options.Add(new AdvancedOption()
            {
                MethodName = "Gather",
                Icon = DefaultValues.Sprites["gather"],
                Method = () =>
                {
                    Gather(io);
                }
            });
        if (io.is_container)
            options.Add(new AdvancedOption()
            {
                MethodName = "Inspect",
                Icon = DefaultValues.Sprites["inspect"],
                Method = () =>
                {
                    Inspect(io.LootInfo, io.io_name);
                }
            });

        if (io.is_collectable)
            options.Add(new AdvancedOption()
            {
                MethodName = "Pick up",
                Icon = DefaultValues.Sprites["pick"],
                Method = () =>
                {
                    PickUp(io);
                }
            });

        if (io.HasAdvancedOptions)
            options.AddRange(io.AdvancedOptions);


        // The card shows at once and the buttons on arrival. Show hides the card while shown is
        // set, so the callback shows the card again.
        inter_controller.ShowCard(io, io.icon, io.io_name);

        player.destiny.Set(io.transform, range, () =>
        {
            inter_controller.Show(options.ToArray(), io.transform);
            inter_controller.ShowCard(io, io.icon, io.io_name);
        });
        player.UpdateDestination();
    }
    public void EnemyClick(Enemy enemy)
    {
        List<AdvancedOption> options = new List<AdvancedOption>();

        // Dead enemies offer Inspect and living ones Attack. The buttons appear immediately, with
        // no walking first.
        if (enemy.Dead)
        {
            options.Add(new AdvancedOption()
            {
                MethodName = "Inspect",
                Icon = DefaultValues.Sprites["inspect"],
                Method = () => { Inspect(enemy.LootInfo, enemy.Name); }
            });
        }
        else
            options.Add(new AdvancedOption()
            {
                MethodName = "Attack",
                Icon = DefaultValues.Sprites["attack"],
                Method = () =>
                {
                    Attack(enemy);
                    inter_controller.ShowCard(enemy, enemy.Icon, enemy.Name);
                }
            });

        inter_controller.Show(options.ToArray(), enemy.transform);
        inter_controller.ShowCard(enemy, enemy.Icon, enemy.Name);
    }
    public void GroundClick()
    {
        BreackAll();

        RaycastHit hit;
        Ray ray = main_camera.ScreenPointToRay(Input.mousePosition);

        // BreackAll has already run, so a click that misses or lands on water cancels the current
        // action without moving the player.
        if (!Physics.Raycast(ray, out hit, 100f, path_serch_layer_allowed))
            return;

        if (hit.collider.CompareTag("Water"))
            return;

        inter_controller.Hide();

        player.destiny.Set(hit.point);
        player.UpdateDestination();
    }

    void OnLvlUp(int level)
    {
        MessageQueue.Add(new Message("Level Up: " + level));
    }
    void OnCraft(CraftRecipe recipe)
    {
        AddXP(recipe.reward);
    }
    void OnKill(Enemy enemy)
    {
        AddXP(enemy.xp);
    }

    void OnHourLeft()
    {
        AddXP(time_controller.xp_per_hour);
        total_hours_this_try++;
        // Once the run passes 120 hours, each further hour reports the achievement again while a
        // user is signed in.
        if (total_hours_this_try > 120)
            if (Social.localUser.authenticated)
                Social.ReportProgress("ACHIEVEMENT_SURVIVOR_ID", 100f, (bool success) => { });
        if (total_hours_this_try > 168)
            if (Social.localUser.authenticated)
                Social.ReportProgress("ACHIEVEMENT_SURVIVOR_ID", 100f, (bool success) => { });
    }

    [ContextMenu("+250XP")]
    public void Add250XP()
    {
        AddXP(250);
    }
    public void AddXP(int xp)
    {
        total_xp += xp;
        total_xp_this_try += xp;
        player_frame.AddXP(xp);
    }

    void Gather(InteractableObject io)
    {
        player.destiny.Set(io.transform, DefaultValues.MeleeRange, () => { crt_process = StartCoroutine(crt_Gather(io)); });
        player.UpdateDestination();
    }
    void Attack(IDamagable damagable)
    {
        player.StartFight(damagable);
    }
    void PickUp(InteractableObject io)
    {

        inter_controller.Hide();

        player.destiny.Set(io.transform, DefaultValues.MeleeRange, () =>
        {
            // Add returns false when the backpack is full, and the item stays in the world. On
            // success the object is destroyed and removed from the scene list.
            if (player.backpack.Add(io.ID))
            {
                Destroy(io.gameObject);
                MessageQueue.Add(new Message("added", io.icon));
                IOCollection.PutInBag(io, player.backpack);
                player.sounds.PlayAction("PickUp");
            }
            else
                MessageQueue.Add(new Message("Inventory full"));
        });
        player.UpdateDestination();
    }
    void Inspect(Loot loot, string owner)
    {
        LootableContainer c = container_menu;

        // container_menu is shared by every lootable. max_size is set and the old contents dropped
        // before Fill, so items from a previously inspected container do not carry over.
        c.max_size = loot.max_size;
        c.Drop();
        c.Fill(loot.list.ToArray());
        c.Open();
        c.ovner_name.text = Translator.Translate(owner);
        c.ovner = loot;
        player.backpack.Open();
    }

    public void Sleep()
    {
        // The player is inactive until the overlay's end event fires. The overlay's mid-animation
        // event advances the clock by 8 hours.
        player.inactive = true;
        overlay.Play("Sleep");
        overlay.AnimationEndAction = () =>
        {
            player.inactive = false;
            OnSleep?.Invoke();
        };
        overlay.AnimationAction1 = () => { time_controller.AddTime(8, 0); };
    }

    /// <summary>
    /// Прервать длинный процесс (напр. Сбор ресурсов/Рыбаловство)
    /// </summary>
    public void BreackProcess()
    {
        // Only the most recently stored coroutine is stopped. The animation resets even when
        // nothing was running.
        if (crt_process != null)
            StopCoroutine(crt_process);
        player.SetDefaultAnimation();
    }
    /// <summary>
    /// Прервать любой процесс (напр. Сбор ресурсов/Рыбаловство/Вызов окна крафта/инвентаря/карман)
    /// </summary>
    public void BreackAll()
    {
        BreackSelection();
        BreackProcess();
    }
    /// <summary>
    /// Прервать любой процесс кроме длинного процесса (напр. Вызов окна крафта/инвентаря/карман)
    /// </summary>
    public void BreackSelection()
    {
        if (highlighted_object != null)
            Destroy(highlighted_object);
        craft_menu.Close();
        container_menu.Close();
    }

    /// <summary>
    /// The loop ends when io is destroyed, because Unity's null check treats a destroyed object as
    /// null. The ID is copied first so OnGather still gets it.
    /// </summary>
    IEnumerator crt_Gather(InteractableObject io)
    {
        inter_controller.ShowCard(io, io.icon, io.io_name);
        player.LookAt(io.transform);

        int io_id = io.ID;

        while (io != null)
        {
            EqipableItemInfo item = player.EquipedItem.eqipable_info;
            io.Gather(item.base_value, item.type);
            player.anim.SetTrigger("Attack");
            inter_controller.card.SetValue(io, false);
            // Each hit waits the default item's attack_cd, whatever tool is equipped.
            yield return new WaitForSeconds(DefaultValues.default_equiped_item_info.attack_cd);
        }

        OnGather?.Invoke(io_id);
        inter_controller.Hide();
    }
    IEnumerator crt_Fishing()
    {
        inter_controller.HideButtons();

        // Catch time is random in 5 to 10 s. The card bar falls from 1 toward 0 as timer runs
        // down.
        float time_to_catch = 5f + UnityEngine.Random.value * 5f;

        float timer = time_to_catch;

        // This object only supplies the card's name, icon and HP range; it is never placed in the
        // scene.
        InteractableObject fishing_io = new InteractableObject()
        {
            HP = time_to_catch,
            MaxHP = time_to_catch,
            io_name = "Fishing",
            icon = DefaultValues.Sprites["fishing"],

        };

        inter_controller.ShowCard(fishing_io, fishing_io.icon, fishing_io.io_name);

        while (timer > 0)
        {
            inter_controller.card.SetValue(timer / time_to_catch, false);
            timer -= Time.deltaTime;
            yield return null;
        }

        inter_controller.Hide();

        // Random.Range with ints excludes the upper bound, so every index is valid. An empty array
        // throws.
        int fished_id = fishing_results_id[UnityEngine.Random.Range(0, fishing_results_id.Length)];
        if (player.backpack.Add(fished_id))
            MessageQueue.Add(new Message("Catched", IOCollection.GetInfo(fished_id).icon));
        else
            MessageQueue.Add(new Message("Inventory full"));

        player.SetDefaultAnimation();

        if (Social.localUser.authenticated)
            Social.ReportProgress("ACHIEVEMENT_FISHERMAN_ID", 100f, (bool success) => { });
    }

    void OnApplicationQuit()
    {
        // Unequips before saving so the saved data reflects the unequipped state.
        player.Uneqip();
        StaticData.Save();
    }
    void OnApplicationFocus(bool value)
    {
        if (!value)
        {
            player.Uneqip();
            StaticData.Save();
        }
    }

    void LoadLevel()
    {
        StaticData.Load();

        // On a first run there is no saved level. The default scene objects are recorded in
        // hierarchy order, their destroyed flags are hooked, and the method returns without
        // building anything.
        if (StaticData.level_data == null)
        {
            StaticData.level_data = new LevelData();
            StaticData.level_data.player_position = player.transform.position;

            var io_level_data_list = new List<LevelData.DefaultInterractableObjectLevelData>();
            var io_loot_list = new List<LevelData.AttachedLootLevelData>();

            FillDefaultLevelDataRecursivly(ref io_level_data_list, ref io_loot_list, default_content_parent);

            StaticData.level_data.existing_objects_list = io_level_data_list;
            StaticData.level_data.existing_objects_attached_loot = io_loot_list;
            StaticData.level_data.tutor_value = tutor.states[0].count;

            total_xp = StaticData.XPOnStart;

            return;
        }

        // Both indexes walk the saved lists depth-first, in the same order
        // FillDefaultLevelDataRecursivly used. The scene hierarchy must therefore match the saved
        // one, or entries go to the wrong objects.
        int iterator = 0;
        int loot_indexator = 0;

        DestroyDestroyedObjectsRecursivly(ref iterator, default_content_parent, StaticData.level_data.existing_objects_list, StaticData.level_data.existing_objects_attached_loot, ref loot_indexator);

        //Load interractable objects on level
        foreach (LevelData.InterractableObjectLevelData building in StaticData.level_data.list)
        {
            InteractableObject io = IOCollection.Build(building.id, building.position);
            // Loot is matched by reference: object_save_id must be the same instance as the
            // building entry.
            foreach (LevelData.AttachedLootLevelData attached in StaticData.level_data.attached_loot)
                if (attached.object_save_id == building) io.loot_info = attached.loot;
        }

        //Load player data
        foreach (int id in StaticData.level_data.player_loot)
            Instance.player.backpack.Add(id);

        player.transform.position = StaticData.level_data.player_position;
        player.hp.SetCurrentValue(StaticData.level_data.hp);
        player.hunger.SetCurrentValue(StaticData.level_data.hunger);

        total_xp = StaticData.XPOnStart;
    }
    void DestroyDestroyedObjectsRecursivly(
        ref int iterator,
        Transform parent,
        List<LevelData.DefaultInterractableObjectLevelData> io_level_data_list,
        List<LevelData.AttachedLootLevelData> io_loot_list,
        ref int loot_indexator)
    {
        for (int k = 0; k < parent.childCount; k++)
        {
            if (parent.GetChild(k).GetComponent<InteractableObject>() == null)
            {
                DestroyDestroyedObjectsRecursivly(ref iterator, parent.GetChild(k), io_level_data_list, io_loot_list, ref loot_indexator);
                continue;
            }

            InteractableObject io = parent.GetChild(k).GetComponent<InteractableObject>();
            int id = iterator;
            // id is copied because iterator keeps changing. Later destruction marks this object's
            // saved entry.
            io.OnDestroyed += (InteractableObject obj) => { StaticData.level_data.existing_objects_list[id].destroyed = true; };

            // Destroyed objects still advance iterator and loot_indexator, so later objects keep
            // the indexes they were saved with.
            if (io_level_data_list[iterator].destroyed)
                Destroy(io.gameObject);

            if (io.is_container)
            {
                io.loot_info = io_loot_list[loot_indexator].loot;
                int change_id = loot_indexator;
                // change_id is captured so loot changes write back into this container's saved
                // entry.
                io.LootInfo.OnValueChanged += () => { io_loot_list[change_id].loot.list = io.LootInfo.list; };
                loot_indexator++;
            }

            iterator++;
        }
    }
    void FillDefaultLevelDataRecursivly(ref List<LevelData.DefaultInterractableObjectLevelData> io_level_data_list, ref List<LevelData.AttachedLootLevelData> io_loot_list, Transform parent)
    {
        for (int k = 0; k < parent.childCount; k++)
        {
            InteractableObject def_io = parent.GetChild(k).GetComponent<InteractableObject>();
            if (def_io == null)
            {
                FillDefaultLevelDataRecursivly(ref io_level_data_list, ref io_loot_list, parent.GetChild(k));
                continue;
            }

            LevelData.DefaultInterractableObjectLevelData io_level_data = new LevelData.DefaultInterractableObjectLevelData();
            io_level_data.id = def_io.ID;
            // transform_index is the object's position in depth-first hierarchy order, the same
            // order the load pass uses.
            io_level_data.transform_index = io_level_data_list.Count;

            // The handler captures this entry directly, so destruction marks it in the saved list.
            def_io.OnDestroyed += (InteractableObject obj) => { io_level_data.destroyed = true; };

            io_level_data_list.Add(io_level_data);

            if (def_io.is_container)
            {
                LevelData.AttachedLootLevelData io_loot = new LevelData.AttachedLootLevelData();
                io_loot.loot = def_io.LootInfo;
                io_loot.object_save_id = io_level_data;

                def_io.LootInfo.OnValueChanged += () => { io_loot.loot.list = def_io.LootInfo.list; };

                io_loot_list.Add(io_loot);
            }
        }
    }

    [ContextMenu("Set Low")]
    public void SetLow()
    {
        player.SetStat("hp", 20);
        player.SetStat("hunger", 20);
    }

    IEnumerator crt_SaveTimer()
    {
        WaitForSeconds wfs = new WaitForSeconds(save_timer);
        // Saves every save_timer seconds for as long as this component runs coroutines.
        while (true)
        {
            yield return wfs;
            StaticData.Save();
        }
    }
}
