/*
 * Drives the menu scene through Play's typed commands and checks the printed screen, the statics
 * and the saved preferences. Each test begins with Play.Start, which deletes the saved preferences
 * and resets the statics, so nothing carries over between tests. M4 also calls Play.Restart to
 * show what survives a restart while the preferences are kept.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void M1_islands_are_listed_and_playing_one_loads_the_game()
    {
        Play.Start("Menu");
        string islands = Play.Do("click Play", "wait 1", "screen");
        Assert.Contains("text Island 1 label: Island 1", islands);
        // A locked island is listed at half opacity, while the first, open island is not faded at
        // all.
        Assert.Contains("faded Island 2: 0.50", islands);
        Assert.DoesNotContain("faded Island 1", islands);
        string loading = Play.Do("click Island 1", "screen");
        // Picking an island shows a loading screen with a percent readout and a non-empty tip, and
        // the Game scene is active a second later.
        Assert.Contains("text Percent: ", loading);
        Assert.Matches("text Tip: .+", loading);
        Play.Do("wait 1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void M2_a_locked_island_shows_the_level_it_needs()
    {
        Play.Start("Menu");
        Assert.Contains("text Blocker label: Reach level 5 to open island", Play.Do("click Play", "click Island 2", "wait 1", "screen"));
        Assert.DoesNotContain("Blocker label", Play.Do("click Blocker close", "wait 1", "screen"));
    }

    [Fact]
    public void M3_confirming_a_language_reloads_the_menu_in_it()
    {
        Play.Start("Menu");
        Assert.Contains("text Language label: Русский", Play.Do("click Next language", "screen"));
        // Confirming reloads the menu, so its own labels and the island list both come out in the
        // chosen language.
        string menu = Play.Do("click Confirm language", "wait 0.1", "screen");
        Assert.Contains("text Play label: Играть", menu);
        Assert.Contains("text Island 1 label: Остров 1", Play.Do("click Play", "wait 1", "screen"));
    }

    [Fact]
    public void M3_language_buttons_wrap_around_and_unknown_texts_stay_as_they_are()
    {
        Play.Start("Menu");
        // From a fresh start, Previous reaches the same language that Next reaches in M3, and Next
        // from there returns to English, so the list wraps at both ends.
        Assert.Contains("text Language label: Русский", Play.Do("click Previous language", "screen"));
        Assert.Contains("text Language label: English", Play.Do("click Next language", "screen"));
        Assert.Equal("no such key", Translator.Translate("no such key"));
    }

    [Fact]
    public void M4_sound_settings_change_the_music_and_are_kept_across_restarts()
    {
        Play.Start("Menu");
        Play.Do("click Music mute", "click Sound slider", "quit");
        Assert.Equal(0f, Play.Get<AudioSource>("Music").volume);
        // After the restart, music stays muted at 0 and sound reads 0.5, both taken from the kept
        // preferences. Unmuting then sets music to 1, not to the 0.5 it had before the mute.
        Play.Restart("Menu");
        Assert.Equal(0f, StaticData.Music);
        Assert.Equal(0f, Play.Get<AudioSource>("Music").volume);
        Assert.Equal(0.5f, StaticData.Sound);
        Play.Do("click Music mute");
        Assert.Equal(1f, StaticData.Music);
        Assert.Equal(1f, Play.Get<UnityEngine.UI.Slider>("Music slider").value);
    }

    [Fact]
    public void M5_the_player_is_signed_in_and_sees_the_achievements_reported()
    {
        Play.Start("Menu");
        // Play.Restart sets this flag false and signs out, so it can only be true if starting the
        // menu signed the player in.
        Assert.True(StaticData.IsGooglePlayActivated);
        Social.ReportProgress("ACHIEVEMENT_SURVIVOR_ID", 100, ok => { });
        Assert.Contains("ACHIEVEMENT_SURVIVOR_ID: 100%", Play.Do("click Achievements"));
    }

    [Fact]
    public void M6_links_open_and_progress_is_cleared()
    {
        Play.Start("Menu");
        Assert.Contains("OpenURL: market://details?id=com.island.survival", Play.Do("click Rate us"));
        Assert.Contains("OpenURL: market://search?q=pub:Island+Games", Play.Do("click More games"));
        PlayerPrefs.SetInt("XP", 500);
        StaticData.level_data = new LevelData();
        Play.Do("click Clear progress");
        Assert.False(PlayerPrefs.HasKey("XP"));
        Assert.Null(StaticData.level_data);
    }

    [Fact]
    public void M7_the_ad_waits_its_delay_and_menu_parts_animate()
    {
        Play.Start("Menu");
        Transform play = Play.Get<Transform>("Play"), panel = Play.Get<Transform>("Music panel");
        Vector3 scale = play.localScale;
        // A fresh menu holds the interstitial back for at least 19 seconds while the Play button
        // keeps changing scale. Clicking the music panel slides it to x -300 and fills the sound
        // panel bar.
        Assert.DoesNotContain("Ad: interstitial shown", Play.Do("click Music panel", "wait 19"));
        Assert.NotEqual(scale, play.localScale);
        Assert.Contains("bar Sound panel upper: 1.00", Play.Do("screen"));
        Assert.Equal(-300f, panel.localPosition.x, 1);
        // The ad appears once 20.1 seconds have passed, and a second panel click empties the bar
        // again.
        Assert.Contains("Ad: interstitial shown", Play.Do("wait 1.1"));
        Assert.Contains("bar Sound panel upper: 0.00", Play.Do("click Music panel", "wait 1", "screen"));
        // After a language reload, the menu shows the interstitial again within 2.1 seconds of
        // waiting.
        Assert.Contains("Ad: interstitial shown", Play.Do("click Play", "click Back", "click Next language", "click Confirm language", "wait 2.1"));
    }
}
