/*
 * Selectable theme icon used while building a video. Tapping an icon in the picker puts its theme
 * into the first free slot of the video in progress and hides the icon. Tapping a slot icon clears
 * that slot and shows the matching picker icon again. Themes can only change while that video is
 * in Creating. The icon can also show a name label that follows the mouse pointer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class VideoThemeSelecter : MonoBehaviour
{
    public bool trending;
    public bool tapable;
    public VideoTheme? theme;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public Image image;
    [ColorBackground(ColorBackground.ColorType.GUI)]
    public Outline outline;
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    public bool selected;
    public GameObject label;
    public Text textLabel;

    public void Initialize()
    {
        if (theme != null)
        {
            // The sprite is found by matching theme, but the name is read by enum index, so the
            // themes list is expected to follow enum order.
            image.sprite = VideoController.Instance.themes.Find(o => o.theme == theme).sprite;
            if (textLabel != null)
                textLabel.text = VideoController.Instance.themes[(int)theme.Value].name;
        }
        else if (!trending)
        {
            image.sprite = VideoController.Instance.emptyThemeSprite;
        }
        else
        {
            image.sprite = VideoController.Instance.unknownThemeSprite;
        }
    }

    public void Tap()
    {
        if (tapable)
        {
            Video _videoInProgress = VideoController.Instance.videoInProgress;
            if (_videoInProgress.status != VideoStatus.Creating)
                return;

            // A theme already in a slot is removed from it. Otherwise it goes into the first null
            // slot, and nothing happens when every slot is full.
            if (_videoInProgress.themes.Contains(theme))
            {
                // With a null theme, Contains can match an empty slot, but this search requires a
                // theme, so it returns -1 and nothing is unselected.
                int _index = _videoInProgress.themes.FindIndex(o => o != null && theme != null && o == theme);
                if (_index >= 0)
                    Unselect(_index);
            }
            else
            {
                for (int i = 0; i < _videoInProgress.themes.Count; ++i)
                {
                    if (_videoInProgress.themes[i] == null)
                    {
                        Select(i);
                        break;
                    }
                }
            }
        }
    }

    void Select(int index)
    {
        Video _videoInProgress = VideoController.Instance.videoInProgress;

        selected = true;
        // Hides this icon so a chosen theme cannot be picked twice.
        gameObject.SetActive(false);

        _videoInProgress.themes[index] = theme;
    }

    void Unselect(int index)
    {
        Video _videoInProgress = VideoController.Instance.videoInProgress;

        selected = false;

        _videoInProgress.themes[index] = null;


        Transform _container = FindObjectOfType<CaptureVideoScreen>().firstSelecter.transform.parent;

        // Includes inactive children so that hidden picker icons can be found. Only the first one
        // with the same theme is shown again.
        var _selecters = _container.GetComponentsInChildren<VideoThemeSelecter>(true);

        for (int i = 0; i < _selecters.Length; ++i)
        {
            if (_selecters[i].theme == theme)
            {
                _selecters[i].gameObject.SetActive(true);
                break;
            }
        }
    }

    private void Update()
    {
        if (label != null)
        {
            // Keeps the label under the mouse pointer each frame.
            label.transform.position = Input.mousePosition;
        }
    }

    public void ShowLabel(bool show)
    {
        if (show)
        {
            // Creates a label only once, and only for an icon that has a theme. Hiding destroys
            // it, so the next show builds a new one.
            if (label == null)
            {
                if (theme != null)
                {
                    label = Instantiate(VideoController.Instance.themeLabel, VideoController.Instance.themeLabelContainer);
                    var textComponent = label.GetComponentInChildren<Text>(true);
                    textComponent.text = VideoController.Instance.themes[(int)theme.Value].name;
                }
            }
        }
        else
        {
            if (label != null)
                Destroy(label);
        }
    }
}
