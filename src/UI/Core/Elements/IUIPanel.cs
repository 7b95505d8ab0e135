/*
 * Marker that tells panel elements apart from dialogues by type.
 */
namespace UI.Core.Elements
{
    public interface IUIPanel : IUIElement
    {
    }
}
