/*
 * Reapplies the text style when enabled, on a language switch, and from a context menu item.
 */
using UnityEngine;

public class LocalizedTextStyleComponent : TextStyleComponent, ILocalize
{
    public void OnLanguageSwitch()
    {
        ApplyStyle();
    }

    void OnEnable()
    {
        ApplyStyle();
    }

    [ContextMenu("Apply Style")]
    public void Apply()
    {
        ApplyStyle();
    }
}
