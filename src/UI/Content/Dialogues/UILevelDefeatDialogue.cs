/*
 * Level defeat dialogue that turns on the camera carpet and mutes effects sound while open, and
 * turns the carpet off and unmutes effects when closed.
 */
using Core.Sound;
using DG.Tweening;
using UI.Core;
using UnityEngine;

namespace UI.Content.Dialogues
{
    public class UILevelDefeatDialogue : UIBaseDialogue
    {
        [SerializeField]
        private float _showDelay = 3.0f;
		
		protected override void VOpen(IUIElementProperties properties, bool instantly)
        {
            base.VOpen(properties, instantly);
			
			// Camera steps are skipped when no CameraController exists; the effects mute still
			// applies.
			if (CameraController.HasInstance)
			{
				CameraController.Instance.SetCarpet(true, 0.0f);
			}

			SoundManager.Instance.ToggleMute(AudioGroup.FX, true);
		}
		
        protected override void VClose(bool instantly)
        {
            base.VClose(instantly);

            if (CameraController.HasInstance)
            {
	            CameraController.Instance.SetCarpet(false);
            }

			 SoundManager.Instance.ToggleMute(AudioGroup.FX, false);
		 }

        public void OnExitButtonClick()
        {
            // The dialogue is closed first and the level is exited after that.
            Close();
            GameController.Instance.ExitLevel();
        }
    }
}
