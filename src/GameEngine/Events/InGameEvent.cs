/*
 * An event value telling listeners that a level started, was completed or failed.
 */
using System;

namespace GameEngine.Events
{
    [Serializable]
    public struct InGameEvent
    {
        public enum EventTypes
        {
            LevelStarted,
            LevelComplete,
            LevelFailed,
        }

        public EventTypes EventType;

        public InGameEvent(EventTypes eventType)
        {
            EventType = eventType;
        }
    }
}
