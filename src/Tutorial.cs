/*
 * Tutorial overlay that pauses the game and steps through its panels one at a time, looping back
 * to the first panel after the last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LANRIDOR;

public class Tutorial : MonoBehaviour
{
    public GameObject[] panels;
    public List<string> typesWhiteList;

    GameManager.GameState stateOnEnabling;
    float timeScaleOnEnabling;
    int currentPanel;

    void OnEnable()
    {
        stateOnEnabling = GameManager.GameState.Game;
        // Keeps the previous time scale, then sets it to 0 so gameplay freezes while the tutorial
        // is shown.
        timeScaleOnEnabling = Time.timeScale;
        Time.timeScale = 0f;

        currentPanel = 0;
        UpdatePanels();
    }

    void UpdatePanels()
    {
        foreach (var panel in panels)
            panel.SetActive(false);

        // Assumes panels has at least one entry, since index 0 is shown on enabling.
        panels[currentPanel].SetActive(true);
    }

    public void NextPanel()
    {
        ++currentPanel;
        if (currentPanel >= panels.Length)
            currentPanel = 0;

        UpdatePanels();
    }
}
