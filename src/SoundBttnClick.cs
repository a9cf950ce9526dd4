using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes every button under its object play the click sound.
/// </summary>
public class SoundBttnClick : MonoBehaviour
{
    void Awake()
    {
        foreach (Button button in GetComponentsInChildren<Button>(true))
            button.onClick.AddListener(Click);
    }

    void Click()
    {
        GameManager.Instance.clickButton.Play();
    }
}
