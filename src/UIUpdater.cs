/*
 * Calls a given action every frame between StartUpdater and StopUpdater, by enabling and disabling
 * this component.
 */
using System;
using UnityEngine;

public class UIUpdater : MonoBehaviour
{
    private Action _updateAction;

    public void StartUpdater(Action updateAction)
    {
        _updateAction = updateAction;
        enabled = true;
    }

    public void StopUpdater()
    {
        // The component is disabled first, so Update stops running before the action is cleared.
        enabled = false;
        _updateAction = null;
    }

    void Update()
    {
        _updateAction();
    }
}
