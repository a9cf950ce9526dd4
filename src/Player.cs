using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton, found lazily. It holds the abilities that the scene gives the player.
/// </summary>
public class Player : MonoBehaviour
{
    private static Player instance;

    public static Player Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Player>();
            }
            return instance;
        }
    }

    public Ability[] abilities;

    public List<ItemAbility> items => GetAbilities<ItemAbility>();

    public T GetAbility<T>() where T : Ability
    {
        return abilities.OfType<T>().FirstOrDefault();
    }

    public List<T> GetAbilities<T>() where T : Ability
    {
        return abilities.OfType<T>().ToList();
    }
}
