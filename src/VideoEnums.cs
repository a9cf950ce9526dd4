/// <summary>
/// Lifecycle stages of a video, and the themes a video can carry.
/// </summary>
public enum VideoStatus
{
    Creating,
    Editing,
    Await,
    Published,
    Banned
}

public enum VideoTheme
{
    Theme1,
    Theme2,
    Theme3,
    Theme4,
    Theme5,
    Theme6,
    Theme7,
    Theme8,
    Theme9,
    Theme10,
    Theme11
}
