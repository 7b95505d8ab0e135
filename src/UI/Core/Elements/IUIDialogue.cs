/*
 * Marker that tells dialogue elements apart from panels by type.
 */
namespace UI.Core.Elements
{
    public interface IUIDialogue : IUIElement
    {
    }
}
