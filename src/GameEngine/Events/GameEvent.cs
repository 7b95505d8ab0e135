using System;

namespace GameEngine.Events
{
    /// <summary>
    /// An event known only by its name, for example "levelLoaded" or "resetProgress".
    /// </summary>
    [Serializable]
    public struct GameEvent
    {
        public string EventName;

        public GameEvent(string eventName)
        {
            EventName = eventName;
        }
    }
}
