using UnityEngine;

/// <summary>
/// One ability of the player. The shop loads and raises its level, then calls UpdateLevel.
/// </summary>
public class Ability : MonoBehaviour
{
    public int level;

    /// <summary>
    /// Applies the level; abilities whose level shows in the scene override it.
    /// </summary>
    public virtual void UpdateLevel()
    {
    }

    /// <summary>
    /// Switches the ability off; nothing switches it on again.
    /// </summary>
    public void AddDeactivator(object owner)
    {
        enabled = false;
    }
}
