/*
 * Life cycle of a UI element: closed, opening, open, closing.
 */
namespace UI.Core
{
    public enum UIElementState
    {
        Closed,
        TransitionOpen,
        Opened,
        TransitionClose,
    }
}
