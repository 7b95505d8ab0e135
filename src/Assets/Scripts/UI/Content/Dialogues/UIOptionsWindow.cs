/*
 * Options dialogue handlers. Quit exits the application when the current scene is named Lobby, and
 * otherwise closes the dialogue and leaves the level. Two toggles mute or unmute sound groups.
 */
using Core.Sound;
using UI.Core;

namespace Assets.Scripts.UI.Content.Dialogues
{
    public class UIOptionsWindow : UIBaseDialogue
    {
        public void Quit()
        {
            if (SceneLoader.Instance.CurrSceneName == "Lobby")
            {
                UnityEngine.Application.Quit();
                return;
            }

            // The dialogue is closed before ExitLevel is called.
            Close();
            GameController.Instance.ExitLevel();
        }

        public void TurnFXVolume(bool active)
        {
            // A toggle value of true unmutes. FX and UI are always switched together.
            SoundManager.Instance.ToggleMute(AudioGroup.FX, !active);
            SoundManager.Instance.ToggleMute(AudioGroup.UI, !active);
        }

        public void TurnMusicVolume(bool active)
        {
            SoundManager.Instance.ToggleMute(AudioGroup.Ambient, !active);
        }
    }
}
