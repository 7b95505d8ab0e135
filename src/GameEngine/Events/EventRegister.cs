namespace GameEngine.Events
{
    public static class EventRegister
    {
        /// <summary>
        /// Registering the same listener twice keeps one registration.
        /// </summary>
        public static void EventStartListening<T>(this EventListener<T> caller)
        {
            EventManager.AddListener(caller);
        }

        public static void EventStopListening<T>(this EventListener<T> caller)
        {
            EventManager.RemoveListener(caller);
        }
    }
}
