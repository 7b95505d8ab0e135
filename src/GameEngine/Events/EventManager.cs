using System;
using System.Collections.Generic;

namespace GameEngine.Events
{
    /// <summary>
    /// Keeps the listeners of each event type in the order they registered.
    /// </summary>
    public static class EventManager
    {
        private static readonly Dictionary<Type, List<object>> _listeners = new Dictionary<Type, List<object>>();

        internal static void AddListener<T>(EventListener<T> listener)
        {
            if (!_listeners.TryGetValue(typeof(T), out var list))
                _listeners.Add(typeof(T), list = new List<object>());

            if (!list.Contains(listener))
                list.Add(listener);
        }

        internal static void RemoveListener<T>(EventListener<T> listener)
        {
            if (_listeners.TryGetValue(typeof(T), out var list))
                list.Remove(listener);
        }

        /// <summary>
        /// Calls a copy of the listener list, so listeners may start or stop listening while they
        /// are called; the change counts from the next event.
        /// </summary>
        public static void TriggerEvent<T>(T evt)
        {
            if (!_listeners.TryGetValue(typeof(T), out var list))
                return;

            foreach (var listener in list.ToArray())
            {
                ((EventListener<T>)listener).OnEvent(evt);
            }
        }
    }
}
