namespace GameEngine.Core
{
    public interface ILevelController
    {
        int CurrLevelId { get; }

        bool SelectLevel(int levelId);
        void HandleSavedData(ProgressData data);
        bool CanPlayCurrentLevel();
        void LoadLevel(int levelId);
        void StartLevel();
        void CompleteLevel();
        void RestartLevel();
        void ExitLevel();
    }
}
