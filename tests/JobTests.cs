/*
 * Plays the game through the console commands of Game, one test per feature: each test builds a
 * scene, sends clicks, typing, hovers and waits, then checks the printed screen, the sound, ad and
 * analytics lines, and the static singletons and PlayerPrefs. Saved progress is written to a fresh
 * file made by Game.NewPrefs before the Game is built on it, since setting the path reloads what
 * the file holds. Disposing a Game quits the engine and fails the test if anything printed
 * "error:".
 */
using System;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played from the start as a player does.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartLoadsSheetsAndSavedProgressAndShowsTheMenu()
    {
        // Each Set writes the new file at once, and the Game constructor reloads it, so the game
        // starts with 40 money and a saved ability level of 2.
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("scores", 40);
        PlayerPrefs.SetInt("Ability_MakeVideoAbility_level", 2);
        using var game = new Game(prefs);
        string screen = game.Do("show");
        Assert.Contains("MoneyText: \"40\"", screen);
        Assert.Contains("PlayButton: (button)", screen);
        Assert.DoesNotContain("LoadingText", screen);
        Assert.Equal(3f, BalanceSheet.Instance.baseCloudData.respectIndex);

        screen = game.Do("click SkillsButton", "show");
        Assert.Contains("EditingName: \"Fast editing\"", screen);
        Assert.Contains("EditingPrice: \"60\"", screen);
    }

    [Fact]
    public void ButtonsSwitchScreensPlaySoundsAndSendEvents()
    {
        using var game = new Game();
        string output = game.Do("click SkillsButton", "show");
        Assert.Contains("sound: ClickSound", output);
        Assert.Contains("EditingBuy: (button)", output);
        Assert.DoesNotContain("PlayButton", output);

        output = game.Do("click MenuButton", "click FanfareButton", "click RateButton");
        Assert.Contains("sound: FanfareSound", output);
        Assert.Contains("analytics: rate_us", output);
    }

    [Fact]
    public void VideoIsMadeFromTwoThemesAndPublishesByItself()
    {
        using var game = new Game();
        // Three tiles are clicked but only two slots fill: Gaming and Music take them, Tech stays
        // on its tile, and a three-second edit is shown.
        string screen = game.Do("click PlayButton", "click GamingTile", "click MusicTile", "click TechTile", "show");
        Assert.Contains("Slot1: Gaming", screen);
        Assert.Contains("Slot2: Music", screen);
        Assert.Contains("TechTile: Tech", screen);
        Assert.Contains("ActionText: \"EDIT 00:03\"", screen);

        // Clicking a filled slot empties it and returns its theme to the tiles; with one slot
        // left, the create button is expected not to start editing.
        screen = game.Do("click Slot1", "click CreatingButton", "show");
        Assert.Contains("Slot1: Empty", screen);
        Assert.Contains("GamingTile: Gaming", screen);
        Assert.DoesNotContain("EditingButton", screen);

        // The second try is made with the last publish time pushed 151 seconds into the past, and
        // this time editing must start and the Tech tile be gone.
        VideoPanel.lastPublishTime = Time.realtimeSinceStartup - 151f;
        screen = game.Do("click GamingTile", "type NameField Cats", "click CreatingButton", "show");
        Assert.Contains("EditingButton", screen);
        Assert.DoesNotContain("TechTile", screen);

        // Waiting 4.2 seconds outlasts the three-second edit, so the video publishes: its sound,
        // the mission ad, 2 views, 2 money and the typed name saved as video 0.
        string output = game.Do("wait 4.2", "show");
        Assert.Contains("sound: PublishSound", output);
        Assert.Contains("ad: missiontrigger1", output);
        Assert.Contains("ViewsText: \"+2\"", output);
        Assert.Contains("MoneyText: \"2\"", output);
        Assert.Equal("Cats", PlayerPrefs.GetString("video_0_name"));

        output = game.Do("click NextVideoButton", "click PetsTile", "click TechTile", "click CreatingButton", "wait 4.2");
        Assert.Contains("sound: PublishSound", output);
        Assert.DoesNotContain("ad: missiontrigger1", output);
    }

    [Fact]
    public void BannedVideoIsUnbannedDoubledAndSentToTheChannel()
    {
        using var game = new Game();
        game.Do("click PlayButton");
        string screen;
        // Makes a Pranks and Gaming video on each pass until the unban button appears on the
        // screen.
        do
            screen = game.Do("click NextVideoButton", "click PranksTile", "click GamingTile", "click CreatingButton", "wait 4.2", "show");
        while (!screen.Contains("UnbanButton"));
        Assert.Contains("sound: BanSound", screen);
        // Read before unbanning, so the next steps can check that unban keeps this count and the
        // double button gives twice as many.
        int views = CaptureVideoScreen.Instance.videoPanel.video.views;

        screen = game.Do("click UnbanButton", "show");
        Assert.Contains("analytics: unban_video", screen);
        Assert.Contains("ViewsText: \"+" + views + "\"", screen);

        screen = game.Do("click DoubleButton", "show");
        Assert.Contains("ViewsText: \"+" + views * 2 + "\"", screen);
        Assert.DoesNotContain("DoubleButton", screen);
        // The doubled count must be saved under the last video index, videosCount minus 1; with
        // videosCount 3 the key is video_2_views.
        Assert.Equal(views * 2, PlayerPrefs.GetInt("video_" + (PlayerPrefs.GetInt("videosCount") - 1) + "_views"));

        screen = game.Do("click NextVideoButton", "show");
        Assert.Contains("Slot1: Empty", screen);
        // Right after the next video starts, one video panel sits under the channel button; 1.2
        // seconds later none should be left.
        Assert.Single(UIController.Instance.channelButton.GetComponentsInChildren<VideoPanel>(true));
        game.Do("wait 1.2");
        Assert.Empty(UIController.Instance.channelButton.GetComponentsInChildren<VideoPanel>(true));
    }

    [Fact]
    public void TrendsAreKnownByGossipAndNewTrendNeverPicksTheme11()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("Ability_ThemeAbility_level", 6);
        using var game = new Game(prefs);
        game.Do("click PlayButton");
        // Sixty new trends at ability level 6, each checked at once, so a single draw of Theme11
        // or of a repeated theme fails the test.
        for (int i = 0; i < 60; ++i)
        {
            game.Do("click NewTrendButton");
            Assert.DoesNotContain(VideoTheme.Theme11, VideoController.trendThemes);
            Assert.Equal(3, VideoController.trendThemes.Distinct().Count());
        }
        string screen = game.Do("show");
        for (int i = 0; i < 3; ++i)
            Assert.Contains("Trend" + (i + 1) + ": " + VideoController.Instance.themes[(int)VideoController.trendThemes[i]].name, screen);
    }

    [Fact]
    public void OfflineMoneyGrowsWithTimeAwayAndIsClaimed()
    {
        // One minute away gives 4 money and ten minutes give 40, so the expected sum is 4 for each
        // minute in both cases.
        using (var away = StartAfter(1))
            Assert.Contains("YOU'VE GOT 4 MONEY", away.Do("show"));
        using var game = StartAfter(10);
        Assert.Contains("YOU'VE GOT 40 MONEY", game.Do("show"));

        string screen = game.Do("click AdditionalMoneyButton", "show");
        Assert.Contains("MoneyText: \"40\"", screen);
        Assert.DoesNotContain("AdditionalMoneyButton", screen);
    }

    static Game StartAfter(int minutesAway)
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetString("lastGameOpening", DateTime.Now.AddMinutes(-minutesAway).ToBinary().ToString());
        return new Game(prefs);
    }

    [Fact]
    public void SkillIsBoughtSavedAndLoadedAgain()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("scores", 100);
        using (var game = new Game(prefs))
        {
            // Both buys together take 100 money down to 80; the editing price becomes 25 with its
            // bar a fifth full, and the stat ability's value 20.
            string output = game.Do("click SkillsButton", "click EditingBuy", "click EnergyBuy", "show");
            Assert.Contains("ad: upgrade", output);
            Assert.Contains("analytics: Buy Skill = Fast editing1", output);
            Assert.Contains("EditingPrice: \"25\"", output);
            Assert.Contains("EditingFill: fill 0.2", output);
            Assert.Contains("MoneyText: \"80\"", output);
            Assert.Equal(20f, Player.Instance.GetAbility<StatAbility>().value);
        }
        using (var game = new Game(prefs))
        {
            // A second Game on the same file builds a new scene that reloads the purchase: the
            // price stays 25 and editing lasts 1.5 seconds.
            string screen = game.Do("click SkillsButton", "show");
            Assert.Contains("EditingPrice: \"25\"", screen);
            Assert.Equal(1.5f, Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration());
        }
    }

    [Fact]
    public void TutorialWalksItsPanelsAndWraps()
    {
        using var game = new Game();
        string screen = game.Do("click TutorialButton", "show");
        Assert.Contains("Tip1", screen);
        Assert.DoesNotContain("Tip2", screen);
        Assert.Contains("Tip2", game.Do("click NextTipButton", "show"));
        // Two more clicks after Tip2 bring Tip1 back, so the panels wrap around.
        Assert.Contains("Tip1", game.Do("click NextTipButton", "click NextTipButton", "show"));
    }

    [Fact]
    public void HoveringATileShowsItsNameUntilThePointerLeaves()
    {
        using var game = new Game();
        Assert.Contains("ThemeLabelText: \"Cooking\"", game.Do("click PlayButton", "hover CookingTile", "show"));
        Assert.DoesNotContain("ThemeLabelText", game.Do("leave CookingTile", "show"));
    }

    [Fact]
    public void InfoFadesOutAfterTwoSeconds()
    {
        using var game = new Game();
        // The newline right after Info means no alpha is printed yet at 1.5 seconds; by 3.5
        // seconds the alpha must be 0.
        Assert.Contains("InfoImage: Info" + Environment.NewLine, game.Do("click InfoButton", "wait 1.5", "show"));
        Assert.Contains("InfoImage: Info alpha 0" + Environment.NewLine, game.Do("wait 2", "show"));
    }

    [Fact]
    public void VideosSurviveARestart()
    {
        string prefs;
        using (var game = new Game())
        {
            prefs = game.prefs;
            // The first video is published; the second is made and the game closes before any
            // wait, so it is still in editing when the file is reloaded.
            game.Do("click PlayButton", "click GamingTile", "click MusicTile", "type NameField First", "click CreatingButton", "wait 4.2",
                "click NextVideoButton", "click CookingTile", "click PetsTile", "click CreatingButton");
        }
        using (var game = new Game(prefs))
        {
            // After the restart only the published video is in the list, while the screen shows
            // the Cooking video in editing, 2 money and the offline-money message.
            Assert.Equal(VideoStatus.Published, VideoController.Instance.videos.Single().status);
            string screen = game.Do("click PlayButton", "show");
            Assert.Contains("MoneyText: \"2\"", screen);
            Assert.Contains("EditingButton", screen);
            Assert.Contains("Slot1: Cooking", screen);
            Assert.Contains("YOU'VE GOT", screen);
        }
    }
}
