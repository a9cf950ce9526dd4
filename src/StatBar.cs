/// <summary>
/// Bar filled by a fraction, such as the prestige bar.
/// </summary>
public class StatBar : Bar
{
    public float FillAmount
    {
        get { return fillImage.fillAmount; }
        set { fillImage.fillAmount = value; }
    }
}
