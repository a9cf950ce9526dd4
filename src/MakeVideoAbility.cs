/// <summary>
/// Editing skill: each level shortens the time a video takes to edit.
/// </summary>
public class MakeVideoAbility : Ability
{
    public float baseDuration = 60f;

    /// <summary>
    /// Example: a base of 60 seconds at level 2 gives 20 seconds.
    /// </summary>
    public float EditingDuration()
    {
        return baseDuration / (level + 1);
    }
}
