namespace GameEngine.Core
{
    /// <summary>
    /// A helper that the game controller starts, updates each frame, resets and releases.
    /// </summary>
    public interface IGameAssistant
    {
        void Start();
        void Update();
        void Reset();
        void Release();
    }
}
