/*
 * Holds one video's themes, edit timing and results, and works out its views and new subscribers
 * when it is published. Publish multiplies a base taken from total subscribers by a trend factor
 * and a player-skill factor, and the two private helpers give each theme's score for those
 * factors. Balance-sheet indices are read live through properties on every access. StartEdit
 * stamps the start of editing and asks VideoController to persist the saved videos.
 */
using LANRIDOR;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Video
{
    internal string name;
    public string prefixName;
    public List<VideoTheme?> themes;
    public VideoStatus status;


    public int views;
    public int subscribers;
    public bool banned;
    public DateTime createdTime;
    public float editingDuration;

    /// <summary>
    /// Puts a null into both theme slots so the loader can assign themes[0] and themes[1] by index;
    /// a capacity alone would leave Count at 0.
    /// </summary>
    public Video()
    {
        themes = new List<VideoTheme?>(2);

        for (int i = 0; i < themes.Capacity; i++)
        {
            themes.Add(null);
        }
    }
    public Video(VideoTheme theme1, VideoTheme theme2, float _editingDuration, int viewsCount)
    {
        themes = new List<VideoTheme?>(2);

        themes.Add(theme1);
        themes.Add(theme2);
        createdTime = DateTime.Now;
        editingDuration = _editingDuration;
        views = viewsCount;
    }

    private void Start()
    {
    }

    /// <summary>
    /// The duration comes from the player's MakeVideoAbility; SaveVideos stores this video only if
    /// it is the controller's in-progress video with a nonzero status.
    /// </summary>
    public void StartEdit()
    {
        createdTime = DateTime.Now;
        editingDuration = Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration();
        VideoController.Instance.SaveVideos();
    }

    public float respectIndex => BalanceSheet.Instance.baseCloudData.respectIndex;

    public float topicIndex => BalanceSheet.Instance.baseCloudData.topicIndex;
    public float skillTopicIndex => BalanceSheet.Instance.baseCloudData.skillTopicIndex;
    public float roomIndex => BalanceSheet.Instance.baseCloudData.roomIndex;
    /// <summary>
    /// Both theme slots must be set, since Value is read from each. Example: TotalSubs 1000 and
    /// respectIndex 0.01 give subs 12; one trending theme with topicIndex 0.5 gives theme 1.5;
    /// skill levels 2 and 3 with skillTopicIndex 0.1 give trending 1.5; views = (int)(12 * 1.5 *
    /// 1.5) = 27.
    /// </summary>
    public void Publish()
    {
        var subs = 2 + Mathf.Floor(GameManager.Instance.TotalSubs * respectIndex);
        Debug.Log("subs = " + subs);
        var themeAddition = ThemeTrending(themes[0].Value) + ThemeTrending(themes[1].Value);
        Debug.Log("themeAddition = " + themeAddition);
        var theme = 1f
                        + topicIndex *themeAddition;
        Debug.Log("theme = " + theme);
        var trending = 1f + skillTopicIndex * (ThemeTrendingAbility(themes[0].Value) + ThemeTrendingAbility(themes[1].Value));
        Debug.Log("trending = " + trending);
        views = (int)(subs * theme * trending);
        Debug.Log("views = " + views);
        // The int overload of Random.Range excludes its upper bound, so the random part is 1 or 2,
        // plus the truncated prestige share.
        subscribers = UnityEngine.Random.Range(1, 3) + (int)(roomIndex * GameManager.Instance.Prestige);
        Debug.Log("subscribers = " + subscribers);
    }

    /// <summary>
    /// Theme11 scores 5 whether or not it is trending; any other theme scores 1 when it is in the
    /// current trend list and 0 otherwise.
    /// </summary>
    private float ThemeTrending(VideoTheme theme)
    {
        if (theme == VideoTheme.Theme11)
            return 5;
        return VideoController.trendThemes.Contains(theme) ? 1 : 0;
    }

    private float ThemeTrendingAbility(VideoTheme theme)
    {
        if (theme == VideoTheme.Theme11)
        {            
            return Player.Instance.GetAbility<ShockAbility>().level;
        }

        Debug.Log(theme);
        // A ThemeKnowledgeAbility for this theme has to exist, because the level of the found
        // entry is read directly.
        var themeKnowledgeAbilities = Player.Instance.GetAbilities<ThemeKnowledgeAbility>();
        var themeKnowledgeAbility = themeKnowledgeAbilities.Find(o => o.theme == theme);
        return themeKnowledgeAbility.level;
    }
}
