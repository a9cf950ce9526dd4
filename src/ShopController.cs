using UnityEngine;

/// <summary>
/// Scene singleton, found lazily. It opens the ability shops once the balance has loaded.
/// </summary>
public class ShopController : MonoBehaviour
{
    private static ShopController instance;

    public static ShopController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Shops sit on inactive panels, so they are given here rather than searched for.
    /// </summary>
    public AbilitiesShop[] shops;

    public void LoadShops()
    {
        foreach (AbilitiesShop shop in shops)
            shop.Initialize();
    }
}
