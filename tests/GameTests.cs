/*
 * World-interaction scenarios, each starting a scene through Play and driving it with the host's
 * typed commands: the starting state and first save, walking, selecting, gathering, picking up,
 * chest loot, the bag, building by drag, crafting and queued messages. Assertions read game
 * objects directly or the lines printed by "screen", so they depend on the object names the scene
 * gives. Near checks x and z within half a unit and ignores height.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{

    static void Near(float x, float z, Vector3 p) { Assert.True(Mathf.Abs(p.x - x) < 0.5f && Mathf.Abs(p.z - z) < 0.5f, "at " + p); }

    [Fact]
    public void G1_the_game_starts_with_enemies_a_fresh_level_the_tutorial_and_a_clock()
    {
        // The prefs file is written with only XP 50 before Restart loads the game, so the XP bar
        // starts at 0.50.
        File.Delete(Play.prefs);
        PlayerPrefs.path = Play.prefs;
        PlayerPrefs.SetInt("XP", 50);
        PlayerPrefs.Save();
        Play.Restart("Game");
        Assert.Equal(3, MainController.Instance.enemy_controller.list_of_enemies.Count);
        Assert.Equal(6, StaticData.level_data.existing_objects_list.Count);
        string screen = Play.Do("screen");
        Assert.Contains("bar XP bar: 0.50", screen);
        Assert.Contains("text Tutorial text: Gather 1 tree", screen);
        Assert.Equal(8, MainController.Instance.time_controller.GameTime.H);
        // The first save happens between 59 and 61 seconds, when the clock passes from 8 to 9.
        Play.Do("wait 59");
        Assert.False(PlayerPrefs.HasKey("Data"));
        Play.Do("wait 2");
        Assert.True(PlayerPrefs.HasKey("Data"));
        Assert.Equal(9, MainController.Instance.time_controller.GameTime.H);
    }

    [Fact]
    public void G2_tapping_the_ground_walks_there_with_a_mark_and_water_is_not_walked_on()
    {
        Play.Start("Game");
        // The target mark shows while the player walks to (0, 8) and is gone after arrival; a tap
        // on water at (30, 8) leaves the player where it was.
        Assert.Contains("seen Target mark", Play.Do("tap 0 8", "wait 0.5", "screen"));
        Assert.DoesNotContain("seen Target mark", Play.Do("wait 2", "screen"));
        Near(0, 8, player.transform.position);
        Play.Do("tap 30 8", "wait 3");
        Near(0, 8, player.transform.position);
    }

    [Fact]
    public void G3_tapping_an_object_outlines_it_and_shows_its_card_and_options()
    {
        Play.Start("Game");
        string rock = Play.Do("tap 6 6", "wait 2", "screen");
        Assert.Contains("seen World/Rock at (6.0, 6.0) outlined", rock);
        Assert.Contains("text Card name: Скала", rock);
        Assert.Contains("bar Card health fill: 1.00", rock);
        Assert.Contains("image Option 1 icon: gather", rock);
        // Tapping the stone next moves the outline off the rock; the chest offers inspect.
        string stone = Play.Do("tap 3 -1", "wait 2", "screen");
        Assert.DoesNotContain("Rock at (6.0, 6.0) outlined", stone);
        Assert.Contains("image Option 1 icon: pick", stone);
        Assert.Contains("image Option 1 icon: inspect", Play.Do("tap 4 -4", "wait 2", "screen"));
    }

    [Fact]
    public void G4_a_tree_falls_and_drops_wood_a_rock_gives_stone_and_stays()
    {
        Play.Start("Game");
        InteractableObject tree = Play.Get<InteractableObject>("Tree 1");
        Play.Do("tap -8 5", "wait 2.5", "click Option 1");
        // One hit brings the tree to 4 HP. A second later a fallen tree stands in its place with
        // two wood pieces in the world, and the old reference compares equal to null, as Unity
        // does for destroyed objects.
        Assert.Equal(4f, tree.HP);
        Assert.Contains("seen Trees/Fallen tree(Clone) at (-8.0, 5.0)", Play.Do("wait 1", "screen"));
        Assert.True(tree == null);
        Assert.Equal(2, MainController.Instance.io_collection.world.GetComponentsInChildren<InteractableObject>().Count(io => io.ID == GamePrefabs.Wood));
        InteractableObject rock = Play.Get<InteractableObject>("Rock");
        // The rock also drops to 4 HP and gives a stone, but it stays, back at full HP, with its
        // pick sound stopped.
        Play.Do("tap 6 6", "wait 2.5", "click Option 1");
        Assert.Equal(4f, rock.HP);
        Assert.Contains("bar Card health fill: 0.", Play.Do("wait 0.5", "screen"));
        Play.Do("wait 3");
        Assert.Equal(new[] { GamePrefabs.Wood, GamePrefabs.Stone, GamePrefabs.Berries }, bag);
        Assert.True(rock != null);
        Assert.Equal(rock.MaxHP, rock.HP);
        Assert.False(Sounder.Instance.IsPlaying("PickStone"));
    }

    [Fact]
    public void G5_picking_up_puts_the_item_in_the_bag_unless_it_is_full()
    {
        Play.Start("Game");
        GameObject wood = GameObject.Find("Wood");
        Assert.Contains("text Toast text: добавлено", Play.Do("tap 2 2", "wait 1", "click Option 1", "wait 1", "screen"));
        Assert.True(wood == null);
        Assert.Equal(3, bag.Count);
        // Five more items fill the bag, so the next pick-up is refused with a toast, OnAdd never
        // fires, and the stone stays on the ground.
        player.backpack.Add(new[] { 2, 2, 2, 2, 2 });
        int added = 0;
        player.backpack.OnAdd += id => added++;
        Assert.Contains("text Toast text: Рюкзак полон", Play.Do("tap 3 -1", "wait 1", "click Option 1", "wait 5", "screen"));
        Assert.Equal(0, added);
        Assert.NotNull(GameObject.Find("Stone"));
    }

    [Fact]
    public void G6_the_chest_loot_is_collected_one_or_all_and_a_full_bag_refuses()
    {
        Play.Start("Game");
        Loot chest = Play.Get<InteractableObject>("Chest").LootInfo;
        string window = Play.Do("tap 4 -4", "wait 2", "click Option 1", "wait 0.5", "screen");
        Assert.Contains("image Loot slot 3: Berries", window);
        Assert.Contains("image Slot 2: Berries", window);
        // Collecting the first loot slot moves it into the bag. With four more items the bag
        // refuses Collect all and the chest keeps all 3; once they are removed, Collect all
        // empties the chest into the bag, making 6 items.
        Play.Do("click Loot slot 1", "click Collect");
        Assert.Equal(new[] { GamePrefabs.Stone, GamePrefabs.Berries, GamePrefabs.Carrot }, chest.list);
        Assert.Equal(new[] { 1, 1, 8 }, bag);
        player.backpack.Add(new[] { 2, 2, 2, 2 });
        Assert.Contains("text Toast text: Рюкзак полон", Play.Do("click Collect all", "wait 1", "screen"));
        Assert.Equal(3, chest.list.Count);
        player.backpack.Remove(new[] { 2, 2, 2, 2 });
        Play.Do("click Collect all");
        Assert.Empty(chest.list);
        Assert.Equal(6, bag.Count);
    }

    [Fact]
    public void G9_the_bag_drops_equips_and_consumes()
    {
        Play.Start("Game");
        player.backpack.Add(new[] { GamePrefabs.Axe, GamePrefabs.Bow });
        Assert.Contains("image Slot 4: Bow", Play.Do("click Bag", "screen"));
        // Slot 3 offers eating, and eating from 50 restores 19 to 31 hunger. Slot 2 offers
        // equipping, and equipping a second item puts the first back in the bag.
        Assert.Contains("text Use label: Съесть", Play.Do("click Slot 3", "screen"));
        player.hunger.SetCurrentValue(50);
        Assert.Contains("sound PlayerEating", Play.Do("click Use", "screen"));
        Assert.InRange(player.hunger.CurrentValue, 69, 81);
        Assert.Contains("text Use label: Экипировать", Play.Do("click Slot 2", "screen"));
        Play.Do("click Use");
        Assert.Equal(GamePrefabs.Axe, player.weapon_handler.GetComponentInChildren<InteractableObject>().ID);
        Play.Do("click Slot 2", "click Use", "wait 0.1");
        Assert.Equal(GamePrefabs.Bow, player.EquipedItem.ID);
        Assert.Equal(new[] { GamePrefabs.Wood, GamePrefabs.Axe }, bag);
        // A dropped item lands within 2 units of the player, and closing the bag hides every slot
        // line.
        Play.Do("click Slot 1", "click Drop", "wait 0.1");
        InteractableObject dropped = MainController.Instance.io_collection.world.GetComponentInChildren<InteractableObject>();
        Assert.Equal(GamePrefabs.Wood, dropped.ID);
        Assert.True(Vector3.Distance(dropped.transform.position, player.transform.position) < 2);
        Assert.Contains("image Slot 1: Stone axe", Play.Do("click Bag", "click Bag", "screen"));
        Assert.DoesNotContain("image Slot", Play.Do("click Bag", "screen"));
    }

    [Fact]
    public void G10_a_slot_dragged_onto_free_ground_is_built_there_not_on_water_objects_or_into_a_window()
    {
        Play.Start("Game");
        // Drags onto water at (30, 0) and onto the rock at (6, 6) build nothing; "drag Slot" alone
        // lacks coordinates and is reported as bad arguments.
        Play.Do("click Bag", "drag Slot 1 30 0", "wait 3");
        Assert.Equal(2, bag.Count);
        Play.Do("drag Slot 1 6 6", "wait 3");
        Assert.Equal(2, bag.Count);
        Assert.Contains("bad arguments", Play.Do("drag Slot"));
        // Wood dragged to (0, 5) is built there and leaves only berries in the bag; dragging that
        // slot onto the open chest's Loot window moves it in, making 5 items.
        Play.Do("drag Slot 1 0 5", "drag Slot 2 30 0", "wait 3");
        InteractableObject built = MainController.Instance.io_collection.world.GetComponentInChildren<InteractableObject>();
        Assert.Equal(GamePrefabs.Wood, built.ID);
        Near(0, 5, built.transform.position);
        Assert.Equal(new[] { GamePrefabs.Berries }, bag);
        Play.Do("tap 4 -4", "wait 2", "click Option 1", "drag Slot 1 onto Loot");
        Assert.Empty(bag);
        Assert.Equal(5, Play.Get<InteractableObject>("Chest").LootInfo.list.Count);
    }

    [Fact]
    public void G11_crafting_takes_the_components_and_gives_the_result_once_per_cooldown()
    {
        Play.Start("Game");
        // Recipe 1 can't be made yet, but recipe 3 can; making it takes wood and gives an arrow, a
        // flying icon, a toast and 5 XP.
        string menu = Play.Do("click Craft button", "wait 0.5", "screen");
        Assert.Contains("text Recipe 1 name: Каменный топор", menu);
        Assert.Contains("text Recipe 3 name: Стрела", menu);
        Assert.False(Play.Get<UnityEngine.UI.Button>("Recipe 1").interactable);
        Assert.True(Play.Get<UnityEngine.UI.Button>("Recipe 3").interactable);
        string crafted = Play.Do("click Recipe 3", "screen");
        Assert.Equal(new[] { GamePrefabs.Berries, GamePrefabs.Arrow }, bag);
        Assert.Contains("image Fly icon: Arrow", crafted);
        Assert.Contains("text Toast text: Создано", crafted);
        Assert.Contains("text Toast XP: + 5 XP", crafted);
        player.backpack.Add(GamePrefabs.Wood);
        // A second try right away leaves the new wood in the bag; after 0.5 seconds the cooldown
        // has passed and the wood is used.
        Play.Do("click Recipe 3");
        Assert.Contains(GamePrefabs.Wood, bag);
        Play.Do("wait 0.5", "click Recipe 3");
        Assert.DoesNotContain(GamePrefabs.Wood, bag);
        Assert.Contains("text Recipe 14 name: Грядка", Play.Do("click Craft button", "tap -3 6", "wait 3", "screen"));
    }

    [Fact]
    public void G22_messages_show_in_turn_with_icon_and_xp()
    {
        Play.Start("Game");
        // Two queued messages show one after the other; the second has no icon or XP, so neither
        // of those lines prints while it shows.
        MessageQueue.Add(new Message("Crafted", GamePrefabs.Icon("Arrow"), 5));
        MessageQueue.Add(new Message("Inventory full"));
        string first = Play.Do("wait 1", "screen");
        Assert.Contains("text Toast text: Создано", first);
        Assert.Contains("image Toast icon: Arrow", first);
        string second = Play.Do("wait 3.5", "screen");
        Assert.Contains("text Toast text: Рюкзак полон", second);
        Assert.DoesNotContain("Toast icon", second);
        Assert.DoesNotContain("Toast XP", second);
    }
}
