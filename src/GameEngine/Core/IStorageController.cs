/*
 * Declares a ready flag, saving all data and resetting progress.
 */
namespace GameEngine.Core
{
    public interface IStorageController
    {
        bool IsReady { get; }

        void SaveAll(bool withoutUpdate = false);
        void ResetProgress();
    }
}
