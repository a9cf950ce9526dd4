using UnityEngine.UI;

/// <summary>
/// Level bar of a room item, with the bonus of the next level.
/// </summary>
public class ItemBar : Bar
{
    public Text bonusText;
}
