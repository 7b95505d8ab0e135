/*
 * Property type with no data, for elements that need no open-time settings.
 */
namespace UI.Core
{
    [System.Serializable]
    public class UIEmptyProperties : IUIElementProperties
    {
    }
}
