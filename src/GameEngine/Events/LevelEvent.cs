/*
 * An event value for moments inside a level: the player reaching the end or dying, a boss fight
 * starting or ending.
 */
using System;

namespace GameEngine.Events
{
    [Serializable]
    public struct LevelEvent
    {
        public enum EventTypes
        {
            PlayerTakeLevelEnd,
            PlayerDeath,
            BossStart,
            BossEnd,
        }

        public EventTypes EventType;

        public LevelEvent(EventTypes eventType)
        {
            EventType = eventType;
        }
    }
}
