namespace GameEngine.Core
{
    /// <summary>
    /// Update copies the live game state into the data; Apply pushes the data back.
    /// </summary>
    public interface ISaveData
    {
        void Apply();
        void Update();
    }
}
