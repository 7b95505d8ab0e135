/*
 * Static shortcuts to the MainUI singleton and to its canvas controller.
 */
using UI.Content;
using UI.Core;

public static class Get
{
    public static MainUI MainUIInstance => Misc.Singleton<MainUI>.Instance;
    public static UICanvasController MainUI => Misc.Singleton<UI.Content.MainUI>.Instance.Controller;
}
