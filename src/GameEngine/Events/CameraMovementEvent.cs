/*
 * Value-type message asking the camera to look up, down or back to normal; it holds only that
 * choice.
 */
namespace GameEngine.Events
{
    public struct CameraMovementEvent
    {
        public enum EventTypes
        {
            LookUp,
            LookNormal,
            LookDown,
        }

        public EventTypes EventType;

        public CameraMovementEvent(EventTypes eventType)
        {
            EventType = eventType;
        }
    }
}
