/*
 * Declares the level HUD panel, which adds nothing to the base panel.
 */
using UnityEngine;

namespace UI.Content.Panels
{
    public class UILevelMainHUDPanel : Core.UIBasePanel
    {
    }
}
