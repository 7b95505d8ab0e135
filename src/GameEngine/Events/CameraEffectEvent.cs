/*
 * Value-type message naming a camera effect to apply, with one float argument; the constructor
 * just sets both fields.
 */
namespace GameEngine.Events
{
    public struct CameraEffectEvent
    {
        public enum EventTypes
        {
            Shake,
            FadeIn,
            FadeOut,
            Blur,
        }

        public EventTypes EventType;
        public float Value;

        public CameraEffectEvent(EventTypes eventType, float val)
        {
            EventType = eventType;
            Value = val;
        }
    }
}
