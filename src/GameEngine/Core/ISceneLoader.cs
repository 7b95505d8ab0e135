/*
 * Declares loading scenes by name, the current name, a loading flag and a change event.
 */
using System;

namespace GameEngine.Core
{
    public interface ISceneLoader
    {
        string CurrSceneName { get; }
        bool Loading { get; }

        event Action OnSceneWasChanged;

        void LoadScene(string sceneName);
    }
}
