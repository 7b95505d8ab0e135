/*
 * Base for components that switch some state on or off through Toggle.
 */
using UnityEngine;

public abstract class UIBaseToggle : MonoBehaviour
{
    public abstract void Toggle(bool enable);
}
