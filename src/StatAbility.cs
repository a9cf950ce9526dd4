/// <summary>
/// An ability with a value whose max grows with the level.
/// </summary>
public class StatAbility : Ability
{
    public float baseMaxValue = 10f;
    public float value;

    public float MaxValue => baseMaxValue * (level + 1);

    public void UpdateToMaxValue()
    {
        value = MaxValue;
    }
}
