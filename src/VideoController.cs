/*
 * Keeps the list of made videos and the one in progress, saving and loading them through
 * PlayerPrefs under per-index key prefixes. It also holds three trending themes, each paired with
 * a flag for whether the player knows it, which are rolled in Start and replaced one at a time by
 * NewTrend. Money comes in two ways: a coroutine that pays out as a per-frame fraction builds up
 * while the game runs, and a one-off reward for time away. That reward is worked out from the
 * timestamp OnDestroy saves and paid when GetAdditionalMoney is called. Awake must load the videos
 * before that reward is computed, because the amount depends on how many videos there are.
 */
using System;
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Random = UnityEngine.Random;

public class VideoController : MonoBehaviour
{
    private static VideoController instance;
    /// <summary>
    /// Static, so shared by every instance; entry i pairs with knownThemes[i], and both lists are
    /// filled in Start and updated in NewTrend.
    /// </summary>
    public static List<VideoTheme> trendThemes;
    public List<bool> knownThemes;
    /// <summary>
    /// Found with FindObjectOfType on first use and cached afterwards.
    /// </summary>
    public static VideoController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VideoController>();
            }
            return instance;
        }
    }


    [Serializable]
    public class VideoThemeContainer
    {
        public string name;
        public VideoTheme theme;
        public Sprite sprite;
    }

    public List<VideoThemeContainer> themes;

    public int themesCount { get; private set; }
    /// <summary>
    /// Entry i is tied to enum value i, so list order decides which name and sprite belong to each
    /// theme; an empty list is seeded with one entry per enum value.
    /// </summary>
    private void OnValidate()
    {
        if (themes == null || themes.Count == 0)
        {
            themes = new List<VideoThemeContainer>();
            for (int i = 0; i < Enum.GetValues(typeof(VideoTheme)).Length; i++)
            {
                themes.Add(new VideoThemeContainer());
            }
        }
        for (int i = 0; i < themes.Count; i++)
        {
            themes[i].theme = (VideoTheme)i;
        }
    }

    public Sprite emptyThemeSprite;
    public Sprite unknownThemeSprite;
    public GameObject additionalViewsButton;
    public Text additionalViewsText;
    int additionalViews;
    public AudioSource banSound;
    public AudioSource publishSound;

    public VideoPanel videoPanelPrefab;
    public GameObject themeLabel;
    public Transform themeLabelContainer;
    [Header("Count Open Theme")]
    public static int countOpenTheme;

    /// <summary>
    /// The videos list must exist before LoadVideos adds to it, and AdditionalMoney uses the loaded
    /// count.
    /// </summary>
    private void Awake()
    {
        themesCount = Enum.GetNames(typeof(VideoTheme)).Length;
        videos = new List<Video>();
        LoadVideos();
        AdditionalMoney();
        UIController.Instance.UpdateSubs();
    }

    public float passiveMoneyIndex1 => BalanceSheet.Instance.baseCloudData.passiveMoneyIndex1;

    /// <summary>
    /// Example: 40 videos, 10 minutes away and passiveMoneyIndex1 100 give 1.1 * 10 * 100 = 1100.
    /// Gaps under a minute count as 1.
    /// </summary>
    private void AdditionalMoney()
    {
        if (PlayerPrefs.HasKey("lastGameOpening"))
        {
            // Parses the ToBinary value that OnDestroy stored as a string.
            var lastGameOpeningBinary = Convert.ToInt64(PlayerPrefs.GetString("lastGameOpening"));
            var lastGameOpening = DateTime.FromBinary(lastGameOpeningBinary);
            var tSpan = DateTime.Now.Subtract(lastGameOpening);

            var lostMinutes = (float)tSpan.TotalMinutes;
            additionalViews = (int)((1 +  videos.Count / 400.0f) * Mathf.Max(lostMinutes, 1) * passiveMoneyIndex1);
            if (additionalViews > 0)
            {
                additionalViewsText.text = "YOU'VE GOT " + additionalViews + " MONEY";
                additionalViewsButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Zeroing the amount and hiding the button means a second call adds nothing.
    /// </summary>
    public void GetAdditionalMoney()
    {
        GameManager.Instance.AddMoney(additionalViews);
        additionalViews = 0;
        additionalViewsButton.SetActive(false);
    }
    void Start()
    {
        trendThemes = new List<VideoTheme>(3);
        knownThemes = new List<bool>(3);
        
        while (trendThemes.Count < 3)
        {
            // The int overload of Random.Range excludes its upper bound, so the last theme value
            // is never drawn; at least four theme values are needed for the loop to find three
            // distinct themes.
            VideoTheme theme = (VideoTheme)UnityEngine.Random.Range(0, themesCount - 1);
            print("Здесь небольшой костыль, чтобы исключить последнюю опасную тему");
            if (!trendThemes.Contains(theme))
            {
                trendThemes.Add(theme);
                knownThemes.Add(KnownTheme());
            }
        }

        // Starts the endless passive-income coroutine.
        StartCoroutine(AddViews());

        UIController.Instance.UpdateMoney();
    }

    void OnDestroy()
    {
        // Read by AdditionalMoney on the next Awake to measure time away.
        PlayerPrefs.SetString("lastGameOpening", DateTime.Now.ToBinary().ToString());
    }

    /// <summary>
    /// The loop ends only when the slot changes, so at least one theme must be outside the trend
    /// list.
    /// </summary>
    public void NewTrend()
    {
        int random = UnityEngine.Random.Range(0, trendThemes.Count);
        VideoTheme past = trendThemes[random];
        VideoTheme theme = past;
        while (trendThemes[random] == past)
        {
            // As in Start, the last theme value is never picked.
            theme = (VideoTheme)UnityEngine.Random.Range(0, themesCount - 1);
            if (!trendThemes.Contains(theme))
                trendThemes[random] = theme;
        }
        knownThemes[random] = KnownTheme();
    }

    public float gossipsIndex => BalanceSheet.Instance.baseCloudData.gossipsIndex;
    private bool KnownTheme()
    {
        float lev = Player.Instance.GetAbility<ThemeAbility>().level;
        // Example: gossipsIndex 0.05 and ThemeAbility level 4 give a chance of 0.3; a chance of 1
        // or more always succeeds.
        var chance = 0.1f + gossipsIndex * lev;
        return UnityEngine.Random.value <= chance;
    }


    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public Video videoInProgress;
    public List<Video> videos;
    /// <summary>
    /// Videos are read from keys video_0 up to video_{videosCount-1}; a missing count reads as 0,
    /// so nothing is loaded.
    /// </summary>
    private void LoadVideos()
    {
        videoInProgress = LoadVideo("inProgress");
        int videosCount = PlayerPrefs.GetInt("videosCount");

        for (int i = 0; i < videosCount; i++)
        {
            Video video = LoadVideo("video_" + i);
            videos.Add(video);
        }
    }

    private Video LoadVideo(string prefix)
    {
        // A missing flag reads as 0, so the slot loads as null.
        bool exists = PlayerPrefs.GetInt(prefix + "_exists") != 0;

        if (exists)
        {
            Video video = new Video();

            video.name = PlayerPrefs.GetString(prefix + "_name", "VIDEO NAME");
            video.themes[0] = (VideoTheme)PlayerPrefs.GetInt(prefix + "_theme1");
            video.themes[1] = (VideoTheme)PlayerPrefs.GetInt(prefix + "_theme2");
            video.status = (VideoStatus)PlayerPrefs.GetInt(prefix + "_status");
            video.views = PlayerPrefs.GetInt(prefix + "_views");
            video.subscribers = PlayerPrefs.GetInt(prefix + "_subscribers");
            var createdTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(prefix + "_createdTime"));
            video.createdTime = DateTime.FromBinary(createdTimeBinary);
            video.editingDuration = PlayerPrefs.GetFloat(prefix + "_editingDuration");            
            return video;
        }

        return null;
    }

    /// <summary>
    /// Only indices below the new count are written; older keys past it stay in PlayerPrefs but the
    /// loader never reads them.
    /// </summary>
    public void SaveVideos()
    {
        if (videoInProgress != null && videoInProgress.status != 0)
        {
            SaveVideo(videoInProgress, "inProgress");
        }
        else
        {
            SaveVideo(null, "inProgress");
        }
        PlayerPrefs.SetInt("videosCount", videos.Count);

        for (int i = 0; i < videos.Count; i++)
        {
            SaveVideo(videos[i], "video_" + i);
        }
    }

    /// <summary>
    /// Both theme slots must hold values, since casting a null nullable theme to int throws.
    /// </summary>
    private void SaveVideo(Video video, string prefix)
    {
        PlayerPrefs.SetInt(prefix + "_exists", video == null ? 0 : 1);

        if (video != null)
        {
            PlayerPrefs.SetString(prefix + "_name", video.name);
            PlayerPrefs.SetInt(prefix + "_theme1", (int)video.themes[0]);
            PlayerPrefs.SetInt(prefix + "_theme2", (int)video.themes[1]);
            PlayerPrefs.SetInt(prefix + "_status", (int)video.status);
            PlayerPrefs.SetInt(prefix + "_views", video.views);
            PlayerPrefs.SetInt(prefix + "_subscribers", video.subscribers);
            PlayerPrefs.SetString(prefix + "_createdTime", video.createdTime.ToBinary().ToString());
            PlayerPrefs.SetFloat(prefix + "_editingDuration", video.editingDuration);
        }
    }

    /// <summary>
    /// Moves the in-progress video into the list without saving; persistence waits for the next
    /// SaveVideos.
    /// </summary>
    public void AddVideo()
    {
        videos.Add(videoInProgress);
        videoInProgress = null;
    }

    public VideoPanel PushVideoPanel(Video video, Transform target)
    {
        // Resetting local position and scale places the panel at its parent's origin at unit size.
        VideoPanel videoPanel = Instantiate(videoPanelPrefab, target);
        videoPanel.transform.localPosition = Vector3.zero;
        videoPanel.transform.localScale = Vector3.one;
        videoPanel.video = video;
        return videoPanel;
    }
    private IEnumerator AddViews()
    {
        float add = 0;
        while (true)
        {
            // Example: 8 videos give (1 + 2) / 60 = 0.05 per second, so one unit of money about
            // every 20 seconds; resetting to 0 drops any overshoot.
            add += (1 + videos.Count / 4.0f) / 60f * Time.deltaTime;
            if (add >= 1)
            {
                GameManager.Instance.AddMoney(1);
                add = 0;
            }

            yield return 0;
        }
    }
}
