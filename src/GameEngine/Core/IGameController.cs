namespace GameEngine.Core
{
    public interface IGameController
    {
        void CompleteLevel();
        void FailLevel();
        void RestartLevel();
        void NextLevel();
        void ExitLevel();
    }
}
