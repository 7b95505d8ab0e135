namespace UI.Core
{
    /// <summary>
    /// Data handed to an element when it opens.
    /// </summary>
    public interface IUIElementProperties
    {
    }
}
