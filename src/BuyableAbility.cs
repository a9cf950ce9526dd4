using UnityEngine;

/// <summary>
/// An ability that must be bought once before it works.
/// </summary>
public class BuyableAbility : MonoBehaviour
{
    public bool bought;
    public Ability ability;
}
