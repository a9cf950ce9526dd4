/*
 * Drives shared HUD pieces: money and subscriber counters, the prestige bar, and the animation
 * that sends a finished video panel to the channel button. One scene instance is reached through a
 * lazily found static. The progress methods keep at most one timing coroutine running and stop the
 * previous one before starting another. Those coroutines only wait: one waits for the duration,
 * the other waits for the duration plus one second.
 */
using UnityEngine;
using UnityEngine.UI;
using LANRIDOR;
using System.Collections;

[System.Serializable]
public class StatUpgrade
{
    public StatAbility ability;
    public Bar bar;
}

public class UIController : MonoBehaviour
{
    private static UIController instance;

    public static UIController Instance
    {
        get
        {
            // Searches the scene only while no instance is cached, so later calls reuse the first
            // one found.
            if (instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    public Text[] moneyCounters;
    public Text[] subsCounters;

    public StatBar prestigeBar;

    public int previousPrestige;

    public void UpdateMoney()
    {
        string _mainValue = GameManager.Instance.TotalScores.ToString();
        foreach (var item in moneyCounters)
            item.text = _mainValue;

        // Subscriber counters are refreshed along with money, so callers of UpdateMoney need not
        // call UpdateSubs as well.
        UpdateSubs();
    }

    public void UpdateSubs()
    {
        string _mainValue = GameManager.Instance.TotalSubs.ToString();
        foreach (var item in subsCounters)
            item.text = _mainValue;
    }

    public Transform channelButton;

    /// <summary>
    /// Sets the prestige bar to current prestige over the total number of item levels, and returns
    /// how much prestige has changed since the previous call.
    /// </summary>
    public int UpdatePrestige()
    {
        float _targetPrestige = 0;
        foreach (var item in Player.Instance.items)
        {
            _targetPrestige += item.items.Length;
            // Items not empty at level zero start with one level already owned, so that level does
            // not count toward the target. For example, two items with 5 levels each, one of them
            // emptyAtZeroLevel, give 5 + 4 = 9. Prestige 3 then fills the bar to about 0.33.
            if (!item.emptyAtZeroLevel)
                _targetPrestige -= 1;
        }

        int _currentPrestige = GameManager.Instance.Prestige;
        float _value = _currentPrestige / _targetPrestige;

        prestigeBar.FillAmount = _value;

        int difference = _currentPrestige - previousPrestige;
        // Updating the stored value here means a second call with no prestige change returns 0.
        previousPrestige = _currentPrestige;

        return difference;
    }

    public void MoveVideoPanelToChannel(VideoPanel panel)
    {
        StartCoroutine(MovePanel(panel));
    }

    IEnumerator MovePanel(VideoPanel panel)
    {
        // Reparenting first keeps the panel under the channel button while it shrinks.
        panel.transform.parent = channelButton;
        float t = Time.realtimeSinceStartup;
        // Runs for at most one real second and stops early if the game leaves the Game state.
        // Unscaled time keeps it moving while the time scale is 0.
        while (t + 1f > Time.realtimeSinceStartup && GameManager.Instance.state == GameManager.GameState.Game)
        {
            // Each frame moves the panel part of the way toward a point 50 units below the button
            // and shrinks it toward zero scale, which gives an ease-out motion.
            panel.transform.position = Vector3.Lerp(panel.transform.position, channelButton.position + Vector3.down * 50f, Time.unscaledDeltaTime * 8f);
            panel.transform.localScale = Vector3.Lerp(panel.transform.localScale, Vector3.zero, Time.unscaledDeltaTime * 6f);
            yield return null;
        }
        // The panel is destroyed however the loop ended.
        Destroy(panel.gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private Coroutine fadeCoroutine;
    private Coroutine progressBarCoroutine;

    public void ShowProgress(Sprite sprite, float targetValue, float duration, bool ignoreTimeScale)
    {
        if (progressBarCoroutine != null)
            StopCoroutine(progressBarCoroutine);

        // Target values above 1 are clamped to 1.
        if (targetValue > 1)
        {
            targetValue = 1f;
        }
        progressBarCoroutine = StartCoroutine(ProgressCoroutine(targetValue, duration, ignoreTimeScale));
    }

    public void ResetProgressBar(Sprite sprite, float value)
    {
        if (progressBarCoroutine != null)
            StopCoroutine(progressBarCoroutine);
    }

    public void ShowProgressBar(Sprite sprite, float startValue, float targetValue, float duration, bool ignoreTimeScale)
    {
        if (progressBarCoroutine != null)
            StopCoroutine(progressBarCoroutine);

        if (targetValue > 1)
        {
            targetValue = 1f;
        }
        progressBarCoroutine = StartCoroutine(ProgressBarCoroutine(startValue, targetValue, duration, ignoreTimeScale));
    }

    IEnumerator ProgressCoroutine(float targetValue, float duration, bool ignoreTimeScale)
    {
        // Real time is used when ignoreTimeScale is set, so the wait still ends while the game is
        // paused.
        float t = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        if (ignoreTimeScale)
        {
            while (t + duration > Time.realtimeSinceStartup)
                yield return null;
        }
        else
        {
            yield return new WaitForSeconds(duration);
        }
    }

    IEnumerator ProgressBarCoroutine(float startValue, float targetValue, float duration, bool ignoreTimeScale)
    {
        float t = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        while (t + duration > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
        {
            yield return null;
        }

        // After the main duration, waits one more second on the same clock before the coroutine
        // ends.
        while (t + duration + 1f > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
            yield return null;
    }
}
