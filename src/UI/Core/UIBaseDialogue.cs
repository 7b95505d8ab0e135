using UI.Core.Elements;

namespace UI.Core
{
    /// <summary>
    /// A dialogue without properties, held by the dialogue layer.
    /// </summary>
    public class UIBaseDialogue : UIElement<UIEmptyProperties>, IUIDialogue
    {
    }
}
