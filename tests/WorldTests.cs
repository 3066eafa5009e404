/*
 * Plays the Game scene end to end through Play's commands. A tap takes world X and Z, a drag moves
 * a bag slot to such a point, and screen prints what is visible. Each test starts fresh with
 * Play.Start. The level tests quit or send the app to the background, then call Play.Restart,
 * which keeps the saved preferences, to check what comes back.
 */
using System.Globalization;
using System.Linq;
using Tutorial;
using UnityEngine;
using Xunit;
using static Play;

public class WorldTests
{

    /// <summary>
    /// Slots are numbered from 1 in bag order. An id missing from the bag gives IndexOf -1, which
    /// clicks Slot 0.
    /// </summary>
    static string Use(int id)
    {
        if (!player.backpack.Opened) Play.Do("click Bag");
        return Play.Do("click Slot " + (bag.IndexOf(id) + 1), "click Use");
    }

    /// <summary>
    /// This tolerance is looser than TestWorld's, for positions the player reaches during play.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.1f, "at " + actual); }

    [Fact]
    public void G16_sleeping_moves_the_clock_eight_hours_and_objects_rotate_and_doors_open()
    {
        Play.Start("Game");
        IOCollection.Build(GamePrefabs.Bed, new Vector3(0, 0, 4));
        InteractableObject door = IOCollection.Build(GamePrefabs.Door, new Vector3(-4, 0, 0));
        Assert.Contains("image Option 1 icon: sleep", Play.Do("wait 0.1", "tap 0 4", "wait 2", "screen"));
        string sleeping = Play.Do("click Option 1", "wait 1", "screen");
        Assert.Contains("animation Canvas/Overlay: Sleep", sleeping);
        // One second into sleep the clock reads 08 and the player cannot act. Two seconds later it
        // reads 16, eight hours on, and control returns.
        Assert.Contains("clock 08:", sleeping);
        Assert.True(player.inactive);
        Assert.Contains("clock 16:", Play.Do("wait 2", "screen"));
        Assert.False(player.inactive);
        Play.Do("tap -4 0", "wait 2", "click Option 1");
        // The first use closes the door and enables its obstacle; the second use opens it and
        // disables the obstacle.
        Assert.True(door.GetComponent<Animator>().GetBool("Closed"));
        Assert.True(door.GetComponent<NavMeshObstacle>().enabled);
        Play.Do("tap -4 0", "wait 1", "click Option 1");
        Assert.False(door.GetComponent<NavMeshObstacle>().enabled);
        player.backpack.Add(GamePrefabs.Wood);
        // Wood is added so recipe 15 at the object at (-3, 6) can craft a fence. Once the fence is
        // placed at (4, 2), option 1 turns it to 90 degrees.
        Play.Do("tap -3 6", "wait 3", "click Option 1", "wait 1", "click Recipe 15", "wait 1", "click Craft button", "click Bag");
        Play.Do("drag Slot " + (bag.IndexOf(GamePrefabs.Fence) + 1) + " 4 2", "wait 3", "tap 4 2", "wait 2", "click Option 1");
        InteractableObject fence = MainController.Instance.io_collection.world.GetComponentsInChildren<InteractableObject>().Single(io => io.ID == GamePrefabs.Fence);
        Assert.Equal(90f, fence.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void G17_weather_scenarios_follow_each_other_with_their_fog_rain_and_lightning()
    {
        Play.Start("Game");
        WeatherController weather = MainController.Instance.weatherController;
        Assert.Equal(0.005f, RenderSettings.fogDensity);
        Assert.DoesNotContain("Rain drops", Play.Do("screen"));
        // Cutting the first scenario to one second leaves exactly one scenario started after 8
        // seconds, and fog density and colour follow that scenario.
        weather.scenarios[0].TimeLeft = 1;
        Play.Do("wait 8");
        BasicWeatherScenario next = weather.scenarios.Single(s => s.IsStarted);
        Assert.Equal(next.FogDensity, RenderSettings.fogDensity, 4);
        Assert.Equal(next.FogColor, RenderSettings.fogColor);
        BasicWeatherScenario storm = weather.scenarios[3];
        // Running scenario 3 for 20 seconds brings visible rain drops, rain sound at the Sound
        // setting's volume and a flash within two more seconds. By 23 seconds the rain sound is
        // gone.
        storm.StartScenario(20);
        string screen = Play.Do("wait 6", "screen");
        Assert.Contains("seen Weather/Rain/Rain drops", screen);
        Assert.Contains("sound Rain", screen);
        Assert.Equal(1f, weather.rain.rain_sound.volume / StaticData.Sound, 3);
        Assert.Contains("light Flash", Play.Do("wait 2", "screen"));
        Assert.DoesNotContain("sound Rain", Play.Do("wait 15", "screen"));
    }

    [Fact]
    public void G19_pause_stops_time_and_sounds_and_the_menu_is_reached_after_saving()
    {
        Play.Start("Game");
        string paused = Play.Do("click Pause", "wait 1", "screen");
        // Pausing sets the time scale to 0, stops the game music and freezes hunger; Resume
        // restores a scale of 1 and the music.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("sound GameMusic", paused);
        Assert.Contains("text Resume label: Продолжить", paused);
        float hunger = player.hunger.CurrentValue;
        Play.Do("wait 5");
        Assert.Equal(hunger, player.hunger.CurrentValue);
        Assert.Contains("sound GameMusic", Play.Do("click Resume", "wait 1", "screen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("scene Menu", Play.Do("click Pause", "click To menu", "wait 1", "screen"));
        Assert.True(PlayerPrefs.HasKey("Data"));
    }

    [Fact]
    public void G20_a_restart_restores_the_level_as_it_was_left()
    {
        Play.Start("Game");
        // The player gathers at (2, 2) and at the tree at (-8, 5), then loots the starting chest
        // at (4, -4) and drops the first bag slot at (0, -6). Next comes a new chest at (3, -6)
        // that gets one item, and a walk to (0, 3).
        Play.Do("tap 2 2", "wait 1", "click Option 1", "wait 2", "tap -8 5", "wait 3", "click Option 1", "wait 3");
        player.backpack.Add(GamePrefabs.Chest);
        Play.Do("tap 4 -4", "wait 3", "click Option 1", "click Loot slot 1", "click Collect", "drag Slot 1 0 -6", "wait 3");
        int kept = bag[0];
        Play.Do("drag Slot " + (bag.IndexOf(GamePrefabs.Chest) + 1) + " 3 -6", "wait 3", "tap 3 -6", "wait 2", "click Option 1", "drag Slot 1 onto Loot", "tap 0 3", "wait 2");
        MainController.Instance.AddXP(30);
        player.hp.SetCurrentValue(150);
        int[] saved = bag.ToArray();
        int hunger = (int)player.hunger.CurrentValue, step = MainController.Instance.tutor.current_state;
        Play.Do("quit");
        Play.Restart("Game");
        // Gathered objects stay gone, the dropped wood lies at (0, 0, -6), and the built chest
        // holds only the item moved into it.
        Assert.Null(GameObject.Find("Wood"));
        Assert.Null(GameObject.Find("Tree 1"));
        Assert.Equal(new[] { GamePrefabs.Stone, GamePrefabs.Berries, GamePrefabs.Carrot }, Play.Get<InteractableObject>("Chest").LootInfo.list);
        InteractableObject[] built = MainController.Instance.io_collection.world.GetComponentsInChildren<InteractableObject>();
        Assert.Contains(built, io => io.ID == GamePrefabs.Wood && io.transform.position == new Vector3(0, 0, -6));
        Assert.Equal(new[] { kept }, built.Single(io => io.ID == GamePrefabs.Chest).LootInfo.list);
        // The restored bag equals the saved one plus Berries and Wood, in ascending id order.
        Assert.Equal(saved.Concat(new[] { GamePrefabs.Berries, GamePrefabs.Wood }).OrderBy(i => i), bag);
        Near(new Vector3(0, 0, 3), player.transform.position);
        Assert.Equal(150, player.hp.CurrentValue);
        Assert.Equal(hunger, player.hunger.CurrentValue);
        Assert.Equal(30, MainController.Instance.total_xp);
        Assert.Equal(step, MainController.Instance.tutor.current_state);
        Assert.Equal(1, step);
    }

    [Fact]
    public void G20_the_level_is_saved_when_the_app_loses_focus()
    {
        Play.Start("Game");
        player.hp.SetCurrentValue(120);
        // Losing focus must save the level, because Restart then reads back the changed health.
        Play.Do("background");
        Play.Restart("Game");
        Assert.Equal(120, player.hp.CurrentValue);
    }

    [Fact]
    public void G21_the_tutorial_runs_its_steps_in_order_to_the_end()
    {
        Play.Start("Game");
        // Signing in first lets the last step report its achievement.
        Social.localUser.Authenticate(null);
        TutorialController tutor = MainController.Instance.tutor;
        string first = Play.Do("screen");
        Assert.Contains("seen Trees/Tree 1 at (-8.0, 5.0) outlined", first);
        Assert.Contains("text Tutorial text: Gather 1 tree", first);
        // Gathering the outlined tree completes step 0, and six more seconds move the tutorial to
        // step 1.
        Assert.Contains("text Tutorial text: Выполнено!", Play.Do("tap -8 5", "wait 3", "click Option 1", "wait 3", "screen"));
        Play.Do("wait 6");
        Assert.Equal(1, tutor.current_state);
        Assert.Contains("text Tutorial text: Craft 1 stone axe", Play.Do("screen"));
        player.backpack.Add(new[] { GamePrefabs.Stone, GamePrefabs.Wood, GamePrefabs.Wood, GamePrefabs.Wood });
        // With the materials added, opening crafting lights the hint bubble, and crafting the two
        // recipes reaches step 2.
        Assert.Contains("image Bubble: BubbleLight", Play.Do("click Craft button", "wait 0.5", "screen"));
        Play.Do("click Recipe 1", "wait 0.6", "click Recipe 2", "click Craft button", "wait 8");
        Assert.Equal(2, tutor.current_state);
        // Placing the workbench, using the axe and eating berries each advance the tutorial by one
        // step.
        Play.Do("click Bag", "drag Slot " + (bag.IndexOf(GamePrefabs.Workbench) + 1) + " 0 -6", "wait 9", "click Bag");
        Assert.Equal(3, tutor.current_state);
        Use(GamePrefabs.Axe);
        Play.Do("wait 8");
        Assert.Equal(4, tutor.current_state);
        Use(GamePrefabs.Berries);
        Play.Do("wait 8");
        Assert.Equal(5, tutor.current_state);
        Play.Do("tap 2 2", "wait 3", "click Option 1", "wait 2");
        Assert.Contains("text Tutorial text: Put 1 wood in the bag", Play.Do("wait 2", "screen"));
        Play.Do("tap 4 -4", "wait 3", "click Option 1", "click Loot slot 1", "click Collect", "wait 8");
        Assert.Equal(6, tutor.current_state);
        Enemy small = Object.FindObjectsOfType<Enemy>().Single(e => e.Name == "Волчонок");
        // Invariant formatting gives tap a dot as the decimal separator on any locale. The small
        // enemy is attacked until it dies, which reaches step 7.
        Play.Do("wait 2", string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", small.transform.position.x, small.transform.position.z), "click Option 1", "wait 4", "wait 8");
        Assert.True(small.Dead);
        Assert.Equal(7, tutor.current_state);
        IOCollection.Build(GamePrefabs.Bed, new Vector3(-4, 0, 4));
        string end = Play.Do("wait 0.1", "tap -4 4", "wait 3", "click Option 1", "wait 4", "wait 3", "screen");
        // Sleeping in a bed finishes the tutorial at step 8 and reports its achievement.
        Assert.Contains("text Tutorial text: Обучение пройдено!", end);
        Assert.Contains("Achievement ACHIEVEMENT_ID: 100%", end);
        Assert.Equal(8, tutor.current_state);
    }

    [Fact]
    public void G23_the_garden_bed_grows_again_after_harvest_tnt_explodes_and_a_torch_lights_only_in_hand()
    {
        Play.Start("Game");
        Play.Do("tap 4 -4", "wait 2", "click Option 1", "click Loot slot 4", "click Collect");
        Play.Do("tap -3 6", "wait 3", "click Option 1", "wait 1", "click Recipe 14", "wait 1", "click Craft button");
        Play.Do("drag Slot " + (bag.IndexOf(GamePrefabs.CarrotBed) + 1) + " 0 4", "wait 3");
        // The carrot bed placed at (0, 4) shows a carrot between 57 and 59 seconds, and after
        // harvest it grows again within 61 seconds.
        Assert.DoesNotContain("seen Carrot", Play.Do("wait 57", "screen"));
        Assert.Contains("seen Carrot at (0.0, 4.0)", Play.Do("wait 2", "screen"));
        Play.Do("tap 0 4", "wait 2", "click Option 1", "wait 2");
        Assert.Contains(GamePrefabs.Carrot, bag);
        Assert.Contains("seen Carrot at (0.0, 4.0)", Play.Do("wait 61", "screen"));
        player.transform.position = new Vector3(-3, 0, 0);
        player.destiny.Set(player.transform.position);
        Enemy far = MainController.Instance.enemy_controller.CreateEnemy(2, new Vector3(-1, 0, -4));
        IOCollection.Build(GamePrefabs.Tnt, new Vector3(-1, 0, 0));
        // The player stands 2 units from the TNT and the enemy 4 units away. Using the TNT leaves
        // it burning, and it then explodes.
        string boom = Play.Do("wait 0.1", "tap -1 0", "wait 1", "click Option 1", "wait 1.5", "screen");
        Assert.Contains("seen Burning TNT(Clone) at (-1.0, 0.0)", boom);
        Assert.Contains("sound Explosion", Play.Do("wait 3", "screen"));
        Assert.True(player.hp.CurrentValue < 200);
        // This takes 200 and 10 as the starting health: the nearer player must lose more than the
        // farther enemy.
        Assert.True(200 - player.hp.CurrentValue > 10 - far.current_hp);
        InteractableObject twice = IOCollection.Build(GamePrefabs.Tnt, new Vector3(-1, 0, 6));
        Play.Do("wait 0.1");
        twice.TakeDamage(1);
        twice.TakeDamage(1);
        // Two hits still leave a single burning TNT, since splitting on the name gives two parts
        // for one match.
        Assert.Equal(2, Play.Do("wait 0.1", "screen").Split("seen Burning TNT").Length);
        player.backpack.Add(new[] { GamePrefabs.Torch, GamePrefabs.Torch });
        Play.Do("drag Slot " + (bag.IndexOf(GamePrefabs.Torch) + 1) + " 0 -6", "wait 3");
        Use(GamePrefabs.Torch);
        Assert.Contains("light Flame", Play.Do("wait 0.1", "screen"));
        // A torch placed in the world stays unlit while the one used from the bag shows its flame;
        // setting enable_once lights a placed torch.
        Assert.False(MainController.Instance.io_collection.world.GetComponentsInChildren<Light>(true).Single().enabled);
        InteractableObject lit = IOCollection.Build(GamePrefabs.Torch, new Vector3(-6, 0, 0));
        lit.GetComponent<TorchScript>().enable_once = true;
        Play.Do("wait 0.1");
        Assert.True(lit.GetComponentInChildren<Light>().enabled);
    }

    [Fact]
    public void G24_the_camera_follows_zooms_with_two_fingers_and_shakes_when_a_tree_falls()
    {
        Play.Start("Game");
        Camera cam = Camera.main;
        Play.Do("tap 0 8", "wait 3");
        Near(new Vector3(0, 20, -3.55f), cam.transform.position);
        Play.Do("pinch 300 100");
        Assert.True(cam.transform.position.y > 20);
        // Pinching from 300 to 100 pixels sets zoom_value to 0.58 and raises the camera, and a
        // very wide spread stops at (0, 10, 2.2).
        Assert.Equal(0.58f, cam.GetComponent<CameraZoom>().zoom_value, 3);
        Play.Do("pinch 100 2600");
        Near(new Vector3(0, 10, 2.2f), cam.transform.position);
        Play.Do("tap -8 5", "wait 3", "click Option 1", "wait 1.2");
        // A falling tree moves the camera off its recommended position, and 1.5 seconds later it
        // is back there.
        Assert.NotEqual(CameraZoom.RecomendedPosition, cam.transform.position);
        Play.Do("wait 1.5");
        Assert.Equal(CameraZoom.RecomendedPosition, cam.transform.position);
    }
}
