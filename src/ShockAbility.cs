/// <summary>
/// Each level lowers the ban chance of a Theme11 video and raises its views.
/// </summary>
public class ShockAbility : Ability
{
}
