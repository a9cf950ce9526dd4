using UnityEngine;

/// <summary>
/// The screen where videos are made: the theme tiles, the trend tiles and the panel of the video
/// being made or just published.
/// </summary>
public class CaptureVideoScreen : GameScreen
{
    private static CaptureVideoScreen instance;

    public static CaptureVideoScreen Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CaptureVideoScreen>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Its parent holds the theme tiles.
    /// </summary>
    public VideoThemeSelecter firstSelecter;
    public VideoThemeSelecter[] trendSelecters;
    public Transform videoContainer;
    public GameObject nextVideoButton;
    public GameObject doubleButton;
    public VideoPanel videoPanel;
    public bool doubled;

    VideoThemeSelecter[] Tiles => firstSelecter.transform.parent.GetComponentsInChildren<VideoThemeSelecter>(true);

    /// <summary>
    /// Tile i gets VideoTheme i. Shows the video in progress, or a new one.
    /// </summary>
    public override void Initialize()
    {
        VideoThemeSelecter[] tiles = Tiles;
        for (int i = 0; i < tiles.Length; ++i)
        {
            tiles[i].theme = (VideoTheme)i;
            tiles[i].tapable = true;
            tiles[i].Initialize();
        }

        if (VideoController.Instance.videoInProgress == null)
            VideoController.Instance.videoInProgress = new Video();
        ShowVideo(VideoController.Instance.videoInProgress);
    }

    void ShowVideo(Video video)
    {
        videoPanel = VideoController.Instance.PushVideoPanel(video, videoContainer);
        foreach (VideoThemeSelecter tile in Tiles)
            tile.gameObject.SetActive(video.status == VideoStatus.Creating);
    }

    /// <summary>
    /// The themes are fixed from here on, so the tiles hide.
    /// </summary>
    public void StartEditing()
    {
        foreach (VideoThemeSelecter tile in Tiles)
            tile.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the finished video to the channel and starts a new one.
    /// </summary>
    public void NextVideo()
    {
        UIController.Instance.MoveVideoPanelToChannel(videoPanel);
        VideoController.Instance.videoInProgress = new Video();
        ShowVideo(VideoController.Instance.videoInProgress);
        doubled = false;
    }

    void Update()
    {
        VideoStatus status = videoPanel.video.status;
        nextVideoButton.SetActive(status == VideoStatus.Published || status == VideoStatus.Banned);
        doubleButton.SetActive(status == VideoStatus.Published && !doubled);

        // An unknown trend shows as a null theme.
        for (int i = 0; i < trendSelecters.Length; ++i)
        {
            trendSelecters[i].theme = VideoController.Instance.knownThemes[i] ? VideoController.trendThemes[i] : (VideoTheme?)null;
            trendSelecters[i].Initialize();
        }
    }
}
