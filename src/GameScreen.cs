using UnityEngine;

/// <summary>
/// A screen under the GameManager; GameManager.Start initializes each one.
/// </summary>
public class GameScreen : MonoBehaviour
{
    public virtual void Initialize()
    {
    }
}
