using UnityEngine;

/// <summary>
/// A room item: each level shows its own item. Its level counts towards prestige.
/// </summary>
public class ItemAbility : Ability
{
    public GameObject[] items;
    public bool emptyAtZeroLevel;

    /// <summary>
    /// Shows only the item that matches the level: none at level 0 when emptyAtZeroLevel, else
    /// items[0] at level 0.
    /// </summary>
    public override void UpdateLevel()
    {
        int shown = emptyAtZeroLevel ? level - 1 : level;
        for (int i = 0; i < items.Length; ++i)
            items[i].SetActive(i == shown);

        UIController.Instance.UpdatePrestige();
    }
}
