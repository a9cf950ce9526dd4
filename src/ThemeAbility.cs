/// <summary>
/// Gossip: each level raises the chance that a trending theme is known.
/// </summary>
public class ThemeAbility : Ability
{
}
