using UI.Core.Elements;

namespace UI.Core
{
    /// <summary>
    /// A panel without properties, held by the panel layer.
    /// </summary>
    public class UIBasePanel : UIElement<UIEmptyProperties>, IUIPanel
    {
    }
}
