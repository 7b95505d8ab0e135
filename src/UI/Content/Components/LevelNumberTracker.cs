/*
 * Shows the current level number and listens for in-game events only while enabled.
 */
using GameEngine.Events;
using TMPro;
using UnityEngine;

namespace UI.Content.Components
{
    public class LevelNumberTracker : MonoBehaviour, EventListener<InGameEvent> {

        public TMP_Text LevelNumText;

        private void OnEnable()
        {
            EventRegister.EventStartListening(this);
            // Refreshes on enable, so a level started while this object was disabled is still
            // shown.
            UpdateLevelNum();
        }

        private void OnDisable()
        {
            EventRegister.EventStopListening(this);
        }

        public void UpdateLevelNum()
        {
            // CurrLevelNum is zero-based here, so 0 shows "Level: 1".
            LevelNumText.text = $"Level: {LevelController.Instance.CurrLevelNum + 1}";
        }

        public void OnEvent(InGameEvent e)
        {
            if (e.EventType != InGameEvent.EventTypes.LevelStarted)
            {
                return;
            }

            UpdateLevelNum();
        }


    }
}
