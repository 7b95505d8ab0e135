/*
 * Level victory dialogue that turns on the camera carpet, with 2.0 as the second argument, and
 * mutes effects sound while open. Closing only unmutes effects.
 */
using Core.Sound;
using DG.Tweening;
using UI.Core;
using UnityEngine;

namespace UI.Content.Dialogues
{
    public class UILevelVictoryDialogue : UIBaseDialogue
    {
        [SerializeField]
        private float _showDelay = 3.0f;
		protected override void VOpen(IUIElementProperties properties, bool instantly)
        {
            base.VOpen(properties, instantly);
			
			// Skipped when no CameraController exists; the effects mute below still applies.
			if (CameraController.HasInstance)
			{
				CameraController.Instance.SetCarpet(true, 2.0f);
			}

			SoundManager.Instance.ToggleMute(AudioGroup.FX, true);

		}

        public void OnContinueButtonClick()
        {
            Close();
            // The dialogue is closed before the level is exited, as in the defeat dialogue.
            GameController.Instance.ExitLevel();
        }

        protected override void VClose(bool instantly)
        {
            base.VClose(instantly);

			
			SoundManager.Instance.ToggleMute(AudioGroup.FX, false);
		}
    }
}
