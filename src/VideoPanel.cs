/*
 * UI card for one video. It shows the video's name, its themes and a status-specific action
 * button, and moves the video through Creating, Editing, Await, and then Published or Banned.
 * Update runs every frame and re-renders from the video's state. It also advances Editing to Await
 * once the editing time has passed. Action performs the user step for the current status,
 * including the random ban roll when publishing. Static fields are shared by all panels: the panel
 * chosen for unbanning, the last time a publish prompt was shown, and a timer flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoPanel : MonoBehaviour
{
    [System.Serializable]
    public class VideoStatusButton
    {
        [HideInInspector] public string name;
        [HideInInspector] public VideoStatus status;
        public GameObject button;
    }

    /// <summary>
    /// Must be set through SetUnbanTarget before Unban is called.
    /// </summary>
    public static VideoPanel unbanTarget;
    /// <summary>
    /// Shared by every panel, so the publish prompt is rate-limited across all videos.
    /// </summary>
    public static float lastPublishTime;

    public List<VideoStatusButton> buttons;
    public GameObject blockedButton;

    public Text buttonText;
    public string buttonTextPrefix;
    public Image progressImage;
    public GameObject bannedButton;

    public Video video;

    public InputField nameText;
    public VideoThemeSelecter[] themeImages;

    public Text viewsText;
    public Text subscribersText;

    void OnValidate()
    {
        // Keeps exactly one button entry per VideoStatus, in enum order, so buttons[(int)status]
        // finds the matching button.
        int _statusesCount = Enum.GetNames(typeof(VideoStatus)).Length;
        if (buttons.Count != _statusesCount)
        {
            // On a count mismatch, the list is rebuilt with empty entries, and their button
            // references must be assigned again.
            buttons = new List<VideoStatusButton>();
            for (int i = 0; i < _statusesCount; ++i)
                buttons.Add(new VideoStatusButton());
        }

        for (int i = 0; i < _statusesCount; ++i)
        {
            buttons[i].status = (VideoStatus)i;
            buttons[i].name = buttons[i].status.ToString();
        }
    }

    void Awake()
    {
        // Clears every theme slot before the first Update. Update then fills them in, because a
        // null theme never equals a set one.
        for (int i = 0; i < video.themes.Count; ++i)
        {
            themeImages[i].theme = null;
            themeImages[i].Initialize();
        }

        bannedButton.SetActive(false);
    }

    public static bool canTextTimer;

    void Start()
    {
        nameText.textComponent.text = video.name;
        nameText.text = video.name;
    }

    void OnEnable()
    {
        Update();
    }

    public void Update()
    {
        // Only a video still in Creating can be renamed, or have its themes changed by tapping.
        nameText.interactable = video.status == VideoStatus.Creating;
        for (int i = 0; i < video.themes.Count; ++i)
        {
            if (video.status != VideoStatus.Creating)
                themeImages[i].tapable = false;

            if (themeImages[i].theme != video.themes[i])
            {
                themeImages[i].theme = video.themes[i];
                themeImages[i].Initialize();
            }
        }

        // The first two theme slots are both required. The blocked button stays visible until both
        // are filled.
        if (video.themes[0] == null || video.themes[1] == null)
            blockedButton.SetActive(true);
        else
            blockedButton.SetActive(false);

        foreach (var item in buttons)
            item.button.SetActive(item.status == video.status);

        switch (video.status)
        {
            case VideoStatus.Creating:
                {
                    if (video.themes[0] == null || video.themes[1] == null)
                    {
                        buttonText.text = string.Empty;
                    }
                    else
                    {
                        float _editingTime = Player.Instance.GetAbility<MakeVideoAbility>().EditingDuration();
                        DateTime _now = DateTime.Now;
                        // Adding the seconds to now and then subtracting now gives a span of
                        // exactly the editing time. For example, 90 seconds is shown as 01:30.
                        TimeSpan _timeToEnd = _now.AddSeconds(_editingTime).Subtract(_now);
                        buttonText.text = buttonTextPrefix + "\n" + string.Format("{0:D2}:{1:D2}", _timeToEnd.Minutes, _timeToEnd.Seconds);
                    }
                }
                break;
            case VideoStatus.Editing:
                {
                    // The extra second makes the countdown reach 00:00 only once the full duration
                    // has passed.
                    TimeSpan _timeToEnd = video.createdTime.AddSeconds(video.editingDuration + 1).Subtract(DateTime.Now);
                    buttonText.text = string.Format("{0:D2}:{1:D2}", _timeToEnd.Minutes, _timeToEnd.Seconds);

                    float _secondsLeft = (float)_timeToEnd.TotalSeconds;
                    canTextTimer = true;

                    // Progress is elapsed time over total time. For example, a 60-second edit with
                    // 15 seconds left gives 0.75.
                    progressImage.fillAmount = (video.editingDuration - _secondsLeft) / video.editingDuration;

                    if (progressImage.fillAmount >= 1f)
                    {
                        // Changing status and calling Update again renders the Await state in the
                        // same frame.
                        video.status = VideoStatus.Await;
                        Update();
                    }
                    break;
                }
            case VideoStatus.Await:
                buttonText.text = "PUBLISH";
                // Fires the Await button's click listeners on each Update while the video stays in
                // Await.
                buttons[(int)video.status].button.GetComponent<Button>().onClick.Invoke();
                canTextTimer = false;
                break;
            case VideoStatus.Published:
                buttonText.text = string.Empty;
                viewsText.text = "+" + video.views;
                subscribersText.text = "+" + video.subscribers;

                if (bannedButton.activeSelf == true)
                    bannedButton.SetActive(false);

                break;
            case VideoStatus.Banned:
                buttonText.text = string.Empty;
                // Marks the video as banned so the flag stays with the video, apart from its
                // status.
                video.banned = true;

                if (bannedButton.activeSelf == false)
                    bannedButton.SetActive(true);

                break;
        }
    }

    public void ChangeName(string videoName)
    {
        video.name = videoName;
    }

    public void Action()
    {
        switch (video.status)
        {
            case VideoStatus.Creating:
                // Editing starts only when both required themes are chosen. Otherwise the tap does
                // nothing.
                if (video.themes[0] != null && video.themes[1] != null)
                {
                    video.status = VideoStatus.Editing;
                    video.StartEdit();

                    CaptureVideoScreen.Instance.StartEditing();
                }
                break;
            case VideoStatus.Await:
                // Only videos using Theme11 risk a ban.
                if (video.themes.Contains(VideoTheme.Theme11))
                {
                    // The ban chance drops by 0.065 for each ShockAbility level. At level 5 it is
                    // 0.75 - 0.325 = 0.425. From level 12 up the ratio is negative, and a random
                    // value in 0 to 1 can never be at or below it, so a ban cannot happen.
                    float _ratio = 0.75f - 0.065f * Player.Instance.GetAbility<ShockAbility>().level;
                    if (UnityEngine.Random.value <= _ratio)
                    {
                        video.status = VideoStatus.Banned;
                        VideoController.Instance.banSound.Play();
                    }
                    else
                    {
                        video.status = VideoStatus.Published;
                        VideoController.Instance.publishSound.Play();

                    }
                }
                else
                {
                    video.status = VideoStatus.Published;
                    VideoController.Instance.publishSound.Play();
                }

                // Runs for both the published and the banned outcome, before the video list is
                // saved and the counters are refreshed.
                video.Publish();

                VideoController.Instance.AddVideo();
                VideoController.Instance.SaveVideos();

                UIController.Instance.UpdateMoney();
                CheckPublish();

                Update();

                break;
        }
    }

    public void SetUnbanTarget()
    {
        unbanTarget = this;
    }

    void CheckPublish()
    {
        // Shows the mission prompt at most once every 150 real seconds. Because the field starts
        // at 0, the first publish after 150 seconds of play shows it.
        if (lastPublishTime + 150f < Time.realtimeSinceStartup)
        {
            GBNHZshow.Instance.Show("missiontrigger1");
            lastPublishTime = Time.realtimeSinceStartup;
        }
    }

    public static void Unban()
    {
        // Clears the ban only through status. The video's banned flag is left as it is.
        unbanTarget.video.status = VideoStatus.Published;
        UIController.Instance.UpdateMoney();
        UIController.Instance.UpdateSubs();
        VideoController.Instance.SaveVideos();
    }
}
