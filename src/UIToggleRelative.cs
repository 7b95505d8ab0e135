/*
 * Drives two object lists from this component's enabled state. Enabling activates every object in
 * EnableList and deactivates every one in DisableList, and disabling does the reverse. Toggle only
 * sets enabled, leaving the work to these handlers.
 */
using UnityEngine;

public class UIToggleRelative : UIBaseToggle
{
    public GameObject[] EnableList;
    public GameObject[] DisableList;

    /// <summary>
    /// Also runs when the object itself becomes active while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        if (EnableList.Length != 0)
        {
            foreach (GameObject obj in EnableList)
            {
                obj.SetActive(true);
            }
        }

        if (DisableList.Length != 0)
        {
            foreach (GameObject obj in DisableList)
            {
                obj.SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (EnableList.Length != 0)
        {
            foreach (GameObject obj in EnableList)
            {
                obj.SetActive(false);
            }
        }

        if (DisableList.Length != 0)
        {
            foreach (GameObject obj in DisableList)
            {
                obj.SetActive(true);
            }
        }
    }

    public override void Toggle(bool enable)
    {
        // Setting enabled to its current value triggers neither handler.
        this.enabled = enable;
    }
}
