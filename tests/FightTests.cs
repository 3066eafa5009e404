/*
 * Fight, survival and progression scenarios, each played through the Play helper: a test starts a
 * scene with Play.Start, drives it with the host's typed commands, then checks game objects and
 * the lines printed by "screen". The statically imported Play also supplies player and bag. The
 * helpers reach into MainController.Instance, so they work only after Play.Start has loaded a
 * scene. Incremental achievements count only for an authenticated local user, which is why some
 * tests sign in first.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FightTests
{

    /// <summary>
    /// The enemy is created at ground level and gets the first spawn zone's random point as its
    /// target request, so it picks its points inside that zone.
    /// </summary>
    static Enemy Spawn(int id, float x, float z)
    {
        Enemy e = MainController.Instance.enemy_controller.CreateEnemy(id, new Vector3(x, 0, z));
        e.TargetPointRequest = MainController.Instance.enemy_controller.spawn_zones[0].GetRndPointInZone;
        return e;
    }

    /// <summary>
    /// The slot number is the item's first index in the bag plus one, so index 2 gives "Slot 3";
    /// the bag is opened, the slot chosen, Use pressed, and the bag closed again.
    /// </summary>
    static void Equip(int id)
    {
        player.backpack.Add(id);
        int slot = bag.IndexOf(id) + 1;
        Play.Do("click Bag", "click Slot " + slot, "click Use", "click Bag");
    }

    /// <summary>
    /// Destiny is set to the same point as the transform, so the two agree after the jump.
    /// </summary>
    static void Teleport(Vector3 p)
    {
        player.transform.position = p;
        player.destiny.Set(p);
    }

    /// <summary>
    /// Invariant formatting writes a dot decimal, which Host parses back with the invariant
    /// culture.
    /// </summary>
    static string Tap(Transform t) { return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", t.position.x, t.position.z); }

    [Fact]
    public void G7_a_melee_kill_gives_xp_and_loot_and_the_zone_respawns()
    {
        Play.Start("Game");
        Social.localUser.Authenticate(null);
        Equip(GamePrefabs.Axe);
        SpawnZone zone = MainController.Instance.enemy_controller.spawn_zones[0];
        // With only wolves in the source, the zone's later respawn adds a wolf as well.
        zone.source = new System.Collections.Generic.List<Enemy> { GamePrefabs.Wolf };
        zone.max_count = 4;
        Enemy wolf = zone.Spawn();
        wolf.transform.position = new Vector3(0, 0, 4);
        Assert.Contains("image Option 1 icon: attack", Play.Do("wait 0.1", Tap(wolf.transform), "screen"));
        string fight = Play.Do("click Option 1", "wait 7", "screen");
        Assert.True(wolf.Dead);
        Assert.Contains("text Toast text:  убит", fight);
        Assert.Contains("text Toast XP: + 50 XP", fight);
        // This line appears because Authenticate above signed the local user in.
        Assert.Contains("Achievement ACHIEVEMENT_ID_PLACEHOLDER_2: 100%", fight);
        Assert.Equal(50, MainController.Instance.total_xp);
        Assert.Contains("image Loot slot 1: Raw meat", Play.Do(Tap(wolf.transform), "click Option 1", "screen"));
        // One more enemy after 30 seconds shows that the zone respawned.
        int count = MainController.Instance.enemy_controller.list_of_enemies.Count;
        Play.Do("wait 30");
        Assert.Equal(count + 1, MainController.Instance.enemy_controller.list_of_enemies.Count);
    }

    [Fact]
    public void G7_the_bow_shoots_flying_arrows_while_there_are_any()
    {
        Play.Start("Game");
        Equip(GamePrefabs.Bow);
        player.backpack.Add(new[] { GamePrefabs.Arrow, GamePrefabs.Arrow });
        Enemy wolf = Spawn(1, 0, 8);
        wolf.target_find_distance = 0;
        string shot = Play.Do("wait 0.1", Tap(wolf.transform), "click Option 1", "wait 1.6", "screen");
        // After 1.6 s the arrow is still in flight toward the wolf at z = 8, seen on x = 0 with z
        // between 1 and 7; the wolf is untouched at 30 HP and one of the two arrows is left.
        Assert.Matches("seen Arrow at \\(-?0\\.0, [1-7]\\.", shot);
        Assert.Equal(30f, wolf.current_hp);
        Assert.Single(bag, GamePrefabs.Arrow);
        Play.Do("wait 0.6");
        // Each arrow takes 8 HP: the first lands 0.6 s later (30 to 22) and the second after it
        // (22 to 14), and a toast follows once none are left.
        Assert.Equal(22f, wolf.current_hp);
        Assert.Contains("text Toast text: Нет боеприпасов", Play.Do("wait 3", "screen"));
        Assert.Equal(14f, wolf.current_hp);
    }

    [Fact]
    public void G8_far_enemies_rest_near_ones_chase_and_bite_and_cowards_flee_but_not_into_water()
    {
        Play.Start("Game");
        // The first listed enemy is far from the player, and in 5 seconds it neither moves nor
        // becomes visible.
        Enemy far = MainController.Instance.enemy_controller.list_of_enemies[0];
        Vector3 rest = far.transform.position;
        Play.Do("wait 5");
        Assert.Equal(rest, far.transform.position);
        Assert.False(far.Visible);
        // At 65 HP, a wolf spawned 6 away closes to within 2.5 and bites at least 15 in 3 seconds,
        // which brings up the damage and low HP overlays.
        player.hp.SetCurrentValue(65);
        Enemy wolf = Spawn(1, 0, 6);
        string bitten = Play.Do("wait 3", "screen");
        Assert.True(Vector3.Distance(wolf.transform.position, player.transform.position) < 2.5f);
        Assert.Contains("faded Damage overlay", bitten);
        Assert.Contains("Low HP overlay", bitten);
        Assert.True(player.hp.CurrentValue <= 50);
        // Once the player hits the wolf, the player loses at least 20 more HP in the next 2
        // seconds.
        wolf.TakeDamage(5, player);
        float struck = player.hp.CurrentValue;
        Play.Do("wait 2");
        Assert.True(player.hp.CurrentValue <= struck - 20);
        Object.Destroy(wolf.gameObject);
        // A hare 4 to the right of the player flees past x = 17 but is still below x = 20 six
        // seconds later. The second hare stays between -50 and -48 and on the ground (y = 0),
        // although the player stands at y = 2.
        Enemy hare = Spawn(2, 16, 0);
        Teleport(new Vector3(12, 0, 0));
        Play.Do("wait 2");
        Assert.True(hare.transform.position.x > 17);
        Play.Do("wait 6");
        Assert.True(hare.transform.position.x < 20, "hare at " + hare.transform.position);
        hare = Spawn(2, -47, 0);
        Teleport(new Vector3(-44, 2, 0));
        Play.Do("wait 3");
        Assert.InRange(hare.transform.position.x, -50, -48);
        Assert.Equal(0f, hare.transform.position.y);
    }

    [Fact]
    public void G8_a_hit_enemy_turns_on_the_player()
    {
        Play.Start("Game");
        Equip(GamePrefabs.Bow);
        player.backpack.Add(GamePrefabs.Arrow);
        Enemy wolf = Spawn(1, 0, 12);
        // With a seeing distance of 1 the wolf 12 away doesn't react to the player. Two seconds
        // after the shot it is still inactive; 0.5 s later the arrow has landed (30 to 22), and
        // the wolf chases at active_speed and is still active 2 seconds on.
        wolf.target_find_distance = 1;
        Play.Do("wait 0.1", Tap(wolf.transform), "click Option 1", "wait 2");
        Assert.False(wolf.BehaviourActivated);
        Play.Do("wait 0.5");
        Assert.Equal(22f, wolf.current_hp);
        Assert.True(wolf.BehaviourActivated);
        Assert.Equal(wolf.active_speed, wolf.GetComponent<NavMeshAgent>().speed);
        Play.Do("wait 2");
        Assert.True(wolf.BehaviourActivated);
    }

    [Fact]
    public void G8_a_target_that_comes_back_is_kept_and_a_coward_turns_from_the_water_each_time()
    {
        Play.Start("Game");
        Enemy wolf = Spawn(1, 0, 6);
        Play.Do("wait 1");
        // The player jumps 28 away and back more than once, so the wolf's target leaves and
        // returns; the wolf is still active at the end.
        Teleport(wolf.transform.position + Vector3.back * 28);
        Play.Do("wait 3.2");
        Teleport(wolf.transform.position + Vector3.back * 3);
        Play.Do("wait 1.5");
        Teleport(wolf.transform.position + Vector3.forward * 28);
        Play.Do("wait 3.2");
        Assert.True(wolf.BehaviourActivated);
        Object.Destroy(wolf.gameObject);
        Enemy hare = Spawn(2, 16, 0);
        hare.target_find_distance = 30;
        // The hare sees 30 units and always asks for the point (12, 0, 8); after the player comes
        // 4 closer from the left, it still stays below x = 19.
        hare.TargetPointRequest = () => new Vector3(12, 0, 8);
        Teleport(new Vector3(12, 0, 0));
        Play.Do("wait 6");
        Teleport(hare.transform.position + new Vector3(-4, 0, 0));
        Play.Do("wait 3.5");
        Assert.True(hare.transform.position.x < 19, "hare at " + hare.transform.position);
    }

    [Fact]
    public void G12_fishing_catches_a_fish_unless_broken_off()
    {
        Play.Start("Game");
        Social.localUser.Authenticate(null);
        Equip(GamePrefabs.Rod);
        // Tapping (25, 0) offers fishing. Tapping elsewhere 4 seconds into the cast adds nothing,
        // while waiting the full 15 seconds adds a third item.
        Assert.Contains("image Option 1 icon: fishing", Play.Do("tap 25 0", "screen"));
        Play.Do("click Option 1", "wait 4", "tap 0 0", "wait 8");
        Assert.Equal(new[] { GamePrefabs.Wood, GamePrefabs.Berries }, bag);
        string caught = Play.Do("tap 25 0", "click Option 1", "wait 15", "screen");
        Assert.Equal(3, bag.Count);
        Assert.Contains("text Toast text: Поймано", caught);
        Assert.Contains("Achievement ACHIEVEMENT_FISHERMAN_ID: 100%", caught);
    }

    [Fact]
    public void G13_hunger_falls_warns_once_and_starving_hurts_and_the_buttons_need_a_watched_ad()
    {
        Play.Start("Game");
        // Hunger reads 123 after 4 seconds. A toast warns at 32 and doesn't repeat 5 seconds
        // later; at 1, HP reads 196 after 4 seconds and the food bar reaches 0.
        Play.Do("wait 4");
        Assert.Equal(123, player.hunger.CurrentValue);
        player.hunger.SetCurrentValue(32);
        Assert.Contains("text Toast text: Я так голоден!", Play.Do("wait 4", "screen"));
        Assert.DoesNotContain("Я так голоден!", Play.Do("wait 5", "screen"));
        player.hunger.SetCurrentValue(1);
        Play.Do("wait 4");
        Assert.Equal(196, player.hp.CurrentValue);
        Assert.Contains("bar Food bar fill: 0.00", Play.Do("wait 2", "screen"));
        // Without a watched rewarded video, Ads.ShowRewAds answers false and both buttons do
        // nothing, so hunger stays 0. With rewarded_watched set, HP goes back to 200 and hunger to
        // 125.
        Play.Do("click +HP", "click +Food");
        Assert.Equal(0, player.hunger.CurrentValue);
        Ads.instance.rewarded_watched = true;
        Play.Do("click +HP", "click +Food");
        Assert.Equal(200, player.hp.CurrentValue);
        Assert.Equal(125, player.hunger.CurrentValue);
    }

    [Fact]
    public void G14_xp_fills_the_bar_and_levels_up()
    {
        Play.Start("Game");
        // Crafting an arrow gives 5 XP, which fills the XP bar to 0.05; 250 more reach level 2
        // with the bar at 0.78.
        Assert.Contains("bar XP bar: 0.05", Play.Do("click Craft button", "wait 0.5", "click Recipe 3", "wait 5", "screen"));
        MainController.Instance.Add250XP();
        string screen = Play.Do("wait 1", "screen");
        Assert.Contains("text Toast text: Level Up: 2", screen);
        Assert.Contains("text Level: 2", screen);
        Assert.Contains("bar XP bar: 0.78", screen);
    }

    [Theory]
    [InlineData(1000, 10, "5", 0f)]
    [InlineData(1000, 1000, "5", 0f)]
    [InlineData(1150, 50, "5", 0.3f)]
    [InlineData(30000, 30000, "20", 1f)]
    public void G14_the_same_total_xp_gives_the_same_level_however_it_came(int total, int step, string level, float bar)
    {
        Play.Start("Game");
        // Every step divides its total, so the loop adds exactly the total: 1000 as 100 calls of
        // 10 or as one call of 1000 both end on level 5 with an empty bar.
        for (int added = 0; added < total; added += step) MainController.Instance.player_frame.AddXP(step);
        Assert.Equal(level, MainController.Instance.player_frame.level_label.text);
        Assert.Equal(bar, MainController.Instance.player_frame.xp_slider.fillAmount, 3);
    }

    [Fact]
    public void G15_each_game_hour_moves_the_clock_and_the_light_and_gives_xp()
    {
        Play.Start("Game");
        TimeController time = MainController.Instance.time_controller;
        float light = time.light.intensity;
        // The clock starts at 8, so 61 seconds cross one game hour, which gives 10 XP and one hour
        // in this try.
        Play.Do("wait 61");
        Assert.Equal(9, time.GameTime.H);
        Assert.True(time.light.intensity > light);
        Assert.Equal(10, MainController.Instance.total_xp);
        Assert.Equal(1, MainController.Instance.total_hours_this_try);
    }

    [Fact]
    public void G18_death_shows_the_score_and_continue_starts_a_new_try_with_the_xp_kept()
    {
        Play.Start("Game");
        MainController.Instance.AddXP(40);
        MainController.Instance.total_hours_this_try = 3;
        int ads = 0;
        System.Action<LogType, string> sink = Debug.sink;
        // The wrapped sink counts interstitial log lines and still forwards every line to the
        // previous sink, so output is unchanged; two hits after death log only one interstitial.
        Debug.sink = (type, line) => { ads += line.StartsWith("Ad: interstitial") ? 1 : 0; sink(type, line); };
        player.TakeDamage(200);
        player.TakeDamage(10);
        Assert.Equal(1, ads);
        string lose = Play.Do("wait 0.5", "screen");
        Assert.Contains("text Hours survived: Вы выжили 3 часов", lose);
        Assert.DoesNotContain("Double XP", lose);
        // The score screen pauses the game with timeScale 0. Double XP only doubles 40 to 80 after
        // a watched video, and Continue carries 80 into the next try as XPOnStart, with full HP,
        // normal time and level 1.
        Assert.Equal(0f, Time.timeScale);
        string score = Play.Do("wait 2", "screen");
        Assert.Contains("text Try XP: 40", score);
        Assert.Contains("Continue label", score);
        Play.Do("click Double XP");
        Assert.Equal(40, MainController.Instance.total_xp);
        Ads.instance.rewarded_watched = true;
        Play.Do("click Double XP");
        Assert.Equal(80, MainController.Instance.total_xp);
        Play.Do("click Continue", "wait 0.1");
        Assert.Equal(80, StaticData.XPOnStart);
        Assert.Equal(200, player.hp.CurrentValue);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("text Level: 1", Play.Do("screen"));
    }

    [Fact]
    public void G25_a_signed_in_player_gets_achievements_on_their_events()
    {
        Play.Start("Menu");
        // The game is entered from the menu here; with 120 hours preset, the 61-second wait passes
        // another hour and the survivor achievement reads 100%.
        Play.Do("click Play", "wait 1", "click Island 1", "wait 1");
        MainController.Instance.total_hours_this_try = 120;
        player.backpack.Add(GamePrefabs.Stone);
        string log = Play.Do("click Craft button", "wait 0.5", "click Recipe 1", "wait 61");
        Assert.Contains("Achievement YOUR_ACHIEVEMENT_ID: 1%", log);
        Assert.Contains("Achievement ACHIEVEMENT_SURVIVOR_ID: 100%", log);
        // After building, equipping and going back to the menu, the achievements list must name
        // each achievement earned.
        IOCollection.Build(GamePrefabs.Block, new Vector3(0, 0, 5));
        IOCollection.Build(GamePrefabs.Campfire, new Vector3(0, 0, 7));
        IOCollection.Build(GamePrefabs.CarrotBed, new Vector3(0, 0, 9));
        Equip(GamePrefabs.Spear);
        string list = Play.Do("click Pause", "click To menu", "wait 1", "click Achievements");
        foreach (string id in new[] { "ACHIEVEMENT_BUILDER_ID", "ACHIEVEMENT_CAMPFIRE_BUILDER_ID", "ACHIEVEMENT_FARMER_ID", "ACHIEVEMENT_ID_PLACEHOLDER_1", "ACHIEVEMENT_SURVIVOR_ID", "YOUR_ACHIEVEMENT_ID" })
            Assert.Contains(" " + id + ": ", list);
    }
}
