using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level bar: the fill image shows Fill out of MaxValue.
/// </summary>
public class Bar : MonoBehaviour
{
    public Image fillImage;
    public int total;
    private int fill;
    private int maxValue;

    public int Fill
    {
        get { return fill; }
        set { fill = value; UpdateFill(); }
    }

    public int MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; UpdateFill(); }
    }

    /// <summary>
    /// Sizes the bar to total levels.
    /// </summary>
    public void Initialize()
    {
        MaxValue = total;
    }

    void UpdateFill()
    {
        fillImage.fillAmount = (float)fill / maxValue;
    }
}
