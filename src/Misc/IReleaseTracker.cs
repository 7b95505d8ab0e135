using System;

namespace Misc
{
    /// <summary>
    /// Raises OnRelease when the object goes away.
    /// </summary>
    public interface IReleaseTracker
    {
        event Action OnRelease;
    }
}
