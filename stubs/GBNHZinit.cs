// Stand-in for the ad SDK's start: no ad network; the component in the scene reports the SDK ready
// on its first frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GBNHZinit : MonoBehaviour
{
    static readonly List<Action<bool>> listeners = new List<Action<bool>>();
    static bool ready;

    /// <summary>
    /// Each listener is called once with true: when the SDK is ready, or at once if it already is.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (ready)
            listener(true);
        else
            listeners.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);

    void Update()
    {
        if (ready)
            return;
        ready = true;
        Action<bool>[] waiting = listeners.ToArray();
        listeners.Clear();
        foreach (Action<bool> listener in waiting)
            listener(true);
    }

    /// <summary>
    /// The SDK closes with its scene.
    /// </summary>
    void OnDestroy()
    {
        ready = false;
        listeners.Clear();
    }
}
