namespace GameEngine.Events
{
    /// <summary>
    /// Receives every event of type T raised through EventManager while it is registered.
    /// </summary>
    public interface EventListener<T>
    {
        void OnEvent(T evt);
    }
}
