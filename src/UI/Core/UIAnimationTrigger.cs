/*
 * The two transitions a UIAnimation can be triggered to play.
 */
namespace UI.Core
{
    public enum UIAnimationTrigger
    {
        Open,
        Close,
    }
}
