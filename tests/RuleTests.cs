/*
 * Tests drive a Game harness in which `Do` takes named UI commands and returns the screen as text,
 * and the assertions match substrings of that text. Most tests call `Game.NewPrefs`, write
 * PlayerPrefs keys, and only then construct `Game` with the returned value. The first and last
 * tests use the default constructor and set singleton or static fields directly. Each `Game` sits
 * in a `using` declaration, so it is disposed when its test ends.
 */
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a fault would hide.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Fixes every balance index, the three trend themes, one published 100-subscriber video and
    /// four ability levels, so the expected view counts below are exact; subscribers are checked
    /// only within a range.
    /// </summary>
    [Fact]
    public void PublishComputesViewsFromBalanceTrendsAndAbilities()
    {
        using var game = new Game();
        BalanceSheet.BaseCloudData balance = BalanceSheet.Instance.baseCloudData;
        balance.respectIndex = 0.5f;
        balance.topicIndex = 0.1f;
        balance.skillTopicIndex = 0.5f;
        balance.roomIndex = 0.5f;
        // `trendThemes` is a static list, so it is assigned directly rather than through an
        // instance.
        VideoController.trendThemes = new List<VideoTheme> { VideoTheme.Theme1, VideoTheme.Theme2, VideoTheme.Theme3 };
        VideoController.Instance.videos.Add(new Video { status = VideoStatus.Published, subscribers = 100 });
        List<ThemeKnowledgeAbility> knowledge = Player.Instance.GetAbilities<ThemeKnowledgeAbility>();
        knowledge.Find(o => o.theme == VideoTheme.Theme1).level = 2;
        knowledge.Find(o => o.theme == VideoTheme.Theme2).level = 1;
        Player.Instance.GetAbility<ShockAbility>().level = 3;
        Player.Instance.GetAbility<ItemAbility>().level = 2;

        var video = new Video(VideoTheme.Theme1, VideoTheme.Theme2, 0, 0);
        video.Publish();
        Assert.Equal(156, video.views);
        Assert.InRange(video.subscribers, 2, 3);

        // Theme11 is not in the trend list above, yet this video is expected to get 291 views
        // against 156 for the first.
        var shocking = new Video(VideoTheme.Theme11, VideoTheme.Theme1, 0, 0);
        shocking.Publish();
        Assert.Equal(291, shocking.views);
    }

    /// <summary>
    /// A single saved published video with 37 subscribers seeds the state from which the reward
    /// amount follows.
    /// </summary>
    [Fact]
    public void BuyingShortOfMoneyOffersARewardRoundedDownToFive()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("videosCount", 1);
        PlayerPrefs.SetInt("video_0_exists", 1);
        PlayerPrefs.SetInt("video_0_status", (int)VideoStatus.Published);
        PlayerPrefs.SetInt("video_0_subscribers", 37);
        PlayerPrefs.SetString("video_0_createdTime", "0");
        using var game = new Game(prefs);
        string output = game.Do("click SkillsButton", "click CourageBuy", "show");
        Assert.Contains("NoMoneyText", output);
        Assert.Contains("CouragePrice: \"15\"", output);
        // A purchase refused for lack of money must not trigger an ad.
        Assert.DoesNotContain("ad:", output);

        // Taking the reward should leave 25 money, log `reward_money` and clear the no-money
        // message.
        output = game.Do("click RewardButton", "show");
        Assert.Contains("MoneyText: \"25\"", output);
        Assert.Contains("analytics: reward_money", output);
        Assert.DoesNotContain("NoMoneyText", output);
    }

    /// <summary>
    /// Reading stops at the first zero price, so `price4` is ignored; a zero `price1` yields an
    /// empty list even with `price2` set.
    /// </summary>
    [Fact]
    public void PricesStopAtTheFirstZero()
    {
        Assert.Equal(new[] { 100, 250 }, new BalanceLoader.AbilityItem { price1 = 100, price2 = 250, price3 = 0, price4 = 900 }.Prices());
        Assert.Empty(new BalanceLoader.AbilityItem { price2 = 250 }.Prices());
    }

    /// <summary>
    /// With Courage at level 6 the row loses its buy button and price.
    /// </summary>
    [Fact]
    public void MaxedRowHidesItsBuyButtonAndSellsNoMore()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("scores", 5000);
        PlayerPrefs.SetInt("Ability_ShockAbility_level", 6);
        using var game = new Game(prefs);
        string screen = game.Do("click SkillsButton", "show");
        Assert.DoesNotContain("CourageBuy", screen);
        Assert.DoesNotContain("CouragePrice", screen);

        // Calls `Upgrade` directly because the button is hidden; the level and the 5000 scores
        // must not change.
        GameObject.Find("CourageRow").GetComponent<UpgradableAbility>().Upgrade();
        Assert.Equal(6, Player.Instance.GetAbility<ShockAbility>().level);
        Assert.Equal(5000, GameManager.Instance.TotalScores);
    }

    /// <summary>
    /// The first Open Theme level costs 10 out of 100 money.
    /// </summary>
    [Fact]
    public void OpenThemeRowPricesItsFirstLevelByTheOpenThemes()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("scores", 100);
        using var game = new Game(prefs);
        string screen = game.Do("click SkillsButton", "show");
        Assert.Contains("OpenThemePrice: \"10\"", screen);
        Assert.Contains("OpenThemeOpenText", screen);

        screen = game.Do("click OpenThemeBuy", "show");
        // After the purchase the row's first stored price reads 15, while the price shown for the
        // next level is 50.
        Assert.Equal(15, GameObject.Find("OpenThemeRow").GetComponent<UpgradableAbility>().levelsPrices[0]);
        Assert.Equal(1, VideoController.countOpenTheme);
        Assert.Contains("MoneyText: \"90\"", screen);
        Assert.Contains("OpenThemePrice: \"50\"", screen);
        Assert.DoesNotContain("OpenThemeOpenText", screen);
    }

    /// <summary>
    /// One room purchase with 100 money shows an ad, the Desk only, a fill of 0.33 and a +2 bonus.
    /// </summary>
    [Fact]
    public void RoomItemShowsByLevelAndMovesThePrestigeBar()
    {
        string prefs = Game.NewPrefs();
        PlayerPrefs.SetInt("scores", 100);
        using var game = new Game(prefs);
        string screen = game.Do("click ShopButton", "click RoomBuy", "show");
        Assert.Contains("ad: buyitem", screen);
        Assert.Contains("Desk: Desk", screen);
        Assert.DoesNotContain("Studio", screen);
        Assert.Contains("PrestigeFill: fill 0.33", screen);
        Assert.Contains("RoomBonus: \"+2\"", screen);

        ItemAbility room = Player.Instance.GetAbility<ItemAbility>();
        // Clearing `emptyAtZeroLevel` and calling `UpdateLevel` should swap in the Studio and
        // raise the fill to 0.5.
        room.emptyAtZeroLevel = false;
        room.UpdateLevel();
        screen = game.Do("show");
        Assert.Contains("Studio: Studio", screen);
        Assert.Contains("PrestigeFill: fill 0.5", screen);
    }

    /// <summary>
    /// Given two rows, `LoadData` must keep the values of the second.
    /// </summary>
    [Fact]
    public void LoadDataKeepsTheLastRow()
    {
        using var game = new Game();
        BalanceSheet.Instance.LoadData(new[]
        {
            new BalanceSheet.BaseCloudData { respectIndex = 1f, basereward = 10 },
            new BalanceSheet.BaseCloudData { respectIndex = 2f, basereward = 40 }
        });
        Assert.Equal(2f, BalanceSheet.Instance.baseCloudData.respectIndex);
        Assert.Equal(40, BalanceSheet.Instance.baseCloudData.basereward);
    }
}
