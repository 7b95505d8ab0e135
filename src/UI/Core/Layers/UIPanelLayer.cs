/*
 * Layer for panel elements; it adds nothing to the base layer's behaviour.
 */
using UI.Core.Elements;

namespace UI.Core.Layers
{
    public class UIPanelLayer : UILayer<IUIPanel>
    {
    }
}
