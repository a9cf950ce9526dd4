using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton, found lazily. It counts the themes opened by the special rows of the shops.
/// </summary>
public class CountOpenTheme : MonoBehaviour
{
    public static CountOpenTheme instance;

    public static CountOpenTheme Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CountOpenTheme>();
            }
            return instance;
        }
    }

    /// <summary>
    /// A special row's theme is open once its ability's level is above 0. Fills
    /// UpgradableAbility.countOpenTheme with 1 or 0 per special row and returns their sum, which is
    /// also kept in VideoController.countOpenTheme.
    /// </summary>
    public int UpdateCountOpenThemes()
    {
        UpgradableAbility.countOpenTheme = new List<int>();
        foreach (AbilitiesShop shop in ShopController.Instance.shops)
        {
            foreach (UpgradableAbility up in shop.GetComponentsInChildren<UpgradableAbility>(true))
            {
                if (up.isSpecialAbility)
                    UpgradableAbility.countOpenTheme.Add(up.ability.level > 0 ? 1 : 0);
            }
        }
        VideoController.countOpenTheme = UpgradableAbility.countOpenTheme.Sum();
        return VideoController.countOpenTheme;
    }

    public void LevelStartLvlUp()
    {
        UpdateCountOpenThemes();
    }
}
