/*
 * Declares a panel type that adds nothing to the base panel.
 */
namespace UI.Content.Panels
{
    public class TestPanel : Core.UIBasePanel {}
}
